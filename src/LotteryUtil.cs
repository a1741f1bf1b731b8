/// <summary>
/// Supplies refresh costs via a lazily created shared instance; weapon refreshes get cheaper as the
/// lottery count rises, and all other cases cost 130.
/// </summary>
public class LotteryUtil {
    static LotteryUtil _instance;
    int[] weaponRefreshCostArr = new int[] { 100, 80, 60, 40, 20 };

    #region  Constructor
    public LotteryUtil() {

    }
    #endregion  Constructor

    public static LotteryUtil Instance {
        get {
            if (_instance == null) {
                _instance = new LotteryUtil();
            }
            return _instance;
        }
    }

    public int GetRefreshCost(bool isWeapon, int hasLotteryCount) {
        if (isWeapon && 1 <= hasLotteryCount && hasLotteryCount <= weaponRefreshCostArr.Length) {
            // Count 3 reads index 2, giving 60; counts outside 1 to 5 cost 130.
            return weaponRefreshCostArr[hasLotteryCount - 1];
        }
        return 130;
    }
}

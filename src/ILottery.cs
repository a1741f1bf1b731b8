/// <summary>
/// Lottery contract for building lottery data and for creating and updating its item views.
/// </summary>
public interface ILottery
{
	void CreateItems();
	void CreateLotteryData();
	void UpdateItems();
}

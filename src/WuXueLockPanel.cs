/*
 * Shows the locked or unlearned state of a martial art: the stat gain one step brings, the gain at
 * maximum level, whether the step material is in stock, and a button for getting more of it.
 * SetData resolves the data rows and searches for a gift bag or lottery whose rewards include that
 * material, then calls UpdateUI. UpdateUI and the button handlers read the results SetData stores
 * in private fields. The owning WuXueStepPanel must be passed to Init first, because UpdateUI and
 * the handlers read its NextWuGongData.
 */
using System.Collections.Generic;
using UnityEngine;

public class WuXueLockPanel : MonoBehaviour
{
    #region 红点
    public RedPoint RedPoint;
    #endregion

    public UILabel AttackLbl;
    public UILabel AddAttackLbl;
    public UILabel DefenceLbl;
    public UILabel AddDefenceLbl;
    public UILabel HealthLbl;
    public UILabel AddHealthLbl;
    public UILabel NoEnoughMaterialLbl;
    public GameObject CostSilverRoot;
    public UILabel StepCostSilverLbl;
    public UILabel GiftBtnLbl;
    public GameObject GiftBtn;

    private WuGongData _wuGongData;
    private WuGongData _oneStepWuGongData;
    private WuGongUpgradeData _oneLvWuGongUpgradeData;
    private NewItemData _itemData;
    /// <summary>
    /// Set only when a gift bag's reward list contains the step material. _lotteryDatas is set
    /// together with it only when that bag came from a lottery list, so a non-null _lotteryDatas
    /// always comes with a non-null _giftBagData.
    /// </summary>
    private GiftBagData _giftBagData;
    private List<LotteryData> _lotteryDatas;

    /// <summary>
    /// Key of the WuGongUpgradeData row that UpdateUI reads for the max-level bonus figures.
    /// </summary>
    private const int maxWuGongLv = 200;

    private WuXueStepPanel _manager;

    public void Init(WuXueStepPanel manager)
    {
        _manager = manager;
    }

    public void SetData(int wuGongId, int curLv)
    {
        // Keeps three rows: this art's row, the row for its next step (which supplies the
        // per-level growth rates and the silver cost), and upgrade row 1, which gives the
        // per-level base adds.
        _wuGongData = Ex.GetObject(DataManager.WuGongData, wuGongId);
        _oneStepWuGongData = DataManager.GetNextStepWuGongData(_wuGongData);
        _oneLvWuGongUpgradeData = Ex.GetObject(DataManager.WuGongUpgradeData, 1);

        if (_wuGongData.UpgradeStepItemId2 != 0)
        {
            _itemData = Ex.GetObject(DataManager.NewItemData, _wuGongData.UpgradeStepItemId2);
        }

        // Cleared before each search so a match found for a previously shown art does not carry
        // over.
        _giftBagData = null;
        _lotteryDatas = null;

        GiftBagData giftBagData = null;
        List<LotteryData> lotteryDatas = null;

        // A nonzero gift id controlled by the server takes priority. Without one, the fixed
        // default bag id is used.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
        {
            giftBagData = Ex.GetObject(DataManager.GiftBagData, ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
            if (giftBagData == null)
            {
                // An id that matches no gift bag is treated as a lottery id, and each lottery
                // entry's bag is searched below.
                lotteryDatas = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
            }
        }
        else
        {
            giftBagData = Ex.GetObject(DataManager.GiftBagData, Common.NoControlBigGiftBagId);
        }

        if (giftBagData != null)
        {
            // Rewards are parsed into Vector2 pairs, and x, cast to int, is compared with the
            // material's item id. The first match keeps the bag.
            List<Vector2> infos = Common.GetRewardItemsByStr(giftBagData.Reward, '|', ';');
            for (int i = 0; i < infos.Count; i++)
            {
                if ((int)infos[i].x == _itemData.Id)
                {
                    _giftBagData = giftBagData;
                    break;
                }
            }
        }
        else if (lotteryDatas != null)
        {
            foreach (LotteryData data in lotteryDatas)
            {
                // The inner break only leaves the reward loop, so this check stops the outer loop
                // once a bag has matched.
                if (_giftBagData != null)
                {
                    break;
                }

                GiftBagData tGiftBagData = Ex.GetObject(DataManager.GiftBagData, data.GiftBagId);
                List<Vector2> infos = Common.GetRewardItemsByStr(tGiftBagData.Reward, '|', ';');

                for (int i = 0; i < infos.Count; i++)
                {
                    if ((int)infos[i].x == _itemData.Id)
                    {
                        _giftBagData = tGiftBagData;
                        _lotteryDatas = lotteryDatas;
                        break;
                    }
                }
            }
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Each stat is the next step's growth rate times the level-1 add, rounded. For example, a
        // rate of 1.5 times an AttackAdd of 10 gives "15".
        AttackLbl.text = Mathf.RoundToInt((_oneStepWuGongData.LevelAttackAddRate * _oneLvWuGongUpgradeData.AttackAdd)).ToString();
        DefenceLbl.text = Mathf.RoundToInt((_oneStepWuGongData.LevelDefenceAddRate * _oneLvWuGongUpgradeData.DefenceAdd)).ToString();
        HealthLbl.text = Mathf.RoundToInt((_oneStepWuGongData.LevelHealthAddRate * _oneLvWuGongUpgradeData.HealthAdd)).ToString();

        // Same product, but using the max-level upgrade row. It is wrapped in NGUI colour tags and
        // followed by a coloured suffix.
        AddAttackLbl.text = "[634037]" + Mathf.RoundToInt((_oneStepWuGongData.LevelAttackAddRate * Ex.GetObject(DataManager.WuGongUpgradeData, maxWuGongLv).AttackAdd)).ToString() + "[-]" + "[008058](满级)[-]";
        AddDefenceLbl.text = "[634037]" + Mathf.RoundToInt((_oneStepWuGongData.LevelDefenceAddRate * Ex.GetObject(DataManager.WuGongUpgradeData, maxWuGongLv).DefenceAdd)).ToString() + "[-]" + "[008058](满级)[-]";
        AddHealthLbl.text = "[634037]" + Mathf.RoundToInt((_oneStepWuGongData.LevelHealthAddRate * Ex.GetObject(DataManager.WuGongUpgradeData, maxWuGongLv).HealthAdd)).ToString() + "[-]" + "[008058](满级)[-]";

        // The button is shown in every case. Only its caption changes, with lottery taking
        // priority over gift bag and gift bag over the generic source.
        if (_lotteryDatas != null)
        {
            GiftBtnLbl.text = "抽奖获取";
            GiftBtn.gameObject.SetActive(true);
        }
        else if (_giftBagData != null)
        {
            GiftBtnLbl.text = "礼包获取";
            GiftBtn.gameObject.SetActive(true);
        }
        else
        {
            GiftBtnLbl.text = "获取途径";
            GiftBtn.gameObject.SetActive(true);
        }

        // The required count comes from the manager's next-step data and is compared with the
        // stock of this art's step material. For example, if 5 are needed and 3 are held, the
        // shortage label replaces the silver cost.
        if (_manager.NextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))
        {
            NoEnoughMaterialLbl.gameObject.SetActive(true);
            CostSilverRoot.gameObject.SetActive(false);
        }
        else
        {
            NoEnoughMaterialLbl.gameObject.SetActive(false);
            CostSilverRoot.gameObject.SetActive(true);

            StepCostSilverLbl.text = _oneStepWuGongData.UpgradeStepItemNumber1.ToString();
        }

        #region 红点
        // The red point is keyed by this art's id under the step-upgrade type.
        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.武学_升阶, _wuGongData.Id, 0, 0, 0);
        #endregion
    }

    public void Invoke_ChouJiang()
    {
        if (_lotteryDatas != null)
        {
            List<int> getedData = new List<int>();
            // Entries already drawn are keyed by the first lottery entry's LotteryId. A missing
            // key or a null list both end up as an empty list.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
            {
                getedData = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
                if (getedData == null)
                {
                    getedData = new List<int>();
                }
            }
            HudLottery hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery, true, null, true, string.Empty) as HudLottery;
            hudLottery.SetData(_lotteryDatas, getedData, false, false);
        }
        else if (_giftBagData != null)
        {

        }
        else
        {
            // Without a lottery, the item-source window opens for the next step's material and the
            // needed amount.
            Common.OpenItemPathHud(_manager.NextWuGongData.UpgradeStepItemId2, _manager.NextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
        }
    }

    public void Invoke_UpgradeStepOrStudy()
    {
        // Study and step upgrade are both handled by the owning step panel.
        _manager.Invoke_UpgradeStepOrStudy();
    }
}

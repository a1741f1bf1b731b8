/*
 * Renders one growth-fund offer and drives its single button through buying and claiming. Init
 * stores the activity, fund item and save info, and fetches purchase data through the row index
 * into the fund manager's id array. It then either hides the row when the fund item is null, or
 * registers its red point and fills the labels. Invoke_Click routes on the same save info: a fund
 * not yet bought goes to the purchase flow, and a bought fund whose reward check is false sends a
 * reward request to the fund manager. The labels are redrawn only when Init is called again.
 */
using UnityEngine;

/// <summary>
/// 活动基金物品.
/// </summary>
public class HuoDongFundItem : MonoBehaviour
{
    public UILabel m_DaysValueLbl;        //活动天数
    public UILabel m_MultipleValueLbl;    //返回倍数
    public UILabel m_VipTypeLbl;          //vip等级
    public UILabel m_PriceLbl;            //价格
    public UILabel m_GainItemNumLbl;      //赠送数量/天
    public UILabel m_TotalGainNumLbl;     //总共获取数量
    public UILabel m_OriginalPriceLbl;    //原价
    public UILabel m_BtnContentLbl;       //按钮文字
    public UILabel m_GetRewardTimesLbl;   //领取次数

    public UI2DSprite m_BtnSprite;
    public BoxCollider2D m_BtnCollider;

    private FundActivity m_FundActivity;
    private FundItem m_FundItem;
    private FundItemSaveInfo m_FundItemSaveInfo;

    public RedPoint m_RedPoint;
    private GameObject m_CachedGameObject;

    private BuyData m_BuyData;

    /// <summary>
    /// Caches the GameObject on first access, so later reads skip the gameObject property.
    /// </summary>
    public GameObject CachedGameObject
    {
        get
        {
            return m_CachedGameObject ?? (m_CachedGameObject = gameObject);
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="fundItem">基金物品数据</param>
    public void Init(FundActivity fundActivity, FundItem fundItem, FundItemSaveInfo fundItemSaveInfo, int index)
    {
        m_FundActivity = fundActivity;
        m_FundItem = fundItem;
        m_FundItemSaveInfo = fundItemSaveInfo;
        // The purchase lookup runs before the null check, so index must be valid for the manager's
        // array even when fundItem is null.
        m_BuyData = DataManager.GetBuyDataByID(Singleton<HuoDongFundManager>.Instance.m_BuyDataIDArr[index]);

        if (fundItem == null)
        {
            CachedGameObject.SetActive(false);
        }
        else
        {
            RedPointManager.Instance.SetRedPoint(m_RedPoint, RedPointType.活动_成长基金物品, fundActivity.ActivityInfo.Id, fundItem.ID);
            _UpdateUI();
        }
    }
    /// <summary>
    /// 获取倍数.
    /// </summary>
    /// <param name="originTotalNum">原价购买,可以获取的总金钻数量.</param>
    /// <param name="totalNum">最高收益,可以获取的总金钻数量.</param>
    private string GetMultiple(float originTotalNum, float totalNum)
    {
        int digitNum = 1;
        // The remainder is taken before the zero check; with a zero divisor, float % gives NaN,
        // which is not equal to zero, and the next check then returns the empty string.
        if (totalNum % originTotalNum == 0)
        {
            digitNum = 0;
        }
        if (originTotalNum == 0)
        {
            return string.Empty;
        }
        return (totalNum / originTotalNum).ToString(string.Format("f{0}", digitNum));
    }
    /// <summary>
    /// 刷新UI.
    /// </summary>
    private void _UpdateUI()
    {
        // The VIP requirement label is shown only when the fund requires a VIP level above zero.
        m_VipTypeLbl.gameObject.SetActive(m_FundItem.VipType > 0);
        m_VipTypeLbl.text = ProxyVip.Instance.GetVipLvDescribe(m_FundItem.VipType);
        m_PriceLbl.text = string.Format("礼包价格 : {0}", Singleton<ProxyLocalPay>.Instance.GetPriceUI(m_BuyData));
        m_GainItemNumLbl.text = string.Format("每日领取 : {0}金砖", m_FundItem.GainItemNum);
        m_OriginalPriceLbl.text = string.Format("原价购买 : {0}金砖", Mathf.RoundToInt(m_FundItem.OriginalPriceTotalItem));
        // Maximum earnings is the daily amount times the number of days; for example, 100 per day
        // over 30 days shows 3000.
        m_TotalGainNumLbl.text = string.Format("最高收益 : {0}金砖", m_FundItem.GainItemNum * m_FundItem.TotalDays);
        m_DaysValueLbl.text = string.Format("{0}日返利", m_FundItem.TotalDays);
        m_MultipleValueLbl.text = string.Format("{0}倍特惠", GetMultiple(m_FundItem.OriginalPriceTotalItem, m_FundItem.GainItemNum * m_FundItem.TotalDays));

        // A missing save record is treated the same as not bought.
        if (m_FundItemSaveInfo == null || !m_FundItemSaveInfo.HasBought)
        {
            m_BtnContentLbl.text = "购买";
            m_GetRewardTimesLbl.gameObject.SetActive(false);

            // Before purchase, the button is enabled only while the activity is inside its start
            // and end time; outside that window it is darkened and its collider disabled.
            if (Singleton<HuoDongManager>.Instance.IsActivityInTime(m_FundActivity.ActivityInfo.StartTime, m_FundActivity.ActivityInfo.EndTime))
            {
                m_BtnSprite.color = Color.white;
                m_BtnCollider.enabled = true;
            }
            else
            {
                m_BtnSprite.color = Color.black;
                m_BtnCollider.enabled = false;
            }
        }
        else
        {
            int gotRewardCount = Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(m_FundItemSaveInfo);

            // Claimable when the reward check is false and fewer claims than total days have been
            // made. The counter shows total days minus claims made; for example, 30 days with 12
            // claims shows 18. The format string uses only its first argument.
            if (!Singleton<HuoDongFundManager>.Instance.CheckFundRewardHasGot(m_FundItemSaveInfo) && gotRewardCount < m_FundItem.TotalDays)
            {
                m_BtnContentLbl.text = "领取";
                m_BtnSprite.color = Color.white;
                m_BtnCollider.enabled = true;
                m_GetRewardTimesLbl.gameObject.SetActive(true);
                m_GetRewardTimesLbl.text = string.Format("[634037]可领取[A12828]{0}[-]次[-]", 
                    m_FundItem.TotalDays - Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(m_FundItemSaveInfo), m_FundItem.TotalDays);
            }
            else if (gotRewardCount < m_FundItem.TotalDays)
            {
                m_BtnContentLbl.text = "已领取";
                m_BtnSprite.color = Color.black;
                m_BtnCollider.enabled = false;
                m_GetRewardTimesLbl.gameObject.SetActive(true);
                m_GetRewardTimesLbl.text = string.Format("[634037]可领取[A12828]{0}[-]次[-]",
                    m_FundItem.TotalDays - Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(m_FundItemSaveInfo), m_FundItem.TotalDays);
            }
            else
            {
                m_BtnContentLbl.text = "[A12828]已领完[-]";
                m_BtnSprite.color = Color.black;
                m_BtnCollider.enabled = false;
                m_GetRewardTimesLbl.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 购买/领取奖励.
    /// </summary>
    public void Invoke_Click()
    {
        // Uses the same tests as _UpdateUI so the click matches what the button shows; when a
        // bought fund's reward check is true, nothing happens.
        if (m_FundItemSaveInfo == null || !m_FundItemSaveInfo.HasBought)
        {
            _BuyFund();
        }
        else if (!Singleton<HuoDongFundManager>.Instance.CheckFundRewardHasGot(m_FundItemSaveInfo))
        {
            _GetReward();
        }
    }
    /// <summary>
    /// 购买高级成长基金.
    /// </summary>
    private void _BuyFund()
    {
        int vipLimit = m_FundItem.VipType;    //vip价格等级
        // A player whose VIP level is below the fund's requirement gets the current activity HUD
        // closed and the VIP panel opened instead of a purchase.
        if (vipLimit > ProxyUser.Instance.RecLogin.UserInfo.VipLv)
        {
            Singleton<HuoDongManager>.Instance.CloseCurHuoDongHud();
            Singleton<HuoDongManager>.Instance.OpenVipPanel();
        }
        else if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(m_FundActivity.ActivityInfo.StartTime, m_FundActivity.ActivityInfo.EndTime))
        {
            HudTips.Instance.PlayTip("已经超过抢购时间");
        }
        else
        {
            // The purchase starts with the looked-up buy data id; success and failure go to
            // ProxyUser callbacks, not to this row.
            PGIAPManager.sharedInstance.BuyItemTrigger(m_BuyData.Id,
                                                       new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess),
                                                       new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed),
                                                       null);
        }
    }
    /// <summary>
    /// 领取奖励.
    /// </summary>
    private void _GetReward()
    {
        Singleton<HuoDongFundManager>.Instance.ReqGetFundReward(m_FundActivity.ActivityInfo.Id, m_FundItem.ID);
    }

    private void BuyItemFailedCallback(BuyData buyData)
    {
        HudTips.Instance.PlayTip("购买失败,请重新购买");
    }
}

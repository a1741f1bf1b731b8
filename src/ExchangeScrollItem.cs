/*
 * Shows one entry of an exchange activity. Up to four cost items appear on the left as
 * BagShowNumItem views and up to three gain items on the right as HuoDongExchangeItem views, along
 * with discount, VIP and remaining-count labels. Init stores the entry and its panel, grows the
 * pooled view lists and calls _UpdateUI. _UpdateUI fills the views, places the right grid and the
 * equals sign by cost count, and ends in _UpdateLeftCntUI, which sets the count label and the
 * button state. A click checks time, VIP level, remaining count and each cost before sending the
 * exchange requests. Success goes to the panel's OnExchangeSucceed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExchangeScrollItem : MonoBehaviour 
{
    public ExchangeItemData m_ExchangeItemData;
    private HuoDongExchangePanel m_ExchangePanel;

    private List<BagShowNumItem> m_LeftExchangeItemList;
    private List<HuoDongExchangeItem> m_RightExchangeItemList;

    public UILabel m_VipLimitLbl;
    public UILabel m_DiscountLbl;
    public UILabel m_LeftExchangeCntLbl;
    public UI2DSprite m_ExchangeBtnBG;
    public BoxCollider2D m_ExchangeBtnCol;
    public Transform m_EqualTrans;
    public float m_EqualOffsetX = 30;
    public GameObject m_DiscountObj;
    public RedPoint m_RedPoint;
    public UIGrid m_LeftGrid;
    public UIGrid m_RightGrid;
    public Transform[] m_ExchangeAsLblPosArr;
    public Transform[] m_RightItemRootPosArr;
    public Vector3 m_ItemScale = new Vector3(1.1f,1.1f, 1.1f);
    public int RightItemsLblSize = 14;

    public void Init(ExchangeItemData exchangeItemData,HuoDongExchangePanel exchangePanel)
    {
        m_ExchangeItemData = exchangeItemData;
        m_ExchangePanel = exchangePanel;

        // Item views are created on demand and reused; views beyond the current entry's item count
        // are hidden.
        if (m_LeftExchangeItemList == null || m_LeftExchangeItemList.Count < Mathf.Min(4, exchangeItemData.m_CostItemList.Count))
        {
            GameObject itemPrefab = GameRunningData.Instance.Load(ResourceType.Hud+"/$Items/BagShowNumItem") as GameObject;
            if (m_LeftExchangeItemList == null) m_LeftExchangeItemList = new List<BagShowNumItem>();
            // The loop starts at the current pool size, so only the missing views are
            // instantiated. For example, a pool of 2 with 5 cost items creates views 2 and 3,
            // which reaches the cap of 4.
            for (int i = m_LeftExchangeItemList.Count, maxI = Mathf.Min(4, exchangeItemData.m_CostItemList.Count); i < maxI; i++)
            {
                BagShowNumItem item = GameObject.Instantiate(itemPrefab).GetComponent<BagShowNumItem>();
                // Each new view is parented to the grid, placed at its origin and scaled by
                // m_ItemScale; the grid lays the views out on its next reposition.
                item.transform.parent = m_LeftGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = m_ItemScale;
                m_LeftExchangeItemList.Add(item);
            }
            m_LeftGrid.repositionNow = true;
        }
        if (m_RightExchangeItemList == null || m_RightExchangeItemList.Count < Mathf.Min(3, exchangeItemData.m_GainItemList.Count))
        {
            GameObject itemPrefab = GameRunningData.Instance.Load(ResourceType.Hud+"/$Items/HuoDongExchangeItem") as GameObject;
            if (m_RightExchangeItemList == null) m_RightExchangeItemList = new List<HuoDongExchangeItem>();
            // Grows the gain views the same way, capped at three.
            for (int i = m_RightExchangeItemList.Count, maxI = Mathf.Min(3, exchangeItemData.m_GainItemList.Count); i < maxI; i++)
            {
                HuoDongExchangeItem item = GameObject.Instantiate(itemPrefab).GetComponent<HuoDongExchangeItem>();
                item.transform.parent = m_RightGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = m_ItemScale;
                m_RightExchangeItemList.Add(item);
            }
            m_RightGrid.repositionNow = true;
        }
        for (int i = 0; i < m_LeftExchangeItemList.Count; i++)
            m_LeftExchangeItemList[i].gameObject.SetActive(i < exchangeItemData.m_CostItemList.Count);
        for (int i = 0; i < m_RightExchangeItemList.Count; i++)
            m_RightExchangeItemList[i].gameObject.SetActive(i < exchangeItemData.m_GainItemList.Count);
        m_LeftGrid.repositionNow = true;
        m_RightGrid.repositionNow = true;
        _UpdateUI();
    }

    private void _UpdateUI()
    {
        // Uses the same caps as Init, so cost items after the fourth and gain items after the
        // third are never displayed.
        int leftItemCnt = Mathf.Min(4, m_ExchangeItemData.m_CostItemList.Count);
        int rightItemCnt = Mathf.Min(3, m_ExchangeItemData.m_GainItemList.Count);
        for (int i = 0; i < leftItemCnt; i++)
        {
            NewItemStruct itemStruct = m_ExchangeItemData.m_CostItemList[i];
            // The source hud passed to each cost view depends on the activity manager's style.
            if (m_ExchangePanel.Manager.Style == HuoDongStyle.Normal)
            {
                m_LeftExchangeItemList[i].Init(HudType.HudHuoDong, (int)itemStruct.id, (int)itemStruct.num);
            }
            else
            {
                m_LeftExchangeItemList[i].Init(HudType.HudHuoDongFestival, (int)itemStruct.id, (int)itemStruct.num);
            }
            
        }

        for (int i = 0; i < rightItemCnt; i++)
        {
            NewItemStruct itemStruct = m_ExchangeItemData.m_GainItemList[i];
            m_RightExchangeItemList[i].Init((int)itemStruct.id,(int)itemStruct.num, false,RightItemsLblSize);
            m_RightExchangeItemList[i].m_CurItemNumLbl.gameObject.SetActive(true);
        }

        // Moves the right grid under the root that matches the cost count; for example, two cost
        // items select index 1. This index is not clamped, so an entry needs at least one cost
        // item.
        m_RightGrid.transform.parent = m_RightItemRootPosArr[leftItemCnt-1];
        m_RightGrid.transform.localPosition = Vector3.zero;

        // The equals sign anchor uses the same cost-count index, clamped into the four available
        // slots.
        m_EqualTrans.parent = m_ExchangeAsLblPosArr[Mathf.Clamp(leftItemCnt-1,0,3)];
        m_EqualTrans.localPosition = Vector3.zero;

        // The discount badge appears only when m_OfferRate has text.
        m_DiscountObj.SetActive(!string.IsNullOrEmpty(m_ExchangeItemData.m_OfferRate));
        m_DiscountLbl.text = m_ExchangeItemData.m_OfferRate;

        int vipLimit = m_ExchangeItemData.m_NeedVipLv;
        // The VIP label is shown only for a requirement above 0, but its text is refreshed every
        // time.
        m_VipLimitLbl.gameObject.SetActive(vipLimit > 0);
        string vipLimitStr = ProxyVip.Instance.GetVipLvDescribe(vipLimit, "专属");
        m_VipLimitLbl.text = vipLimitStr;

        _UpdateLeftCntUI();
    }

    private void _UpdateLeftCntUI()
    {
        int leftExchangeCnt = Singleton<HuoDongExchangeManager>.Instance.GetItemLeftExchangeCount(m_ExchangePanel.m_ExchangeActivity.ActivityInfo.Id, m_ExchangeItemData.m_ID);
        // A count of -1 hides the label; any other value, including 0, is shown.
        if (leftExchangeCnt == -1)
        {
            m_LeftExchangeCntLbl.gameObject.SetActive(false);
        }
        else
        {
            m_LeftExchangeCntLbl.gameObject.SetActive(true);
            m_LeftExchangeCntLbl.text = string.Format("[634037]还可兑换 :[-][A12828]{0}[-]",leftExchangeCnt);
        }

        _UpdateExchangeBtnState(leftExchangeCnt);
    }

    private void _UpdateExchangeBtnState(int leftCnt)
    {
        // Only a count of exactly 0 blacks out and disables the button, so -1 leaves it usable.
        if (leftCnt == 0)
        {
            m_ExchangeBtnBG.color = Color.black;
            m_ExchangeBtnCol.enabled = false;
        }
        else
        {
            m_ExchangeBtnBG.color = Color.white;
            m_ExchangeBtnCol.enabled = true;
        }

    }

    public void UpdateOnExchange()
    {
        _UpdateLeftCntUI();
        // Refreshes every pooled cost view, hidden ones included, and each view re-reads its own
        // held amount.
        for (int i = 0, maxI = m_LeftExchangeItemList.Count; i < maxI; i++)
        {
            m_LeftExchangeItemList[i].UpdateNumDisplay();
        }
    }

    public void Invoke_Click()
    {
        // Runs its checks in this order, and any failure stops the click: activity time over, VIP
        // level too low (which closes the current hud and opens the VIP panel), then no exchanges
        // left.
        if (Singleton<HuoDongExchangeManager>.Instance.IsActivityTimeOver(m_ExchangePanel.m_ExchangeActivity))
        {
            HudTips.Instance.PlayTip("活动时间已经结束");
            return;
        }
        //VIP等级不符合就弹出对话框
        int needVIpLv = m_ExchangeItemData.m_NeedVipLv;
        if (m_ExchangeItemData.m_NeedVipLv > ProxyUser.Instance.RecLogin.UserInfo.VipLv)
        {
            Singleton<HuoDongManager>.Instance.CloseCurHuoDongHud();
            Singleton<HuoDongManager>.Instance.OpenVipPanel();
            return;
        }
        int leftExchangeCnt = Singleton<HuoDongExchangeManager>.Instance.GetItemLeftExchangeCount(m_ExchangePanel.m_ExchangeActivity.ActivityInfo.Id, m_ExchangeItemData.m_ID);
        if (leftExchangeCnt == 0)
        {
            HudTips.Instance.PlayTip("已经没有兑换次数");
            return;
        }

        //元宝，银两 ，和其他材料判断
        for (int i = 0, maxI = m_ExchangeItemData.m_CostItemList.Count; i < maxI; i++)
        {
            NewItemStruct costItemData = m_ExchangeItemData.m_CostItemList[i];
            int haveNum = Common.GetItemNumber((int)costItemData.id);
            // Handles only the first cost item that falls short, then returns. Gold or silver
            // opens the direct-buy hud, TILI_ID opens the refresh-buy tips, and any other item
            // shows a not-enough tip with its name.
            if (haveNum == 0 || haveNum < (int)costItemData.num)
            {
                //是金币，元宝数量不够弹出直购面板
                if ((int)costItemData.id == (int)ITEM_ID.GOLD_ID || (int)costItemData.id == (int)ITEM_ID.SILVER_ID)
                {
                    HudBuyGoldOrSilver hudBuyGorS = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                    // After a purchase the callback goes to the panel's OnExchangeSucceed; it does
                    // not retry this exchange.
                    hudBuyGorS.SetData((int)costItemData.id, (int)costItemData.num, SystemType.HuoDongSystem, () => { _OnBuyItemSucceed(); });
                }
                else if ((int)costItemData.id == (int)ITEM_ID.TILI_ID)
                {
                    //体力不足
                    HudBuyTips hudBuyTipGoTipsHud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
                    hudBuyTipGoTipsHud.SetData(VipRefreshType.TiLiRefresh,string.Empty,null, new Callback(()=> { _OnBuyItemSucceed(); }));
                }
                else
                {
                    NewItemData itemData = Ex.GetObject(DataManager.NewItemData, (int)costItemData.id);
                    HudTips.Instance.PlayTip(string.Format("{0}不足", itemData.Name));
                }

                return;
            }
        }

        Dictionary<int, int> gainItemData = new Dictionary<int, int>();
        Dictionary<int, int> costItemDic = new Dictionary<int, int>();
        // An item id may appear only once per list, because Dictionary.Add throws on a repeated
        // key.
        for (int i = 0, maxI = m_ExchangeItemData.m_CostItemList.Count; i < maxI; i++)
        {
            costItemDic.Add((int)m_ExchangeItemData.m_CostItemList[i].id, (int)m_ExchangeItemData.m_CostItemList[i].num);
        }
        for (int i = 0, maxI = m_ExchangeItemData.m_GainItemList.Count; i < maxI; i++)
        {
            gainItemData.Add((int)m_ExchangeItemData.m_GainItemList[i].id, (int)m_ExchangeItemData.m_GainItemList[i].num);
        }

        // Sends two requests: first one to the activity manager for this entry, then a generic
        // item exchange with the cost and gain maps. Only the second request carries the success
        // callback.
        Singleton<HuoDongExchangeManager>.Instance.ReqExchangeActivtiyExchange(m_ExchangePanel.m_ExchangeActivity.ActivityInfo.Id, m_ExchangeItemData.m_ID);
        ProxyUser.Instance.ExChangeItemTip = "兑换活动";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动, SourceGetChineseType.任务及活动,
                            SourceUseChineseType.兑换活动, SourceUseChineseType.兑换活动,
                            costItemDic, gainItemData, 1f, successCallback: new Callback(_OnExchangeSucceed));
    }

    private void _OnExchangeSucceed()
    {
        m_ExchangePanel.OnExchangeSucceed();
    }

    //买东西成功执行的回调方法
    private void _OnBuyItemSucceed()
    {
        m_ExchangePanel.OnExchangeSucceed();
    }
}

/*
 * Fills one shop row from a RoyalDuelShopItemSaveInfo. SetData stores the entry, builds the
 * unlock-condition text, then redraws the limit, price, cost icon, button colours, reward icon,
 * discount and owned-fragment labels. Invoke_Buy checks the conditions, then either sends one
 * exchange request directly or opens the fast-buy panel. After a purchase, the bought count is
 * added to both the web and local save copies in ProxyRoyalDuel, the shop is saved, and the row is
 * redrawn from the local copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RoyalDuelShopItem : MonoBehaviour
{
    /// <summary>
    /// 限购说明
    /// </summary>
    public UILabel m_LimitDesLbl;
    /// <summary>
    /// 限购次数
    /// </summary>
    public UILabel m_LimitBuyCountLbl;
    /// <summary>
    /// 拥有数量
    /// </summary>
    public UILabel m_OwnCountLbl;
    /// <summary>
    /// 购买价格
    /// </summary>
    public UILabel m_CostItemNumLbl;
    /// <summary>
    /// 消耗物品图标
    /// </summary>
    public UI2DSprite m_CostItemIcon;
    /// <summary>
    /// 按钮状态
    /// </summary>
    public UI2DSprite m_BtnSprite;
    /// <summary>
    /// 立即兑换按钮
    /// </summary>
    public UIButton m_BuyBtn;
    /// <summary>
    /// 物品根节点
    /// </summary>
    public Transform ItemsRoot;
    /// <summary>
    /// 物品名称
    /// </summary>
    public UILabel M_NameLbl;
    /// <summary>
    /// 折扣
    /// </summary>
    public UILabel ZheKouLbl;

    public UI2DSprite IsFinish;

    /// <summary>
    /// 自己的数据
    /// </summary>
    private RoyalDuelShopItemSaveInfo m_ItemSaveInfo;

    /// <summary>
    /// Unlock-condition text built by _InitDesStr and shown in m_LimitDesLbl.
    /// </summary>
    private string m_DesStr;

    public void Init()
    {
    }

    public void SetData(RoyalDuelShopItemSaveInfo saveInfo)
    {
        m_ItemSaveInfo = saveInfo;

        // Must run before _UpdateUI, which copies m_DesStr into the condition label.
        _InitData();
        _UpdateUI();
    }

    /// <summary>
    /// 设置按键状态
    /// </summary>
    /// <param name="stateType"></param>
    void _SetBuyBtnState(RoyalDuelBtnStateType stateType)
    {
        // Every listed state leaves the button enabled, so clicks still reach Invoke_Buy, where
        // _CheckCanBuy shows a tip. The states differ only in colour and in whether the condition
        // text is shown.
        switch (stateType)
        {
            case RoyalDuelBtnStateType.NotAchieve:
                m_LimitDesLbl.gameObject.SetActive(true);
                m_BtnSprite.color = Color.black;
                m_BuyBtn.defaultColor = Color.black;
                m_BuyBtn.hover = Color.black;
                m_BuyBtn.pressed = Color.black;
                m_BuyBtn.enabled = true;
                break;
            case RoyalDuelBtnStateType.Achieve:
                m_LimitDesLbl.gameObject.SetActive(false);
                m_BtnSprite.color = Color.white;
                m_BuyBtn.defaultColor = Color.white;
                m_BuyBtn.hover = Color.white;
                m_BuyBtn.pressed = Color.white;
                m_BuyBtn.enabled = true;
                break;
            case RoyalDuelBtnStateType.HasAchieved:
                m_LimitDesLbl.gameObject.SetActive(false);
                m_BtnSprite.color = Color.black;
                m_BuyBtn.defaultColor = Color.black;
                m_BuyBtn.hover = Color.black;
                m_BuyBtn.pressed = Color.black;
                m_BuyBtn.enabled = true;
                break;
            default:
                break;
        }
    }

    void _UpdateUI()
    {
        // SetData runs again after each purchase and creates a new reward icon each time, so the
        // old icon is removed first.
        ItemsRoot.DestroyAllChild();
        m_LimitDesLbl.text = m_DesStr;

        string brownPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string redPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        //设置 限购
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemSaveInfo.ID))
        {
            m_LimitBuyCountLbl.gameObject.SetActive(false);
            IsFinish.gameObject.SetActive(true);
        }
        else
        {
            m_LimitBuyCountLbl.gameObject.SetActive(true);
            IsFinish.gameObject.SetActive(false);
            if (m_ItemSaveInfo.m_ShopPageType == RoyalDuelShopPageType.Task)
            {
                // Remaining count is the limit minus the bought count. For example, a limit of 3
                // with 1 bought shows 2. Task pages use "only purchasable" wording, and other
                // pages use "today" wording.
                m_LimitBuyCountLbl.text = string.Format("{0}仅可购买{1}{2}[-]次[-]", brownPrefix, redPrefix, m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount);
            }
            else
            {
                m_LimitBuyCountLbl.text = string.Format("{0}今日可购买{1}{2}[-]次[-]", brownPrefix, redPrefix, m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount);
            }
        }

        // A limit above 9999 hides the count label whatever the branch above chose.
        if (m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount > 9999)
        {
            m_LimitBuyCountLbl.gameObject.SetActive(false);
        }

        // Shows the undiscounted group price. The discounted amount is computed separately in
        // _CheckCanBuy and Invoke_Buy.
        m_CostItemNumLbl.text = m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice.ToString();

        NewItemData costItemData = DataManager.NewItemData.Get((int)m_ItemSaveInfo.m_ShopItemData.m_CostID);
        m_CostItemIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + costItemData.IconName);
        // Button colours come from the condition state that ProxyRoyalDuelShop computes for this
        // entry.
        _SetBuyBtnState(Singleton<ProxyRoyalDuelShop>.Instance.GetShopItemConditionState(m_ItemSaveInfo));

        // Creates the reward icon at 1.15 scale under ItemsRoot, with its 2D collider enabled.
        NewItem newItem = Instantiate(PrefabLoader.Instance.NewItemPrefab);
        newItem.m_alignment = AlignMentType.RoyalShopItem;
        newItem.transform.parent = ItemsRoot;
        newItem.Collider2D.enabled = true;
        newItem.transform.localScale = Vector3.one * 1.15f;
        newItem.transform.localPosition = Vector3.zero;
        newItem.Init(
            (int)m_ItemSaveInfo.m_ShopItemData.m_ItemID,
            (int)m_ItemSaveInfo.m_ShopItemData.m_NumberInGroup,
            false,
            true,
            false,
            0
            );

        M_NameLbl.text = DataManager.NewItemData.Get((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID).Name;
        // A discount of 1 or more counts as no discount. Below that, it is multiplied by 10 and
        // truncated: 0.75 gives 7.5, which becomes 7 and shows as "7折".
        if (DataManager.RoyalDuelShopData.Get(m_ItemSaveInfo.ID).DisCount >= 1)
        {
            ZheKouLbl.gameObject.SetActive(false);
        }
        else
        {
            ZheKouLbl.gameObject.SetActive(true);
            ZheKouLbl.text = ((int)(DataManager.RoyalDuelShopData.Get(m_ItemSaveInfo.ID).DisCount * 10f)).ToString() + "折";
        }

        // Fragment rewards show owned over required for the accessory the fragment belongs to. For
        // example, owning 12 when the accessory needs 30 shows "(12/30)".
        if (DataManager.NewItemData.Get((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID).ItemType == (int)ItemType.FRAGMENT_NEW)
        {
            //设置拥有个数
            m_OwnCountLbl.gameObject.SetActive(true);
            // Owned count of the reward item itself, not of the cost item.
            int ownCount = Common.GetItemNumber((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID);
            int accId = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByFragId((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID);
            int all = DataManager.GetAccessoryDataById(accId).FragmentNum;
            m_OwnCountLbl.text = "(" + ownCount.ToString() + "/" + all.ToString() + ")";
        }
        else
        {
            m_OwnCountLbl.gameObject.SetActive(false);
        }
    }

    void _InitData()
    {
        _InitDesStr();
    }

    void _InitDesStr()
    {
        // A day count or wave count of zero or less means that requirement is absent. This gives
        // four texts, including the empty one.
        int contineuDay = m_ItemSaveInfo.m_ShopItemData.m_ContinueDay;
        int passWaveCount = m_ItemSaveInfo.m_ShopItemData.m_PassLayer;

        string numStr = "0123456789";
        string descStr = "零一两三四五六七八九";

        if (contineuDay <= 0)
        {
            if (passWaveCount <= 0)
            {
                m_DesStr = string.Empty;
            }
            else
            {
                m_DesStr = string.Format("首次守卫{0}波可兑换", passWaveCount);
            }
        }
        else
        {
            if (passWaveCount <= 0)
            {
                // The day count is turned into a Chinese numeral by position. A day count of 3
                // gives "3", which is found at index 3 of numStr and picks the fourth character of
                // descStr.
                m_DesStr = string.Format("连续{0}天参与守卫可兑换", descStr[(numStr.IndexOf(contineuDay.ToString()))]);
            }
            else
            {
                m_DesStr = string.Format("连续{0}天守卫{1}波可兑换", descStr[(numStr.IndexOf(contineuDay.ToString()))], passWaveCount);
            }
        }
    }

    /// <summary>
    /// 预验证购买条件
    /// </summary>
    /// <returns></returns>
    bool _CheckCanBuy()
    {
        //是否已领取过的限购任务
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemSaveInfo.ID))
        {
            HudTips.Instance.PlayTip("您已经兑换过该奖励了！");
            return false;
        }
        //兑换条件
        if (!Singleton<ProxyRoyalDuelShop>.Instance.CheckExchangeCondition(m_ItemSaveInfo.m_ShopItemData.m_ContinueDay, m_ItemSaveInfo.m_ShopItemData.m_PassLayer))
        {
            HudTips.Instance.PlayTip("您尚未达到解锁条件");
            return false;
        }
        //兑换物母
        int costId = (int)m_ItemSaveInfo.m_ShopItemData.m_CostID;
        // Required cost is the group price times the discount, rounded. For example, a price of
        // 100 with a discount of 0.75 needs 75 of the cost item.
        if (Common.GetItemNumber(costId) < Mathf.RoundToInt((int)m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice * DataManager.RoyalDuelShopData.Get(m_ItemSaveInfo.ID).DisCount))
        {
            HudTips.Instance.PlayTip(string.Format("{0}不足", DataManager.NewItemData.Get(costId).Name));
            return false;
        }

        return true;
    }

    public void Invoke_Buy()
    {
        if (!_CheckCanBuy())
        {
            return;
        }
        RoyalDuelShopItemData data = m_ItemSaveInfo.m_ShopItemData;
        // Remaining purchases for this entry. For example, a limit of 5 with 5 bought leaves 0,
        // and the tip is shown.
        int leftCount = data.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount;
        if (leftCount <= 0)
        {
            HudTips.Instance.PlayTip("已达今日兑换次数上限");
            return;
        }
        // With exactly one purchase left, a single group is exchanged directly and recorded at
        // once. Otherwise the fast-buy panel is opened, capped at leftCount, and its callback
        // records the number of groups chosen.
        if (leftCount == 1)
        {
            Dictionary<int, int> costValueReason = new Dictionary<int, int>();
            Dictionary<int, int> goodsDic = new Dictionary<int, int>();

            // Both dictionaries are keyed by item ID: the cost item maps to the discounted price,
            // and the reward item maps to its group size.
            costValueReason.Add((int)data.m_CostID, Mathf.RoundToInt((int)data.m_CostGroupPrice * DataManager.RoyalDuelShopData.Get(m_ItemSaveInfo.ID).DisCount));
            goodsDic.Add((int)data.m_ItemID, (int)data.m_NumberInGroup);

            ProxyUser.Instance.ReqExchangeItem((SourceGetChineseType.决战皇宫), (SourceGetChineseType.决战皇宫),
                   (SourceUseChineseType.决战皇宫), (SourceUseChineseType.决战皇宫),
                   costValueReason, goodsDic, 1, false, null, null, true, true);

            _UpdateShopSaveInfo(1);
        }
        else
        {
            HudFastBuyPanel buyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
            buyPanel.SetData_GroupBuy((int)data.m_ItemID, (SourceGetChineseType.决战皇宫), (SourceUseChineseType.决战皇宫),
                (int)data.m_NumberInGroup, 10, (int)data.m_CostID, Mathf.RoundToInt((int)data.m_CostGroupPrice * DataManager.RoyalDuelShopData.Get(m_ItemSaveInfo.ID).DisCount),
                leftCount, SystemType.RoyalDuel, delegate(int buyGroupNumber)
            {
                _UpdateShopSaveInfo(buyGroupNumber);
            });
        }
    }

    /// <summary>
    /// Applies the purchase to both save copies, saves through ProxyRoyalDuelShop, and then redraws
    /// this row. It also adds the count to the seven-day exchange statistics.
    /// </summary>
    void _UpdateShopSaveInfo(int addCount)
    {
        _UpdateShopSaveInfo(Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo, addCount);
        _UpdateShopSaveInfo(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, addCount);
        Singleton<ProxyRoyalDuelShop>.Instance.Save();
        // The row is rebound to the local copy's entry, found by page type and hole index, so the
        // new bought count is shown.
        SetData(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex]);
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.RoyalDuelExChangeCount, addCount);
    }

    /// <summary>
    /// Updates one save copy: the item's bought count, the per-page bought list, and, for Task
    /// pages, the claimed-ID list.
    /// </summary>
    void _UpdateShopSaveInfo(RoyalDuelSaveInfo saveInfo, int addCount = 1)
    {
        //1更新购买数量
        saveInfo.ShopSaveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex].m_HasBoughtCount += addCount;
        //2更新上一页兑换记录
        List<int> hasBoughtCountLst = saveInfo.ShopSaveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType];
        // The list slot used is HoleIndex - 1. For example, hole index 3 updates list element 2.
        if (hasBoughtCountLst != null && hasBoughtCountLst.Count >= m_ItemSaveInfo.m_HoleIndex)
        {
            //保存兑换记录
            saveInfo.ShopSaveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex - 1] += addCount;
        }
        //3保存已获得：限购任务兑换奖励ID
        if (m_ItemSaveInfo.m_ShopPageType == RoyalDuelShopPageType.Task && !saveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemSaveInfo.ID))
        {
            saveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Add(m_ItemSaveInfo.ID);
        }
    }

}

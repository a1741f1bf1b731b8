/*
 * Drives one card of an exchange shop. SetData stores a save record, builds a description string
 * and redraws the card from that record, the user's save data and static tables. Invoke_Buy checks
 * the claimed list, the unlock condition and the cost-item stock, then either sends one exchange
 * request or opens a group-buy panel. Both routes end in _UpdateShopSaveInfo, which raises the
 * bought count in two copies of the user save data, saves, and calls SetData again with the
 * refreshed record. The store table's DisCount multiplier scales the cost in both the stock check
 * and the request.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeaponIntegralShopItem : MonoBehaviour {

    public UILabel m_LimitBuyCountLbl;
    public UILabel m_CostItemNumLbl;
    public UI2DSprite m_CostItemIcon;
    public UI2DSprite m_BtnSprite;
    public UIButton m_BuyBtn;
    public Transform ItemsRoot;
    public UILabel M_NameLbl;
    public UILabel ZheKouLbl;
    public UI2DSprite IsFinish;
    /// <summary>
    /// 道具信息
    /// </summary>
    WeaponIntegralItemSaveInfo m_ItemSaveInfo;

    string m_DesStr;

    public void Init () {

    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="saveInfo"></param>
    public void SetData (WeaponIntegralItemSaveInfo saveInfo) {
        m_ItemSaveInfo = saveInfo;
        // m_ItemSaveInfo must be assigned before these calls, because both read it.
        _InitData();
        _UpdateUI();
    }

    /// <summary>
    /// 设置兑换按钮状态
    /// </summary>
    /// <param name="stateType"></param>
    void _SetBuyBtnState(RoyalDuelBtnStateType stateType) {
        // NotAchieve and HasAchieved give the same black tint, and Achieve gives white. Every case
        // leaves the button enabled, so a click still reaches Invoke_Buy, which runs its own
        // checks. An unlisted state leaves the colors as they were.
        switch (stateType) {
            case RoyalDuelBtnStateType.NotAchieve:
                m_BtnSprite.color = Color.black;
                m_BuyBtn.defaultColor = Color.black;
                m_BuyBtn.hover = Color.black;
                m_BuyBtn.pressed = Color.black;
                m_BuyBtn.enabled = true;
                break;
            case RoyalDuelBtnStateType.Achieve:
                m_BtnSprite.color = Color.white;
                m_BuyBtn.defaultColor = Color.white;
                m_BuyBtn.hover = Color.white;
                m_BuyBtn.pressed = Color.white;
                m_BuyBtn.enabled = true;
                break;
            case RoyalDuelBtnStateType.HasAchieved:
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

    /// <summary>
    /// 更新UI
    /// </summary>
    void _UpdateUI () {
        // Each refresh creates a new item icon under ItemsRoot (see below). Without this clear,
        // repeated SetData calls would stack icons.
        TransformExtension.DestroyAllChild(ItemsRoot);
        string standardBrownColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string standardRedColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

        // An ID in the claimed list swaps the remaining-count label for the finished mark.
        if (ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemSaveInfo.ID)) {
            m_LimitBuyCountLbl.gameObject.SetActive(false);
            IsFinish.gameObject.SetActive(true);
        }else {
            m_LimitBuyCountLbl.gameObject.SetActive(true);
            IsFinish.gameObject.SetActive(false);
            // Remaining equals limit minus bought; for example, a limit of 5 with 2 bought shows
            // 3. Each [-] closes one of the two NGUI color prefixes.
            m_LimitBuyCountLbl.text = string.Format("{0}今日可购买{1}{2}[-]次[-]", standardBrownColor, standardRedColor, m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount);

        }

        // This runs after the branch above, so a limit over 9999 hides the count label even for
        // unclaimed items.
        if (m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount > 9999) {
            m_LimitBuyCountLbl.gameObject.SetActive(false);
        }
        //兑换比例
        m_CostItemNumLbl.text = m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice.ToString();
        // The cost label shows the base group price. The discount appears only through ZheKouLbl,
        // and the discount is applied when checking and paying.
        NewItemData costItemData = DataManager.NewItemData.GetObject((int)m_ItemSaveInfo.m_ShopItemData.m_CostID);
        m_CostItemIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + costItemData.IconName, false);

        //属性按钮状态更新
        _SetBuyBtnState(Singleton<ProxyWeaponIntegralShop>.Instance.GetShopItemConditionState(m_ItemSaveInfo));

        // A fresh icon is created on every refresh, shrunk to 0.9 scale and centered under
        // ItemsRoot.
        NewItem newItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
        newItem.m_alignment = AlignMentType.RoyalShopItem;
        newItem.transform.parent = ItemsRoot;
        newItem.Collider2D.enabled = true;
        newItem.transform.localScale = Vector3.one * 0.9f;
        newItem.transform.localPosition = Vector3.zero;
        // The icon is given the reward item ID and the per-group quantity; the remaining flags are
        // passed as shown.
        newItem.Init((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID, (int)m_ItemSaveInfo.m_ShopItemData.m_NumberInGroup, false, true, false, 0);

        M_NameLbl.text = DataManager.NewItemData.GetObject((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID).Name;
        // DisCount acts as a price multiplier, and 1 or more hides the tag. For example, 0.75
        // gives (int)7.5 = 7, shown as "7折".
        if (DataManager.WeaponStoreData.GetObject(m_ItemSaveInfo.ID).DisCount >=1) {
            ZheKouLbl.gameObject.SetActive(false);
        }
        else
        {
            ZheKouLbl.gameObject.SetActive(true);
            ZheKouLbl.text = ((int)(DataManager.WeaponStoreData.GetObject(m_ItemSaveInfo.ID).DisCount * 10)).ToString () + "折";
        }
    }

    void _InitData () {
        _InitDesStr();
    }

    void _InitDesStr () {
        int dayNum = 0;
        int maxLevel = 0;
        string digits = "0123456789";
        string chineseDigits = "零一两三四五六七八九";

        if (dayNum <= 0) {
            if (maxLevel <= 0) {
                m_DesStr = string.Empty;
            } else {
                m_DesStr = string.Format("首次守卫{0}波可兑换", maxLevel);
            }

        } else {
            if (maxLevel <= 0) {
                m_DesStr = string.Format("连续{0}天参与守卫可兑换", chineseDigits[digits.IndexOf(dayNum.ToString())]);
            } else {
                m_DesStr = string.Format("连续{0}天守卫{1}波可兑换", chineseDigits[digits.IndexOf(dayNum.ToString())], maxLevel);
            }
        }
    }

    /// <summary>
    /// The checks run in a fixed order: claimed, unlock condition, then stock. The first failure
    /// shows its tip and returns false.
    /// </summary>
    bool _CheckCanBuy () {
        if (ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemSaveInfo.ID)) {
            HudTips.Instance.PlayTip("您已经兑换过该奖励了！",1);
            return false;
        }

        if (!Singleton<ProxyWeaponIntegralShop>.Instance.CheckExchangeCondition()) {
            HudTips.Instance.PlayTip("您尚未达到解锁条件",1);
            return false;
        }
        int costItemID = (int)m_ItemSaveInfo.m_ShopItemData.m_CostID;
        // The required stock is RoundToInt(price * DisCount), for example 100 * 0.85 = 85.
        // Mathf.RoundToInt rounds halves to even, so 5 * 0.5 = 2.5 needs 2.
        if (Common.GetItemNumber(costItemID) < Mathf.RoundToInt((int)m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice * DataManager.WeaponStoreData.GetObject(m_ItemSaveInfo.ID).DisCount)) {
            HudTips.Instance.PlayTip(string.Format("{0}不足，可通过神兵抽奖获取!", DataManager.NewItemData.GetObject(costItemID).Name),1);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Because _CheckCanBuy runs first, its tips take precedence over the daily-limit tip below.
    /// </summary>
    public void Invoke_Buy () {
        if (!_CheckCanBuy()) {
            return;
        }

        WeaponIntegralShopItemData itemData = m_ItemSaveInfo.m_ShopItemData;
        //计算剩余可兑换次数
        int leftCreditCount = itemData.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount;

        if (leftCreditCount <= 0) {
            HudTips.Instance.PlayTip("已达今日兑换次数上限",1);
            return;
        }

        // With exactly one purchase left, the exchange request is sent directly with a quantity of
        // 1, and one purchase is then recorded locally.
        if (leftCreditCount == 1) {
            ///兑换消耗
            Dictionary<int, int> costDic = new Dictionary<int, int>();
            ///兑换获得
            Dictionary<int, int> geitDic = new Dictionary<int, int>();

            // This uses the same rounded, discounted price as the stock check, so a passing check
            // matches what is requested.
            costDic.Add((int)itemData.m_CostID, Mathf.RoundToInt((int)itemData.m_CostGroupPrice * DataManager.WeaponStoreData.GetObject(m_ItemSaveInfo.ID).DisCount));
            geitDic.Add((int)itemData.m_ItemID, (int)itemData.m_NumberInGroup);

            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.决战皇宫, SourceUseChineseType.决战皇宫, costDic, geitDic, 1, false);
            _UpdateShopSaveInfo(1);
            return;
        }

            //10为一组
        HudFastBuyPanel hudFastBuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
        // With more than one purchase left, the group-buy panel is opened and given the reward,
        // the per-group count, 10, the cost item, the discounted group price and the remaining
        // count as its cap. Its callback adds buyGroupNumber to the bought count.
        hudFastBuyPanel.SetData_GroupBuy((int)itemData.m_ItemID,
                                       SourceGetChineseType.决战皇宫,
                                       SourceUseChineseType.决战皇宫,
                                       (int)(itemData.m_NumberInGroup ),
                                       10,
                                       (int)itemData.m_CostID,
                                       Mathf.RoundToInt((int)itemData.m_CostGroupPrice * DataManager.WeaponStoreData.GetObject(m_ItemSaveInfo.ID).DisCount),
                                       leftCreditCount,
                                       SystemType.RoyalDuel,
                                       (buyGroupNumber) => {
                                           _UpdateShopSaveInfo(buyGroupNumber);
                                       });
    }

    /// <summary>
    /// 更新存储数据
    /// </summary>
    void _UpdateShopSaveInfo (int addCount) {
        // Both the ProxyUser copy and the WebServerMonitor login copy are updated so the two save
        // snapshots stay in step.
        _UpdateShopSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo,addCount);
        _UpdateShopSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo.WeaponIntegralShopSaveInfo,addCount);
        Singleton<ProxyRoyalDuelShop>.Instance.Save();
        // The record is re-read from the ProxyUser dictionary by page and hole, so the redraw
        // shows that copy's new bought count.
        SetData(ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex]);
    }

    void _UpdateShopSaveInfo (WeaponIntegralShopSaveInfo saveInfo, int addCount = 1) {
        // The record at this card's page and hole index gets addCount added to m_HasBoughtCount.
        saveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex].m_HasBoughtCount += addCount;
        List<int> hasBoughtList = saveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType];
        // The per-page list is indexed from HoleIndex-1, and the guard requires Count >=
        // HoleIndex. For example, HoleIndex 3 needs at least 3 entries and writes index 2.
        if (hasBoughtList!=null && hasBoughtList.Count>= m_ItemSaveInfo.m_HoleIndex) {

            saveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex-1] += addCount;
        }
    }
}

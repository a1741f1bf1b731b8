/*
 * One shop slot. SetData stores a save record, builds the description, then redraws the remaining
 * purchases, discounted price, cost icon, button state, a fresh item icon, the name and the
 * discount tag. Invoke_Buy checks unlock and funds, then either exchanges a single group at once
 * or opens the fast-buy panel for several. Either path adds to the bought count in both the local
 * and the web save copies, then redraws through SetData. ProxyShop returns null here, so a
 * subclass must override it before any redraw or purchase. GetItemDisCount gives a discount in
 * tenths, where 10 means full price.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemBase : MonoBehaviour
{
    public UILabel m_LimitDesLbl;
    public UILabel m_LimitBuyCountLbl;
    public UILabel m_CostItemNumLbl;
    public UI2DSprite m_CostItemIcon;
    public UI2DSprite m_BtnSprite;
    public UIButton m_BuyBtn;
    public Transform ItemsRoot;
    public UILabel M_NameLbl;
    public UILabel ZheKouLbl;
    protected ShopItemSaveInfoBase m_ItemSaveInfo;
    protected string m_DesStr; //钻石不足 。。。 限购功能。。。

    public void Init()
    {
    }

    public virtual IProxyShop ProxyShop
    {
        get
        {
            return null;
        }
    }

    //@param 根据 条件 设置按钮 状态
    private void _SetBuyBtnState(ShopBtnStateType stateType)
    {
        // The button stays enabled in all three states, and only its colour and the limit label
        // tell them apart. NotAchieve and HasAchieved both turn it black, but only NotAchieve
        // shows the label. Any other value leaves the previous look.
        switch (stateType)
        {
            case ShopBtnStateType.NotAchieve:
                m_LimitDesLbl.gameObject.SetActive(true);
                m_BtnSprite.color = Color.black;
                m_BuyBtn.defaultColor = Color.black;
                m_BuyBtn.hover = Color.black;
                m_BuyBtn.pressed = Color.black;
                m_BuyBtn.enabled = true;
                break;
            case ShopBtnStateType.Achieve:
                m_LimitDesLbl.gameObject.SetActive(false);
                m_BtnSprite.color = Color.white;
                m_BuyBtn.defaultColor = Color.white;
                m_BuyBtn.hover = Color.white;
                m_BuyBtn.pressed = Color.white;
                m_BuyBtn.enabled = true;
                break;
            case ShopBtnStateType.HasAchieved:
                m_LimitDesLbl.gameObject.SetActive(false);
                m_BtnSprite.color = Color.black;
                m_BuyBtn.defaultColor = Color.black;
                m_BuyBtn.hover = Color.black;
                m_BuyBtn.pressed = Color.black;
                m_BuyBtn.enabled = true;
                break;
        }
    }

    public void SetData(ShopItemSaveInfoBase saveInfo)
    {
        m_ItemSaveInfo = saveInfo;
        // The description string must exist before _UpdateUI copies it into the label.
        _InitData();
        _UpdateUI();
    }

    protected virtual void _UpdateUI()
    {
        //更新 描述
        this.ItemsRoot.DestroyAllChild();
        m_LimitDesLbl.text = m_DesStr;
        string blackColorStr = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string redColorStr = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        m_LimitBuyCountLbl.gameObject.SetActive(true);
        // The shown count is the limit minus the number bought; for example, limit 5 with 2 bought
        // shows 3.
        m_LimitBuyCountLbl.text = string.Format("{0}限购次数{1}{2}[-]次[-]",
                                          blackColorStr, redColorStr, (m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount));
        // Limits above 9999 count as unlimited, so the label is hidden.
        if (m_ItemSaveInfo.m_ShopItemData.m_LimitBuyCount > 9999)
        {
            m_LimitBuyCountLbl.gameObject.SetActive(false);
        }
        // This uses integer arithmetic; for example, price 95 at discount 7 gives 665 / 10 = 66.
        m_CostItemNumLbl.text = (((int)m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice) * this.GetItemDisCount(m_ItemSaveInfo.ID) / 10).ToString();
        NewItemData _NewItemData = Ex.GetObject(DataManager.NewItemData, (int)m_ItemSaveInfo.m_ShopItemData.m_CostID);
        m_CostItemIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _NewItemData.IconName);


        this._SetBuyBtnState(this.ProxyShop.GetShopItemConditionState(m_ItemSaveInfo));

        NewItem _NewItemObj = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
        _NewItemObj.m_alignment = AlignMentType.RoyalShopItem;
        _NewItemObj.transform.parent = this.ItemsRoot;
        _NewItemObj.Collider2D.enabled = true;
        _NewItemObj.transform.localScale = Vector3.one * 1.4f;
        _NewItemObj.transform.localPosition = Vector3.zero;
        _NewItemObj.Init((int)m_ItemSaveInfo.m_ShopItemData.m_ItemID, (int)m_ItemSaveInfo.m_ShopItemData.m_NumberInGroup, false, true);
        M_NameLbl.text = Ex.GetObject(DataManager.NewItemData, (int)m_ItemSaveInfo.m_ShopItemData.m_ItemID).Name;
        // A discount of 10 or more hides the tag; otherwise it shows, for example, "8折".
        if (GetItemDisCount(m_ItemSaveInfo.ID) >= 10)
        {
            ZheKouLbl.gameObject.SetActive(false);
        }
        else
        {
            ZheKouLbl.gameObject.SetActive(true);
            ZheKouLbl.text = GetItemDisCount(m_ItemSaveInfo.ID).ToString() + "折";
        }

    }

    protected virtual int GetItemDisCount(int _id)
    {
        return 10;
    }

    //@param 根据 商品 更新 描述 等..............
    private void _InitData()
    {
        _InitDesStr();

    }

    protected virtual void _InitDesStr()
    {
        m_DesStr = string.Empty;
    }

    //-点击购买按钮方法
    protected virtual bool _CheckCanBuy()
    {
        // The unlock check comes first, so a locked item shows the unlock tip rather than a
        // shortage tip.
        if (!this.ProxyShop.CheckExchangeCondition(m_ItemSaveInfo.m_ShopItemData))
        {
            HudTips.Instance.PlayTip("您尚未达到解锁条件");
            return false;
        }

        int _costItemID = (int)m_ItemSaveInfo.m_ShopItemData.m_CostID;
        // The held amount of the cost item is compared with the same truncated discounted price
        // shown on the label, for example 66 for price 95 at discount 7.
        if (Common.GetItemNumber(_costItemID) <
            Mathf.RoundToInt(((int)m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice) * this.GetItemDisCount(m_ItemSaveInfo.ID) / 10))
        {
            HudTips.Instance.PlayTip(string.Format("{0}不足", Ex.GetObject(DataManager.NewItemData, _costItemID).Name));
            return false;
        }

        return true;
    }

    public virtual void Invoke_Buy()
    {
        if (!this._CheckCanBuy())
            return;

        ShopItemDataBase shopItemDataBase = m_ItemSaveInfo.m_ShopItemData;
        // Remaining purchases; zero or fewer ends here with the limit tip.
        int maxBuyNumber = shopItemDataBase.m_LimitBuyCount - m_ItemSaveInfo.m_HasBoughtCount;

        if (maxBuyNumber <= 0)
        {
            HudTips.Instance.PlayTip("已达兑换次数上限");
            return;
        }
        else if (maxBuyNumber == 1)
        {
            Dictionary<int, int> costs = new Dictionary<int, int>();
            Dictionary<int, int> getItems = new Dictionary<int, int>();
            costs.Add(((int)shopItemDataBase.m_CostID), Mathf.RoundToInt((int)shopItemDataBase.m_CostGroupPrice * this.GetItemDisCount(m_ItemSaveInfo.ID) / 10));
            getItems.Add((int)shopItemDataBase.m_ItemID, (int)shopItemDataBase.m_NumberInGroup);
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                costs, getItems, 1f, false, null, null,true);
            // The bought count is recorded right after the request call is made.
            this._UpdateShopSaveInfo(1);
        }
        else
        {
            // When more than one purchase is left, the fast-buy panel gets the per-group amount,
            // the discounted price and the remaining count as the maximum. Its callback then adds
            // the number of groups chosen.
            HudFastBuyPanel hudFastBuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
            hudFastBuyPanel.SetData_GroupBuy((int)shopItemDataBase.m_ItemID, SourceGetChineseType.NONE,
                SourceUseChineseType.NONE, (int)shopItemDataBase.m_NumberInGroup, 10, (int)shopItemDataBase.m_CostID, Mathf.RoundToInt((int)shopItemDataBase.m_CostGroupPrice * this.GetItemDisCount(m_ItemSaveInfo.ID) / 10),
                maxBuyNumber,
                SystemType.RoyalDuel,
                (buyGroupNumber) =>
                {
                    _UpdateShopSaveInfo(buyGroupNumber);
                });
        }
    }

    /// <summary>
    /// Both save copies are updated and marked for saving, then the slot is rebound from the local
    /// copy so it redraws with the new count.
    /// </summary>
    void _UpdateShopSaveInfo(int addCount)
    {
        this._UpdateShopSaveInfo(this.ProxyShop.LocalShopSaveInfo, addCount);
        this._UpdateShopSaveInfo(this.ProxyShop.WebShopSaveInfo, addCount);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        this.SetData(this.ProxyShop.LocalShopSaveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex]);
    }

    void _UpdateShopSaveInfo(ShopSaveInfoBase saveInfo, int addCount = 1)
    {
        saveInfo.m_ShopItemsDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex].m_HasBoughtCount += addCount;
        List<int> hasBoughtCountLst = saveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType];
        // The per-page list is indexed at hole - 1, so hole 3 needs at least 3 entries before
        // index 2 is written; a shorter list is skipped.
        if (hasBoughtCountLst != null && hasBoughtCountLst.Count >= m_ItemSaveInfo.m_HoleIndex)
        {
            saveInfo.m_HasBoughtCountDic[m_ItemSaveInfo.m_ShopPageType][m_ItemSaveInfo.m_HoleIndex - 1] += addCount;
        }
    }
}

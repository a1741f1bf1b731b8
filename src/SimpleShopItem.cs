/*
 * One shop entry that shows the item to gain, its cost item and price, and runs the buy flow.
 * SetData stores the entry and rebuilds the display, and Init repeats that if data is already set.
 * SetCollectInfoData only stores the shop name and entry ID that the purchase report uses.
 * Invoke_Buy checks the player's stock, opens the quick-buy panel, and on completion broadcasts
 * SHOP_UPDATE and reports the purchase.
 */
using UnityEngine;

public class SimpleShopItem : MonoBehaviour
{
    public UILabel m_CostItemNumLbl;
    public UI2DSprite m_CostItemIcon;
    public Transform ItemsRoot;
    public UILabel m_NameLbl;

    private SimpleShopItemData m_ShopItemData;

    private string m_ShopName;
    private int m_ShopItemID;

    public void Init()
    {
        if (m_ShopItemData != null)
        {
            SetData(m_ShopItemData);
        }
    }

    /// <summary>
    /// 设置商店内容数据
    /// </summary>
    /// <param name="shopItemData"></param>
    public void SetData(SimpleShopItemData shopItemData)
    {
        m_ShopItemData = shopItemData;
        _UpdateUI(); 
    }

    /// <summary>
    /// 初始化采集需要数据
    /// </summary>
    public void SetCollectInfoData(string shopName,int shopItemID)
    {
        // These are read only in the purchase callback, so they should be set before the player
        // can buy.
        m_ShopName = shopName;
        m_ShopItemID = shopItemID;
        
    }

    void _UpdateUI()
    {
        //清除当前展示icon
        TransformExtension.DestroyAllChild(ItemsRoot);
        //展示消耗道具信息
        NewItemData newItemData = DataManager.NewItemData.GetObject(m_ShopItemData.CostItemID);
        m_CostItemIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + newItemData.IconName);
        m_CostItemNumLbl.text = m_ShopItemData.CostItemNum.ToString();
        //展示购买道具
        NewItem newItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
        newItem.m_alignment = AlignMentType.RoyalShopItem;
        newItem.transform.parent = ItemsRoot;
        newItem.Collider2D.enabled = true;
        newItem.transform.localScale = Vector3.one * 0.9f;
        newItem.transform.localPosition = Vector3.zero;
        newItem.Init(m_ShopItemData.GainItemID, m_ShopItemData.GainItemNum);
        //名称信息
        m_NameLbl.text = Common.GetItemName(m_ShopItemData.GainItemID);
    }

    /// <summary>
    /// 检查是否有足够道具购买
    /// </summary>
    private bool _CheckCanBuy()
    {
        int costItemID = m_ShopItemData.CostItemID;
        if (Common.GetItemNumber(costItemID) < m_ShopItemData.CostItemNum)
        {
            HudTips.Instance.PlayTip(string.Format("{0}不足", DataManager.NewItemData.GetObject(costItemID).Name));
            return false;
        }
        return true;
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void Invoke_Buy()
    {
        if (!_CheckCanBuy())
            return;
        HudFastBuyPanel buyPannel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;

        int costItemNumber = Common.GetItemNumber(m_ShopItemData.CostItemID);
        // Integer division gives whole groups only; for example, owning 25 at a cost of 10 per
        // group allows 2.
        int maxCount = costItemNumber/m_ShopItemData.CostItemNum;
        buyPannel.SetData_GroupBuy(m_ShopItemData.GainItemID, SourceGetChineseType.江湖寻宝商店, SourceUseChineseType.江湖寻宝商店,
            m_ShopItemData.GainItemNum, 10, m_ShopItemData.CostItemID, m_ShopItemData.CostItemNum,
            maxCount, SystemType.FesDrop, (buyGroupNumber =>
            {
                // buyGroupNumber comes from the quick-buy panel and is forwarded unchanged to the
                // purchase report.
                _UpdateShopSaveInfo(buyGroupNumber);
                PGCollectClient.Instance.BuyShopItemInfo(ProxyUser.Instance.RecLogin.UserInfo, m_ShopName, m_ShopItemID, buyGroupNumber);
            }));
    }

    /// <summary>
    /// 购买成功后的回调
    /// </summary>
    private void _UpdateShopSaveInfo(int addCount)
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOP_UPDATE.ToString());
    }

}

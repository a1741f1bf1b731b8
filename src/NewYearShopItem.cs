/*
 * Shop row for the New Year store; discounts come from the NewYearSevenDayStore table in tenths. A
 * value of 10 hides the original price and centres the new one; any lower value shows the original
 * on the left and the new price on the right. The original-price icon is loaded from the cost
 * item's icon name.
 */
using UnityEngine;
public class NewYearShopItem : ShopItemBase
{
    public UILabel m_OriPriceLbl;  //消费游戏币数量
    public Vector3 PosL;
    public Vector3 PosR;
    public Vector3 PosC;
    public UI2DSprite m_OriPriceIcon;
    public GameObject OldPriceRoot;
    public GameObject NewPriceRoot;


    public override IProxyShop ProxyShop
    {
        get { return ProxyShopBase<ProxyNewYearShop>.Instance; }
    }
    protected override void _UpdateUI()
    {
        base._UpdateUI();

        m_OriPriceLbl.text = m_ItemSaveInfo.m_ShopItemData.m_CostGroupPrice.ToString();
        if (GetItemDisCount(m_ItemSaveInfo.ID)>=10)
        {
            OldPriceRoot.gameObject.SetActive(false);
            NewPriceRoot.gameObject.SetActive(true);
            NewPriceRoot.transform.localPosition = PosC;
        }
        else
        {
            OldPriceRoot.gameObject.SetActive(true);
            NewPriceRoot.gameObject.SetActive(true);
            NewPriceRoot.transform.localPosition = PosR;
            OldPriceRoot.transform.localPosition = PosL;
        }
        NewItemData _costItemData = DataManager.NewItemData.GetObject((int)m_ItemSaveInfo.m_ShopItemData.m_CostID);

        m_OriPriceIcon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/"+_costItemData.IconName);

    }

    protected override int GetItemDisCount(int _id)
    {
        NewYearSevenDayStore NewYearStore = DataManager.NewYearSevenDayStore.GetObject(_id);
        if (NewYearStore!=null)
        {
            // The table discount is a fraction converted to tenths, so 0.8 becomes 8; a missing
            // row counts as 10.
            return (Mathf.RoundToInt(NewYearStore.DisCount*10f));
        }

        return 10;
    }
}

/// <summary>
/// Saved state of one shop slot: config ID, page, hole, purchase count and rolled item.
/// </summary>
public class WeaponIntegralItemSaveInfo
{
    //封测的id,多个条目可能对应一个id
    public int ID;
    public RoyalDuelShopPageType m_ShopPageType;
    public int m_HoleIndex;
    //此商店条目已购买次数
    public int m_HasBoughtCount;

    public WeaponIntegralShopItemData m_ShopItemData;
}

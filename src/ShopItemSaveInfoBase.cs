/// <summary>
/// Save record for one slot: its page, hole index, bought count and item config.
/// </summary>
public class ShopItemSaveInfoBase
{
    public int ID;
    public ShopPageType m_ShopPageType;
    public int m_HoleIndex;
    public int m_HasBoughtCount;
    public ShopItemDataBase m_ShopItemData = null;
}

/// <summary>
/// Resources a price is paid in (Util.CanBuy); GEM is gold (item id 1).
/// </summary>
public enum RESOURCE_TYPE
{
    GEM = (int)ItemType.Gold,
}

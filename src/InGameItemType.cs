/// <summary>
/// Currency item ids in the shop (as ItemType numbers them); METAL is the integral shop coin.
/// </summary>
public enum InGameItemType
{
    GOLD = (int)ItemType.Gold,
    SILVER = (int)ItemType.Silver,
    METAL = (int)ItemType.IntegralMedal,
}

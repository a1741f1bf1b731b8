/// <summary>
/// Item ids of the currencies (as ItemType numbers them).
/// </summary>
public enum ITEM_ID
{
    GOLD_ID = (int)ItemType.Gold,
    SILVER_ID = (int)ItemType.Silver,
    TILI_ID = (int)ItemType.PhysicalValues,
}

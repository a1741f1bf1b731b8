/// <summary>
/// Item ids of the currencies (as ItemType numbers them); Coin is the silver coin.
/// </summary>
public enum ItemId
{
    Gold = (int)ItemType.Gold,
    Silver = (int)ItemType.Silver,
    Coin = (int)ItemType.Silver,
    VipExp = (int)ItemType.VipExp,
}

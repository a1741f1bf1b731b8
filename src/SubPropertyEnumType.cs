/// <summary>
/// Bag item ids of lottery currencies (as ItemType numbers them).
/// </summary>
public enum SubPropertyEnumType
{
    /// <summary> 韬略, the card lottery ticket (ItemType.HeroCard). </summary>
    Card = (int)ItemType.HeroCard,
}

/// <summary>
/// Relevance kinds numbered implicitly: None 0, Weapon 1, Skin 2.
/// </summary>
public enum RelevanceType
{
    None,
    Weapon,
    Skin,
}

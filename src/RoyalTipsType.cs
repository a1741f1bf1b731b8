/// <summary>
/// Tip kinds numbered implicitly: End 0, Fast 1, BuffAdd 2.
/// </summary>
public enum RoyalTipsType
{
    End,
    Fast,
    BuffAdd,
}

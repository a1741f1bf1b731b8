/// <summary>
/// Declares no members; everything in this reply comes from RecWebBase.
/// </summary>
public class RecRoyalDuelUseStar : RecWebBase
{
}

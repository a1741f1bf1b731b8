/// <summary>
/// Adds no fields; success and item counts come from the base fields.
/// </summary>
public class RecResetSoldGiftBags : RecWebBase
{
}

/// <summary>
/// Adds no fields; the refreshed values arrive through the base item-count dictionaries.
/// </summary>
public class RecUpdateFundSaveInfo : RecWebBase
{
}

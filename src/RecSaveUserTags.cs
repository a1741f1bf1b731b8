/// <summary>
/// Adds no fields; only the base result, error text and item counts come back.
/// </summary>
public class RecSaveUserTags : RecWebBase
{
}

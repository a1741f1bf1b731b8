/// <summary>
/// Adds no fields; the reply is read through the base result fields alone.
/// </summary>
public class RecMarKAsOldPlayer : RecWebBase
{
}

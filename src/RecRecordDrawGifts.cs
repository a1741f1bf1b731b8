/// <summary>
/// Adds no fields; the caller reads only the base result, error text and item counts.
/// </summary>
public class RecRecordDrawGifts : RecWebBase
{
}

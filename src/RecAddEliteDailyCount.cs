/// <summary>
/// Web reply type with no fields of its own beyond RecWebBase.
/// </summary>
public class RecAddEliteDailyCount : RecWebBase
{
}

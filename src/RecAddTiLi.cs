/// <summary>
/// Web reply type carrying only the inherited RecWebBase fields.
/// </summary>
public class RecAddTiLi : RecWebBase
{
}

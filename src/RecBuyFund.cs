/// <summary>
/// Web reply type that adds nothing to RecWebBase's fields.
/// </summary>
public class RecBuyFund : RecWebBase
{
}

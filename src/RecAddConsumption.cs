/// <summary>
/// Web reply that adds no fields beyond those of RecWebBase.
/// </summary>
public class RecAddConsumption : RecWebBase
{
}

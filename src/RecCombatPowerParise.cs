/// <summary>
/// Adds no fields; the reply carries only the base result code, error text and item counts.
/// </summary>
public class RecCombatPowerParise : RecWebBase
{
}

/// <summary>
/// Multiplier members valued 1 to 3 after None at 0.
/// </summary>
public enum CaveRushMultipleType
{
    None = 0,
    One = 1,
    Two = 2,
    Three = 3
}

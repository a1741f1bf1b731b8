/// <summary>
/// Four directions valued 1 through 4 after None at 0.
/// </summary>
public enum DirectionType
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4 
}

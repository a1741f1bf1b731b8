/// <summary>
/// Five directions valued 1 through 5 after None at 0.
/// </summary>
public enum DieDirectionType
{
    None = 0,
    LeftUp = 1,
    RightUp = 2,
    Left = 3,
    Right = 4,
    Up = 5
}

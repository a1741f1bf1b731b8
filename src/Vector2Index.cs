/// <summary>
/// Positions in an [x, y] array and its length.
/// </summary>
public enum Vector2Index
{
    IndexX = 0,
    IndexY = 1,
    Vector2Length = 2,
}

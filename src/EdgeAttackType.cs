/// <summary>
/// Three edge kinds valued 0 through 2, with None at -1.
/// </summary>
public enum EdgeAttackType
{
    None = -1,
    Floor = 0,
    Screen = 1,
    AirWall = 2
}

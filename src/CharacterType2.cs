/// <summary>
/// Seven object kinds valued 0 through 6, with None at -1.
/// </summary>
public enum CharacterType2
{
    None = -1,
    Character = 0,
    Obstacke = 1,
    Trap = 2,
    AirWall = 3,
    Floor = 4,
    SummonItem = 5,
    DropItem = 6
}

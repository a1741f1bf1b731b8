/// <summary>
/// Three teams at 0 to 2; WoChuang and Blue alias 0, and Red aliases 1.
/// </summary>
public enum FightTeam
{
    TeamA = 0,
    TeamB = 1,
    TeamC = 2,
    WoChuang = 0,
    Blue = 0,
    Red = 1,
}

/// <summary>
/// TeamA is 0 and is the default team.
/// </summary>
public enum FightTeam
{
    TeamA = 0,
    TeamB = 1,
    TeamC = 2
}

/// <summary>
/// Two groups of modes: one at 1 and 2, the other at 100 and 101.
/// </summary>
public enum DailyActivityMode
{
    Pass_Adventure = 1,
    Pass_HeroIsland = 2,
    Win_Pvp_Count = 100,
    Win_3v3_Count = 101,
}

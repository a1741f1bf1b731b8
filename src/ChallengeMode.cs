/// <summary>
/// Two modes, PVE at 0 and PVP at 1, with None at -1.
/// </summary>
public enum ChallengeMode
{
    None = -1,
    PVE = 0,
    PVP = 1
}

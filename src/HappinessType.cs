/// <summary>
/// Four levels valued 1 to 4, with no zero member.
/// </summary>
public enum HappinessType
{
    Calm = 1,
    Pleasure = 2,
    Excited = 3,
    EnjoyFull = 4
}

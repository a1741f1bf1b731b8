/// <summary>
/// Three trigger kinds: None at -1, Start at 0 and AnimEvent at 1.
/// </summary>
public enum CDTriggerType
{
    None = -1,
    Start = 0,
    AnimEvent = 1,
}

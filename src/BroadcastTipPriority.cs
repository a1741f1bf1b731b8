/// <summary>
/// Three priorities valued 0, 1 and 2, with System lowest in value.
/// </summary>
public enum BroadcastTipPriority
{
    System = 0,
    Game = 1,
    TestOther = 2,
}

/// <summary>
/// Three town states valued 0, 1 and 2.
/// </summary>
public enum CreatingTownType
{
    Creating = 0,
    Lock = 1,
    Unlock = 2,
}

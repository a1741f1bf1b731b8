/// <summary>
/// The catching state (CatchingStateType) a character's animation checks.
/// </summary>
public static class CatchingType
{
    public const CatchingStateType None = CatchingStateType.None;
}

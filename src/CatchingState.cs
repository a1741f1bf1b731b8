/// <summary>
/// The catching state (CatchingStateType) a fight and a networked character check.
/// </summary>
public static class CatchingState
{
    public const CatchingStateType None = CatchingStateType.None;
    public const CatchingStateType Null = CatchingStateType.None;
}

/// <summary>
/// CatchingStateType values under the names FightModeBase and CharacterNetWorkController use.
/// </summary>
public static class CatchingState
{
    public const CatchingStateType None = CatchingStateType.None;
    public const CatchingStateType Null = CatchingStateType.None;
}

/// <summary>
/// CatchingStateType values under the name AnimaController uses.
/// </summary>
public static class CatchingType
{
    public const CatchingStateType None = CatchingStateType.None;
}

/// <summary>
/// Three reward states valued 0 to 2, with None at -1.
/// </summary>
public enum GetRewardState
{
    None = -1,
    CanGet = 0,
    NoComp = 1,
    HasGot = 2,
}

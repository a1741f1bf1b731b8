/// <summary>
/// Resource stage ids: Silver 1001 and EXP 1002.
/// </summary>
public enum ResourceLevelType
{
    Silver = 1001,
    EXP = 1002,
}

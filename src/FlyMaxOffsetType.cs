/// <summary>
/// Two offset modes valued 0 and 1.
/// </summary>
public enum FlyMaxOffsetType
{
    AffectSpped = 0,
    LimitOffset = 1,
}

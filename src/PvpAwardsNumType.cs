/// <summary>
/// PVP award count kinds numbered implicitly: None 0, Join 1, WIn 2.
/// </summary>
public enum PvpAwardsNumType
{
    None,
    Join,
    WIn
}

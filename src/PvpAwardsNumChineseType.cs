/// <summary>
/// Chinese PVP award labels in the same order as PvpAwardsNumType: None 0, 参与 1, 胜利 2.
/// </summary>
public enum PvpAwardsNumChineseType
{
    None,
    参与,
    胜利
}

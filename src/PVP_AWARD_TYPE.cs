/// <summary>
/// Award periods 0 to 2; the enum below reuses the same three numbers.
/// </summary>
public enum PVP_AWARD_TYPE
{
    None = 0,
    Daily = 1,
    Week =2,
}

public enum PVP_AWARD_CHINESE_TYPE
{
    None = 0,
    每日 = 1,
    每周 = 2,
}

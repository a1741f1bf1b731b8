/// <summary>
/// Values 1 to 5, then five members with larger values between 101 and 140, not declared in value
/// order.
/// </summary>
public enum DailyActivityUseCharacters
{
    ANY_CHARACTER = 1,
    S_CHARACTER = 2,
    A_CHARACTER = 3,
    B_CHARACTER = 4,
    C_CHARACTER = 5,
    DiaoMei = 139,
    HuangRong = 101,
    GuoXiang = 137,
    ShenDiaoDaXia = 138,
    LongEr = 140
}

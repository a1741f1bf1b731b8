/// <summary>
/// Four moods valued 1 to 4, the same values as HappinessType.
/// </summary>
public enum HappinessChineseType
{
    平静 = 1,
    愉悦 = 2,
    兴奋 = 3,
    尽兴 = 4
}

/// <summary>
/// Eighteen members valued 1 through 18, in declaration order, after None at 0.
/// </summary>
public enum CharpterChineseIndexType
{
    None = 0,
    一 = 1,
    二 = 2,
    三 = 3,
    四 = 4,
    五 = 5,
    六 = 6,
    七 = 7,
    八 = 8,
    九 = 9,
    十 = 10,
    十一 = 11,
    十二 = 12,
    十三 = 13,
    十四 = 14,
    十五 = 15,
    十六 = 16,
    十七 = 17,
    十八 = 18
}

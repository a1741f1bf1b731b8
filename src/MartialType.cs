public enum MartialType
{
    /// <summary>
    /// This enum starts at 1, so JueXing is 2 and no member has the value 0.
    /// </summary>
    JingLian = 1,//净炼
    JueXing,//觉醒
}

/// <summary>
/// Quality tiers count up implicitly from NONE 0 to BLACK 7, then QUALITY_TOTAL is 10 and ORANGE
/// 11, leaving 8 and 9 unnamed.
/// </summary>
public enum QUALITY_EMUM
{
    QUALITY_NONE,

    QUALITY_WHITE,

    QUALITY_GREEN,

    QUALITY_BLUE,

    QUALITY_PUREPLE,

    QUALITY_ORANGE,

    QUALITY_RED,

    QUALITY_BLACK,

    QUALITY_TOTAL = 10,
    ORANGE = 11,
};

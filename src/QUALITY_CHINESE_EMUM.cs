/// <summary>
/// Chinese colour labels tied to QUALITY_EMUM by value, so a cast in either direction keeps the
/// quality; unlike the second label set, it covers QUALITY_BLACK (7), and 王者 maps to QUALITY_TOTAL
/// (10).
/// </summary>
public enum QUALITY_CHINESE_EMUM
{
    QUALITY_NONE,

    白色 = (int)QUALITY_EMUM.QUALITY_WHITE,

    绿色 = (int)QUALITY_EMUM.QUALITY_GREEN,

    蓝色 = (int)QUALITY_EMUM.QUALITY_BLUE,

    紫色 = (int)QUALITY_EMUM.QUALITY_PUREPLE,

    橙色 = (int)QUALITY_EMUM.QUALITY_ORANGE,

    红色 = (int)QUALITY_EMUM.QUALITY_RED,

    黑色 = (int)QUALITY_EMUM.QUALITY_BLACK,

    王者 = (int)QUALITY_EMUM.QUALITY_TOTAL,
};

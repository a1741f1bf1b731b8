/// <summary>
/// Chinese rarity labels whose values are cast from QUALITY_EMUM, so a cast either way keeps the
/// quality; 不朽 maps to QUALITY_TOTAL (10), and QUALITY_BLACK (7) has no label here.
/// </summary>
public enum QUALITY_CHINESE2_EMUM
{
    QUALITY_NONE,

    普通 = (int)QUALITY_EMUM.QUALITY_WHITE,

    罕见 = (int)QUALITY_EMUM.QUALITY_GREEN,

    稀有 = (int)QUALITY_EMUM.QUALITY_BLUE,

    绝世 = (int)QUALITY_EMUM.QUALITY_PUREPLE,

    至宝 = (int)QUALITY_EMUM.QUALITY_ORANGE,

    传说 = (int)QUALITY_EMUM.QUALITY_RED,

    不朽 = (int)QUALITY_EMUM.QUALITY_TOTAL,
};

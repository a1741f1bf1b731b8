/// <summary>
/// Platform codes with explicit values: None is -1, and the rest run 0 to 9.
/// </summary>
public enum PlatformType
{
    None=-1,
    android = 0,
    ios = 1,
    tencent = 2,
    mongotv = 3,  //蘑菇平台
    dbg = 4,
    longtail = 5,   //语音平台
    iosbreak = 6,

    google = 7,

    ssjh_android = 8,

    common = 9,
}

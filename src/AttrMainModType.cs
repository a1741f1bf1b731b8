/// <summary>
/// Main modules valued -1 through 11, plus Max, which is implicitly 12, one past Title.
/// </summary>
public enum AttrMainModType
{
    None = -1,
    User = 0,
    XiaKe = 1,
    Weapon = 2,
    Skin = 3,
    Equip = 4,
    WuGong = 5,
    HunShi = 6,
    Liking = 7,
    Accessory = 8,
    Martial = 9,	//江湖武学
    RoyalDuel = 10, //尊者擂台
    Title = 11,     // 称谓
    Max
}

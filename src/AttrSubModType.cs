/// <summary>
/// Sub-module members run without gaps from None at 0 to Title at 25; Max is 26, which equals the
/// number of values from 0 through 25.
/// </summary>
public enum AttrSubModType
{
    None = 0,
    Combine = 1,
    UserLv = 2,
    XiaKeStar = 3,
    XiaKeStep = 4,
    XiaKeCollapse = 5,
    XiaYuan = 6,
    XiaKeWeapon = 7,
    XiaKeSkin = 8,
    WeaponBase = 9,
    SkinBase = 10,
    EquipStrengthen = 11,
    EquipStep = 12,
    WuGongUpgrade = 13,
    WuGongStep = 14,
    HunShi = 15,
    LikingLv = 16,
    AccBase = 17,
    AccRefine = 18,
    AccQuench = 19,
    AccAwaken = 20,
    AccSuit = 21,
    MartialAccRefine = 22,
    MartialAccAwaken = 23,
    RoyalDuelBuff = 24,     // 尊者比武buff
    Title = 25,             // 称谓
    Max = 26
}

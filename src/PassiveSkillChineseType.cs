/// <summary>
/// Explicit codes 0 to 3 and 10 to 17; values 4 to 9 have no member.
/// </summary>
public enum PassiveSkillChineseType
{ 
    None = 0,
    回血 = 1,
    加攻击 = 2,
    增加血量上限 = 3,
    格挡 = 10,
    吸血 = 11,
    暴击 = 12,
    背刺 = 13,
    闪避 = 14,//闪避
    眩晕 = 15,
    中毒 = 16,
    减速 = 17,
}

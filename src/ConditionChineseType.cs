/// <summary>
/// Twelve conditions valued 0 through 11, with the same values and order as ConditionType.
/// </summary>
public enum ConditionChineseType
{
    条件_无 = 0,
    条件_血量判定 = 1,
    条件_距离 = 2,
    条件_技能是否冷却结束 = 3,
    条件_是否出屏幕了 = 4,
    条件_技能是否在施法范围内 = 5,
    条件_技能是否命中 = 6,
    条件_是否有敌人 = 7,
    条件_当前波次是否结束 = 8,
    条件_当前场景是否有木门 = 9,
    条件_数值比较 = 10,
    条件_是否面对 = 11
}

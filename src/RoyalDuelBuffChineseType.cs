/// <summary>
/// Chinese buff labels with implicit values from None 0 to 减伤 6.
/// </summary>
public enum RoyalDuelBuffChineseType
{
    None,
    攻击,
    防御,
    生命,
    暴击,
    伤害,
    减伤,
}

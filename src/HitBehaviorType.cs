// 枚举
public enum HitBehaviorChineseType
{
    None = 0,
    击飞 = 1,
    击退 = 2,
    抓取 = 3,
    纯粹伤害 = 4,
}
/// <summary>
/// Each member has the same value, 0 to 4, as its HitBehaviorChineseType counterpart above.
/// </summary>
public enum HitBehaviorType
{
    None = 0,
    HitFlyBehavior = 1,
    HitBackBehavior = 2,
    HitCatchBehavior = 3,
    HitPureDamage = 4,  // 无击飞击退， 只进行伤害计算
}

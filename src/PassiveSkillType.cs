public enum PassiveSkillType
{
    /// <summary>
    /// Values 9 and 24 to 27 are not used by any member.
    /// </summary>
    None = 0,
    Recovery=1,
    AddAttack = 2,
    AddDefence = 3,
    AddHealth = 4,
    HealthReduceToBuff = 5, //B215 
    HealthReduceToPS = 6, //凄 清 怒 焚 心
    UseSkillToBuff = 7, //B216 
    UseSkillToPS = 8, //清 醒
    Block = 10,          //199 格挡
    Vampire = 11,

    Crit = 12,//199 暴击
    Backstab = 13, //199 背刺
    Dodge = 14,//闪避
    Vertigo = 15,//眩晕
    Poison = 16,//中毲
    ReduceOppoSpeed = 17,//减速

    OppoAddHurtByHealth = 18,//敌方扣血B215, B216
    AddLANSALIX = 19,
    /// <summary>
    /// GanDian has no explicit value, so it is 20 and Moutain is 21. Inserting a member before them
    /// would shift both.
    /// </summary>
    GanDian,//B212 不及时拿电
    Moutain,

    /// <summary>
    /// AddDamage follows this member implicitly and is 23.
    /// </summary>
    AddFlyGravity = 22,

    /// <summary>
    /// 带有增加伤害的被动技能
    /// </summary>
    AddDamage,

    /// <summary>
    /// 防御减伤 20%
    /// </summary>
    AttackAddBuff = 28,

    /// <summary>
    /// 混合类型 252；
    /// </summary>
    Mix = 200,
    Null = 0,
    NULL = 0,
}

public enum PassiveSkillTriggerType
{
    /// <summary>
    /// None is 0, so BeAttack is 1 and Attack is 2.
    /// </summary>
    None = 0,
    /// <summary>
    /// 受到攻击后
    /// </summary>
    BeAttack,
    /// <summary>
    /// 攻击中
    /// </summary>
    Attack,
}

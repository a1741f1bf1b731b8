/// <summary>
/// SkillCompData.BuffEffectType1 values that put the buff on the caster when the attack starts.
/// </summary>
public enum BuffOffensiveType
{
    SKILL_ADD_DUE_TYPE = 1,
    SKILL_EFFECT_TYPE = 2,
}

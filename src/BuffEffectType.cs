/// <summary>
/// SkillCompData.BuffEffectType1: 0 means the component puts no buff on the target it hits.
/// </summary>
public enum BuffEffectType
{
    None = 0,
}

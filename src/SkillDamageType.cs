/// <summary>
/// Skill damage kinds: None -1, Normal 0, JueXue 1.
/// </summary>
public enum SkillDamageType
{
    None = -1,
	Normal = 0,
    JueXue = 1,
}

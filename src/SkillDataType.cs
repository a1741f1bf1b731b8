/// <summary>
/// Skill groups numbered explicitly from None 0 to HiddenSkill 8.
/// </summary>
public enum SkillDataType
{
	None = 0,
	NormalSkillGroup1 = 1,
	NormalSkillGroup2 = 2,
	BigSkillGroup1 = 3,
	BigSkillGroup2 = 4,
	FixedSkill = 5,
    WuGongSkill = 6,
    LinkSkill = 7,
    HiddenSkill = 8,
}

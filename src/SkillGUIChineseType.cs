/// <summary>
/// Chinese labels valued from SkillGUIType, so a cast keeps SkillGUI 0 and SkillCompGUI 1.
/// </summary>
public enum SkillGUIChineseType
{
    技能 = SkillGUIType.SkillGUI,
    技能组件 = SkillGUIType.SkillCompGUI,
}

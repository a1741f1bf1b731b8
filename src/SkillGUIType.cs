/// <summary>
/// Skill GUI kinds: SkillGUI 0 and SkillCompGUI, implicitly 1.
/// </summary>
public enum SkillGUIType
{
    SkillGUI = 0,

    SkillCompGUI,
}

/// <summary>
/// Two guide kinds valued 1 and 2 after None at 0.
/// </summary>
public enum GuideType
{
    None = 0, 
    MainGuide = 1,
    HudGuide = 2, //hud打开角色才可以导引
}

/// <summary>
/// Close modes valued 1 through 4 after None at 0.
/// </summary>
public enum HudCloseType
{
    None = 0,
    Destroy = 1,
    Hide = 2,
    HideByLayer = 3,	//是根据layer来控制hud显隐
    HideByDistance = 4
}

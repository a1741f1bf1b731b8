/// <summary>
/// 段位说明界面
/// </summary>
public class HudDuanWeiPanel : HudBase
{
}

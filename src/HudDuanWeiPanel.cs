/// <summary>
/// 段位说明界面
/// </summary>
public class HudDuanWeiPanel : HudBase
{
    void Awake()
    {
        // 预设里的界面类型
        HudType = HudType.HudDuanWeiPanel;
    }
}

/// <summary>
/// 车轮战的战斗界面
/// </summary>
public class HudKOF : HudBase
{
    void Awake()
    {
        // 预设里的界面类型
        HudType = HudType.HudKOF;
    }
}

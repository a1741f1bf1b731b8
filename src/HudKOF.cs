/// <summary>
/// 车轮战的战斗界面
/// </summary>
public class HudKOF : HudBase
{
}

/// <summary>
/// 镜头重置 没有参数。
/// </summary>
public class AIBehaviorParamCameraReset : StateParamBase
{
}

/// <summary>
/// 击飞状态 没有参数。
/// </summary>
public class AIBehaviorParamHit : StateParamBase
{
}

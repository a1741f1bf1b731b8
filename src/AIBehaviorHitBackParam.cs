/// <summary>
/// 击退状态 没有参数。
/// </summary>
public class AIBehaviorHitBackParam : StateParamBase
{
}

/// <summary>
/// 站立测试 没有参数。
/// </summary>
public class AIBehaviorStandTestParam : StateParamBase
{
}

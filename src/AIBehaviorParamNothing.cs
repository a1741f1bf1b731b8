/// <summary>
/// 行为_空 没有参数。
/// </summary>
public class AIBehaviorParamNothing : StateParamBase
{
}

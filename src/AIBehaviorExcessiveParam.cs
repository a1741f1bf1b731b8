/// <summary>
/// 空操作 没有参数。
/// </summary>
public class AIBehaviorExcessiveParam : StateParamBase
{
}

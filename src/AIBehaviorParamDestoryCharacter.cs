/// <summary>
/// 销毁角色 没有参数。
/// </summary>
public class AIBehaviorParamDestoryCharacter : StateParamBase
{
}

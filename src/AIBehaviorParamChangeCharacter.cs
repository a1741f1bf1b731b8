/// <summary>
/// 切换角色 没有参数。
/// </summary>
public class AIBehaviorParamChangeCharacter : StateParamBase
{
}

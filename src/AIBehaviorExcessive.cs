/// <summary>
/// 空操作：不做任何事的过渡节点，每帧判断转移条件。
/// </summary>
public class AIBehaviorExcessive : StateBase
{
}

/// <summary>
/// 行为_空：什么也不做，每帧判断转移条件（AI 的起始状态）。
/// </summary>
public class AIBehaviorNothing : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        // Stops any movement left over from the previous state on entry, then relies on the base
        // Update's transition checks.
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        return true;
    }
}

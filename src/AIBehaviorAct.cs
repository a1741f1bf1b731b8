/// <summary>
/// 触发时做一件事（Act）的行为；由事件触发时做完当即结束。
/// </summary>
public abstract class AIBehaviorAct : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        // The base Trigger always runs before Act. When an event fires the action, it ends in this
        // same call. Otherwise a subclass decides when it ends, as AIBehaviorInstant does in
        // Update.
        base.Trigger(endCallback, isEventTrigger);
        Act();
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    protected abstract void Act();
}

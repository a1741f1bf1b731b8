/// <summary>
/// 事件定时器：和当前状态并行计时，每到间隔就按自己的条件以“事件”方式触发目标状态
/// （不改变当前状态），循环时重新计时。
/// </summary>
public class AIBehaviorTimerEvent : StateBase
{
    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorTimerEventParam param = _stateParam as AIBehaviorTimerEventParam;
        if (_timing < param.Interval)
        {
            return;
        }
        // With no current state on the manager the interval restarts instead of firing, so events
        // only fire while the machine is running.
        if (_manager == null || _manager.CurState == null)
        {
            _timing = 0;
            return;
        }
        // Ending with isEventTrigger true lets the conditions move to the target state as an
        // event. Only with Loop set does this state trigger itself again.
        End(false, true);
        if (param.Loop)
        {
            Trigger();
        }
    }
}

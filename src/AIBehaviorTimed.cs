/// <summary>
/// 持续一段时间的行为：Trigger 时开始（Act），到时长（Duration）结束。
/// </summary>
public abstract class AIBehaviorTimed : AIBehaviorAct
{
    /// <summary>
    /// Update ends the state on the first frame where _timing, after base.Update, reaches this. A
    /// value of 0 or less ends it on the first update.
    /// </summary>
    protected abstract float Duration { get; }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (_timing >= Duration)
        {
            End();
        }
    }
}

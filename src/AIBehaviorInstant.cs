/// <summary>
/// 一次性的行为：Trigger 时做完（Act），下一帧结束。
/// </summary>
public abstract class AIBehaviorInstant : AIBehaviorAct
{
    public override void Update()
    {
        // Ends on the first Update after Trigger has run Act.
        if (Using)
        {
            End();
        }
    }
}

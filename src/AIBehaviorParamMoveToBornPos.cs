/// <summary>
/// 移动到出生位置参数："最长时间"。
/// </summary>
public class AIBehaviorParamMoveToBornPos : StateParamBase
{
    /// <summary>
    /// Seconds AIBehaviorMoveToBornPos allows before it ends without the facing restore that
    /// arrival brings.
    /// </summary>
    public float Time = 5;

    public override void Parse(string str)
    {
        Time = AIBehaviorUtil.GetFloat(AIBehaviorUtil.SplitParam(str), 0, 5);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Time);
    }
}

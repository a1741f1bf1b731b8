/// <summary>
/// 远离对手参数："拉开的距离;最长时间"。
/// </summary>
public class AIBehaviorParamLeaveOpponent : StateParamBase
{
    /// <summary>
    /// Straight-line gap to the target at which backing off stops.
    /// </summary>
    public float Distance = 3;
    /// <summary>
    /// Seconds before it stops anyway, gap reached or not.
    /// </summary>
    public float Time = 2;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Distance = AIBehaviorUtil.GetFloat(arr, 0, 3);
        Time = AIBehaviorUtil.GetFloat(arr, 1, 2);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Distance, Time);
    }
}

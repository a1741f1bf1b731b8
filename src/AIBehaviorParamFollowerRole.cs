/// <summary>
/// 跟随主角参数："保持的距离;跟随时间"。
/// </summary>
public class AIBehaviorParamFollowerRole : StateParamBase
{
    /// <summary>
    /// Straight-line gap kept to the Role: beyond it the follower walks, within it the follower
    /// stands.
    /// </summary>
    public float Distance = 2;
    /// <summary>
    /// Seconds before following ends, whether in range or not.
    /// </summary>
    public float Time = 3;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Distance = AIBehaviorUtil.GetFloat(arr, 0, 2);
        Time = AIBehaviorUtil.GetFloat(arr, 1, 3);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Distance, Time);
    }
}

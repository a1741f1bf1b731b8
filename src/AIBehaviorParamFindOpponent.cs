/// <summary>
/// 寻找对手参数："停下的距离;最长时间;是否找主角"。
/// </summary>
public class AIBehaviorParamFindOpponent : StateParamBase
{
    /// <summary>
    /// Horizontal gap at which the search stops. Vertically the target must also be within
    /// AIBehaviorFindOpponent's LANE_Y of 0.3.
    /// </summary>
    public float Distance = 1.5f;
    public float Time = 5;
    /// <summary>
    /// When true, the Role is chased instead of the controller's target.
    /// </summary>
    public bool FindRole = false;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Distance = AIBehaviorUtil.GetFloat(arr, 0, 1.5f);
        Time = AIBehaviorUtil.GetFloat(arr, 1, 5);
        FindRole = AIBehaviorUtil.GetBool(arr, 2, false);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Distance, Time, FindRole);
    }
}

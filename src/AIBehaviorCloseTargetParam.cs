/// <summary>
/// 靠近目标参数："X 距离;Y 距离;最长时间"。
/// </summary>
public class AIBehaviorCloseTargetParam : StateParamBase
{
    public float DistanceX = 1;
    public float DistanceY = 0.3f;
    public float Time = 5;

    /// <summary>
    /// Each GetFloat default repeats the field initializer (1, 0.3, 5), and ToString joins the
    /// values in the order Parse reads them.
    /// </summary>
    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        DistanceX = AIBehaviorUtil.GetFloat(arr, 0, 1);
        DistanceY = AIBehaviorUtil.GetFloat(arr, 1, 0.3f);
        Time = AIBehaviorUtil.GetFloat(arr, 2, 5);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(DistanceX, DistanceY, Time);
    }
}

/// <summary>
/// 朝中心移动参数："最长时间"。
/// </summary>
public class AIBehaviorParamRunToCenter : StateParamBase
{
    public float Time = 5;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        // A missing or unparsable first field falls back to 5 seconds, so an empty string gives 5.
        Time = AIBehaviorUtil.GetFloat(arr, 0, 5);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Time);
    }
}

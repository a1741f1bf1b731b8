/// <summary>
/// 徘徊参数："移动时间"（秒）。
/// </summary>
public class AIBehaviorParamPatrol : StateParamBase
{
    /// <summary>
    /// Seconds of one wandering move. It is the only field, read from the first ';' part with 1.5
    /// as the default.
    /// </summary>
    public float Time = 1.5f;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Time = AIBehaviorUtil.GetFloat(arr, 0, 1.5f);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Time);
    }
}

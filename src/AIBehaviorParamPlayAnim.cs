/// <summary>
/// 播放动作参数："动作名;时长"。
/// </summary>
public class AIBehaviorParamPlayAnim : StateParamBase
{
    /// <summary>
    /// Name of the animation to play; empty by default.
    /// </summary>
    public string AnimName = string.Empty;
    /// <summary>
    /// Seconds the action lasts, 1 unless given. ToString writes the name then the duration, the
    /// order Parse reads them.
    /// </summary>
    public float Duration = 1;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        AnimName = AIBehaviorUtil.GetString(arr, 0, string.Empty);
        Duration = AIBehaviorUtil.GetFloat(arr, 1, 1);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(AnimName, Duration);
    }
}

/// <summary>
/// 事件定时器参数："间隔(秒);是否循环"。
/// </summary>
public class AIBehaviorTimerEventParam : StateParamBase
{
    public float Interval = 5;
    public bool Loop = true;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        // Interval defaults to 5 seconds and Loop to true, so an empty string gives a repeating
        // five-second timer.
        Interval = AIBehaviorUtil.GetFloat(arr, 0, 5);
        Loop = AIBehaviorUtil.GetBool(arr, 1, true);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Interval, Loop);
    }
}

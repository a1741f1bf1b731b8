/// <summary>
/// 等待参数："最短时间;最长时间"（秒），在两者之间随机。
/// </summary>
public class AIBehaviorParamWait : StateParamBase
{
    public float MinTime = 1;
    public float MaxTime = 1;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        MinTime = AIBehaviorUtil.GetFloat(arr, 0, 1);
        // A missing second field copies MinTime, so "3" means a fixed 3-second wait.
        // AIBehaviorWait also raises a MaxTime below MinTime up to MinTime.
        MaxTime = AIBehaviorUtil.GetFloat(arr, 1, MinTime);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(MinTime, MaxTime);
    }
}

/// <summary>
/// 使用武学参数："第几个武学;最长时间"。
/// </summary>
public class AIBehaviorParamUseWuXue : StateParamBase
{
    /// <summary>
    /// Zero-based index into the character's WuGongSkill list. Out of range, AIBehaviorUseWuXue
    /// casts nothing and ends only on MaxTime.
    /// </summary>
    public int Index = 0;
    public float MaxTime = 5;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Index = AIBehaviorUtil.GetInt(arr, 0, 0);
        MaxTime = AIBehaviorUtil.GetFloat(arr, 1, 5);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Index, MaxTime);
    }
}

/// <summary>
/// 血量判定参数："权重;等级;比较方式;血量百分比(0~100);是否判断目标"。
/// </summary>
public class ConditionHealthParam : ConditionParamBase
{
    public AICompareType CompareType = AICompareType.Less;
    public float Percent = 50;
    public bool CheckTarget = false;

    /// <summary>
    /// Fields are read in order: comparison, percent and target flag, with defaults Less, 50 and
    /// false.
    /// </summary>
    protected override void ParseFields(string[] arr, int start)
    {
        CompareType = (AICompareType)AIBehaviorUtil.GetInt(arr, start, (int)AICompareType.Less);
        Percent = AIBehaviorUtil.GetFloat(arr, start + 1, 50);
        CheckTarget = AIBehaviorUtil.GetBool(arr, start + 2, false);
    }

    /// <summary>
    /// Written back in the same order, so the string round-trips.
    /// </summary>
    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join((int)CompareType, Percent, CheckTarget);
    }
}

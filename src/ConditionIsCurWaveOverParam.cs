/// <summary>
/// 当前波次是否结束参数："权重;等级;期望结果(True 已结束)"。
/// </summary>
public class ConditionIsCurWaveOverParam : ConditionParamBase
{
    public bool IsOver = true;

    protected override void ParseFields(string[] arr, int start)
    {
        // Defaults to true, so an absent field expects the wave to be finished.
        IsOver = AIBehaviorUtil.GetBool(arr, start, true);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(IsOver);
    }
}

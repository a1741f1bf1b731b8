/// <summary>
/// 是否面对参数："权重;等级;期望结果(True 面对目标)"。
/// </summary>
public class ConditionIsFaceToParam : ConditionParamBase
{
    public bool IsFaceTo = true;

    protected override void ParseFields(string[] arr, int start)
    {
        // Defaults to true, so an absent field expects the character to face its target.
        IsFaceTo = AIBehaviorUtil.GetBool(arr, start, true);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(IsFaceTo);
    }
}

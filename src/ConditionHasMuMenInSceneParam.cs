/// <summary>
/// 当前场景是否有木门参数："权重;等级;期望结果(True 有)"。
/// </summary>
public class ConditionHasMuMenInSceneParam : ConditionParamBase
{
    public bool Has = true;

    protected override void ParseFields(string[] arr, int start)
    {
        // Defaults to true, so an absent field expects a live obstacle to exist.
        Has = AIBehaviorUtil.GetBool(arr, start, true);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(Has);
    }
}

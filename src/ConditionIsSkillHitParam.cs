/// <summary>
/// 技能是否命中参数："权重;等级;期望结果(True 命中)"。
/// </summary>
public class ConditionIsSkillHitParam : ConditionParamBase
{
    public bool IsHit = true;

    protected override void ParseFields(string[] arr, int start)
    {
        // Defaults to true, so an absent field expects a hit.
        IsHit = AIBehaviorUtil.GetBool(arr, start, true);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(IsHit);
    }
}

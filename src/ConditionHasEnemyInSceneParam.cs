/// <summary>
/// 是否有敌人参数："权重;等级;期望结果(True 有敌人)"。
/// </summary>
public class ConditionHasEnemyInSceneParam : ConditionParamBase
{
    public bool Has = true;

    protected override void ParseFields(string[] arr, int start)
    {
        // Defaults to true, so an absent field expects an enemy to exist.
        Has = AIBehaviorUtil.GetBool(arr, start, true);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(Has);
    }
}

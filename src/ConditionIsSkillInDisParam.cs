/// <summary>
/// 技能是否在施法范围内参数："权重;等级;技能序号"（-1 为第一段普攻）。
/// </summary>
public class ConditionIsSkillInDisParam : ConditionParamBase
{
    /// <summary>
    /// Parse passes start as 2, so this is the third field; -1, the first basic-attack segment, is
    /// given as the default.
    /// </summary>
    public int SkillIndex = -1;

    protected override void ParseFields(string[] arr, int start)
    {
        SkillIndex = AIBehaviorUtil.GetInt(arr, start, -1);
    }

    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(SkillIndex);
    }
}

/// <summary>
/// 技能冷却参数："权重;等级;技能序号"（第几个技能，不含普攻）。
/// </summary>
public class ConditionCoolDownParam : ConditionParamBase
{
    public int SkillIndex = 0;

    protected override void ParseFields(string[] arr, int start)
    {
        // Reads one integer at start, with a default of 0 when the field is absent.
        SkillIndex = AIBehaviorUtil.GetInt(arr, start, 0);
    }

    /// <summary>
    /// Writes the same single field back, so parsing and saving round-trip.
    /// </summary>
    protected override string FieldsToString()
    {
        return AIBehaviorUtil.Join(SkillIndex);
    }
}

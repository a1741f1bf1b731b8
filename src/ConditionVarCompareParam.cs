/// <summary>
/// 数值比较参数："权重;等级;左值;比较方式;右值"，左右值为 AIGetValueFactory 的 "类型_数据" 串。
/// </summary>
public class ConditionVarCompareParam : ConditionParamBase
{
    public string LeftValue = string.Empty;
    public AICompareType CompareType = AICompareType.Equal;
    public string RightValue = string.Empty;

    protected override void ParseFields(string[] arr, int start)
    {
        LeftValue = AIBehaviorUtil.GetString(arr, start, string.Empty);
        // The comparison is stored as the int of AICompareType between the two value strings, so
        // the order is left, type, right; Equal is the default.
        CompareType = (AICompareType)AIBehaviorUtil.GetInt(arr, start + 1, (int)AICompareType.Equal);
        RightValue = AIBehaviorUtil.GetString(arr, start + 2, string.Empty);
    }

    protected override string FieldsToString()
    {
        // Writes the same three fields in the order ParseFields reads them.
        return AIBehaviorUtil.Join(LeftValue, (int)CompareType, RightValue);
    }
}

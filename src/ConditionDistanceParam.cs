/// <summary>
/// 距离参数："权重;等级;比较方式;距离;是否只算 X"。
/// </summary>
public class ConditionDistanceParam : ConditionParamBase
{
    public AICompareType CompareType = AICompareType.Less;
    public float Distance = 2;
    public bool OnlyX = false;

    /// <summary>
    /// Fields are read in order from start, and the defaults Less, 2 and false match the field
    /// initialisers.
    /// </summary>
    protected override void ParseFields(string[] arr, int start)
    {
        CompareType = (AICompareType)AIBehaviorUtil.GetInt(arr, start, (int)AICompareType.Less);
        Distance = AIBehaviorUtil.GetFloat(arr, start + 1, 2);
        OnlyX = AIBehaviorUtil.GetBool(arr, start + 2, false);
    }

    protected override string FieldsToString()
    {
        // Written in the same order as ParseFields reads them, so the string round-trips.
        return AIBehaviorUtil.Join((int)CompareType, Distance, OnlyX);
    }
}

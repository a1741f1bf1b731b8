/// <summary>
/// 条件_无 只有权重和等级。
/// </summary>
public class ConditionNoneParam : ConditionParamBase
{
}

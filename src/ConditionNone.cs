/// <summary>
/// 条件_无：总是通过。
/// </summary>
public class ConditionNone : ConditionBase
{
}

/// <summary>
/// Values start at 1; 0 is not a defined value type.
/// </summary>
public enum AttackValueType
{
    Multiple = 1,	// multiple = 倍数
    Percent = 2		// percent = 百分比
}

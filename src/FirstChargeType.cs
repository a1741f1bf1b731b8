/// <summary>
/// Both enums use the values 0 to 3 in the same order, one with Chinese names.
/// </summary>
public enum FirstChargeChinesType
{
    None = 0,
    侠士首充 = 1,
    绝世首充 = 2,
    至尊首充 = 3,
}
public enum FirstChargeType
{
	None = 0,
	XiaShi = 1,
	JueShi = 2,
	ZhiZun = 3,
}

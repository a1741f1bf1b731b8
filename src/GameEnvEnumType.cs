/// <summary>
/// Two enums: GIFT_TYPE uses 1 and 2, and GameNameType is implicitly valued 0 through 4.
/// </summary>
public enum GIFT_TYPE
{
	RANDOM = 1,
	CONVENTION = 2
}
public enum GameNameType
{
	ShenShiJiangHu,
	FeiTanDaXia,
	YangGuoYuXiaoLongNv,
	JiangHuMengYue,
	JP,
}

/**
 * 抽卡动画类型
 * */
public enum LOTTERYANIM_TYPE
{
	/// <summary>
	/// Explicit values 0 to 7 keep each animation id fixed regardless of member order.
	/// </summary>
	START = 0,
	CHOUKA_XIYOU = 1,
	CHOUKA_PUTONG = 2,
	KAIXIANGZI_PUTONG_DANCHOU = 3,
	KAIXIANGZI_PUTONG_SHILIAN = 4,
	KAIXIANGZI_XIYOU_DANCHOU = 5,
	KAIXIANGZI_XIYOU_SHILIAN = 6,
	SHILIANCHOU_FEICHU = 7
};

/*
 * HuoDong kinds; paired _Begin/_End members mark numeric ranges that group several ids.
 */
using System.Runtime.CompilerServices;

public enum HuoDongType
{
	None = 0,
	HuoDongShowPic,
	MeiRiTask,
	ZhaoCaiMao,
	RiChang,
	XinShou,
	SingleHuoDong1,
	SingleHuoDong2,
	SingleHuoDong3,
	ChongZhi,
	/// <summary>
	/// Counting on from None = 0, Exchange_Begin is 10, so ids 10 to 14 lie between the exchange
	/// markers. Fund_Begin then follows at 15 up to 17, and MultiLogin resumes at 18.
	/// </summary>
	Exchange_Begin,
	Exchange_End = 14,
	Fund_Begin,
	Fund_End = 17,
	MultiLogin,
	XinShouChongZhi,
	XiaoHao,
	SingleCharge,
	
	ChongZhi_Begin = 101,
	ChongZhi_End = 103,
	ContinueCharge_Begin = 111,
	ContinueCharge_End = 113,
	LotteryActivity = 120,	//多抽活动
	NewLotteryActivity,		//支持十抽的多抽活动
	BigLiBaoActivity		//全身礼包活动
}

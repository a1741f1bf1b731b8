using System.Runtime.CompilerServices;

/// <summary>
/// Normal is 0, Special is 1 and Weapon is 2.
/// </summary>
public enum LotteryType
{
	Normal = 0,	//普通卡
	Special,	//珍宝匣
	Weapon,		//兵器
}

/*
 * States for a HunShi slot. Use = 0 makes it an alias of CanXieXia, not a fourth value.
 */
using System.Runtime.CompilerServices;
public enum HunShiState
{
	CanXieXia,
	CanFangRu,
	CanXiangQian,
	Use = 0,		//使用中，可卸下（同CanXieXia）
}

/*
 * Display styles for a HuoDong. The explicit numbers 0 to 7 keep each value fixed if members are
 * reordered.
 */
using System.Runtime.CompilerServices;

public enum HuoDongStyle
{
	None = 0,
	Normal = 1,
	Festival = 2,
	End = 3,
	MultiLogin = 4,
	SingleCharge = 5,
	NewLottery = 6,
	INVALID = 7,
}

/*
 * Six HunShi kinds numbered 1 to 6 in declared order, with None = 0 as unset.
 */
using System.Runtime.CompilerServices;

public enum HunShiType
{
	None = 0,
	Hong,
	Lan,
	Lv,
	Qing,
	Zi,
	Huang
}

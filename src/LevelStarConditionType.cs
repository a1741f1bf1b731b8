/*
 * Star condition ids with no member valued 3; these are not LEVEL_STAR_TYPE bits.
 */
using System.Runtime.CompilerServices;

public enum LevelStarConditionType
{
	PassLevel = 0,
	TimeRemind30Second = 1,
	NotUseMedical = 2,
	BeatEnemy = 4,
	NoXiaKeDead = 5,
	SixtyPctBloodRemain = 6,
}

/*
 * Values 1 to 4 match LevelModeType member for member, so the two enums cast to each other.
 */
using System.Runtime.CompilerServices;

public enum LevelModeChineseType
{
	突袭 = 1,
	抵御 = 2,
	挑战 = 3,
	剧情限定 = 4,
}

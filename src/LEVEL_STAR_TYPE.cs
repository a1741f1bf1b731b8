/*
 * Level star conditions as Int16 bit flags in two enums. Both enums use the same bit values, so a
 * flag set casts directly between them.
 */
using System;
using System.Runtime.CompilerServices;

[Flags]
public enum LEVEL_STAR_TYPE : Int16
{
	None = 0,                       /* 没有星星 */
	/// <summary>
	/// These bit values differ from LevelStarConditionType (0, 1, 2, 4, 5, 6); for example,
	/// BeatEnemy is 8 here but 4 there, so converting needs a mapping, not a cast.
	/// </summary>
	PassLevel = 1 << 0,             /* 通过关卡获得的星星 */
	TimeRemind30Second = 1 << 1,     /* 通关剩余的时间是否大于30秒 */
	NotUseMedical = 1 << 2,          /* 通关过程中是否使用了药水 */
	BeatEnemy = 1 << 3,              /* 是否击杀了敌方单位 */
	NoXiaKeDead = 1 << 4,          /* 通关过程中侠客是否有死亡 */
	SixtyPctBloodRemain = 1 << 5,   /* 是否剩余了大于60%的血量 */
}

/// <summary>
/// Chinese-named twin whose ToString on a cast flag set gives the Chinese names, comma-separated.
/// </summary>
[Flags]
public enum LEVEL_STAR_TYPE_CHINESE : Int16
{
	None = 0,                       /* 没有星星 */
	副本通关 = 1 << 0,             /* 通过关卡获得的星星 */
	时间剩余30秒 = 1 << 1,     /* 通关剩余的时间是否大于30秒 */
	不使用药水 = 1 << 2,          /* 通关过程中是否使用了药水 */
	击败敌人 = 1 << 3,              /* 是否击杀了敌方单位 */
	己方无人败退 = 1 << 4,          /* 通关过程中侠客是否有死亡 */
	剩余血量大于60 = 1 << 5,   /* 是否剩余了大于60%的血量 */
}

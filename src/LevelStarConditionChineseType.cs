/*
 * Same values as LevelStarConditionType, with 3 skipped in both.
 */
using System.Runtime.CompilerServices;

public enum LevelStarConditionChineseType
{
	副本通关 = 0,
	时间剩余30秒 = 1,
	不使用药水 = 2,
	击败敌人 = 4,
	己方无人败退 = 5,
	剩余血量大于60 = 6,
}

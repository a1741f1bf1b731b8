using System.Runtime.CompilerServices;

/// <summary>
/// Values match LevelSystemType from 1 to 6, and there are no Chinese names for 7 or 9.
/// </summary>
public enum LevelSystemChineseType
{
	冒险 = 1,	//基础副本
	资源副本 = 2,
	英雄岛 = 3,	//精英关
	试用 = 4,
	剑冢 = 5,
	外传 = 6,//困难关
}

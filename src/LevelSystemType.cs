using System.Runtime.CompilerServices;

/// <summary>
/// Value 8 is unused; WorldBoss jumps to 9.
/// </summary>
public enum LevelSystemType
{
	AdventureLevel = 1,		//副本
	ResourcesLevel = 2,		//资源本
	EliteLevel = 3,			//精英关
	CharacterTestLevel = 4, 
	CaveRush = 5,			//剑冢
	AdventureLevel_Hard = 6,//外传
	RoyalDuel = 7, 			//武林争霸
	WorldBoss =9,			//跨服世界boss
}

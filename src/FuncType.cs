/// <summary>
/// Function flags valued 0 through 5, with None at -1.
/// </summary>
public enum FuncType
{
    None = -1,
	LoveFastMajor = 0,
	ResLevelYiJianComplete = 1,
	EliteLevelMop = 2,
	CaveRushMultipleTwo = 3,	
	CaveRushMultipleThree = 4,	//雪山服务器双倍爆炸日
	RoyalDuelDoubleReward = 5,	//尊者比武双倍奖励
}

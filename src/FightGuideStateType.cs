/// <summary>
/// Guide steps valued 0 through 15 without gaps; the members from FightGuideBaTi on are written
/// with leading commas, which changes nothing.
/// </summary>
public enum FightGuideStateType
{
	None = 0,
	FightGuideStart = 1,
	FightGuideOver = 2,
	FightGuideMoveToNormalSkill = 3,
	FightGuideNormalSkill = 4,
	FightGuideMoveToSkill1 = 5,
	FightGuideSkill1 = 6,
	FightGuideMoveToSkill2 = 7,
	FightGuideSkill2 = 8,
	FightGuideMoveToSkill3 = 9,
	FightGuideSkill3Fail = 10,
    FightGuideSkill3 = 11			//英雄放技能3
	,FightGuideBaTi = 12
	,FightGuideMoveToWuXue = 13
	,FightGuideWuXue = 14
	,FightGuideChangeMember = 15
}

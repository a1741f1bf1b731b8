/// <summary>
/// 七日活动类型
/// </summary>
public enum SevenDayCeleType
{
	/// <summary>
	/// Every value is explicit, so reordering members leaves their numbers unchanged.
	/// </summary>
	None = 0,
	HuaShanWinCount = 1,
	GetZiSeWuGon = 2,
	XiaKeUpgradeStar = 3,
	UpgradeLevel = 4,
	GetALevelXiaKe = 5,
	GetXiaKe = 6,
	MaoXianPass = 7,
	QingYuanCount = 8,
	XiaKeDaoPass = 9,
	YaoQianShuCount = 10,
	IntegralFightCount = 11,
	ChongZhiVaule = 12,
	WuGongJinJieCount = 13,
	Get3StarXiakeCount = 14,
	ActiveXiaYuanCount = 15,
	CaveRushPass = 16,
	WaiZhuanPass = 17,
	ShiLianCount = 18,
	WuGongUpgradLevel = 19,
	FinishAllRiChangCount = 20,
	ZhaoMuCount = 21,
	Get30EquipCount = 22,
	RoyalDuelFightCount = 23,
	GetSliverCount = 24,
	RoyalDuelExChangeCount = 25,
	ShopCount = 26,
	Get2JieWuGong = 27,
	JinJieBuleEquipCount = 28,
	Get4StarXiakeCount = 29,
	EquipKeYing2BaoShiCount = 30,
	EquipAccessoryCount = 31,
	/// <summary>
	/// Ids skip 32 here and 36 before BuyTiLi, so the values from 0 to 54 have those two unnamed.
	/// </summary>
	EquipKeYing3BaoShiCount = 33,
	GetLanAccessoryCount = 34,
	Get60LevelEquipCount = 35,
	BuyTiLi = 37,
	DingQingCount = 38,
	QYUnLockLongNv = 39,
	IntegralFightWin = 40,
	JinJieEquipCount = 41,
	QYLongNvLevel = 42,
	RoyalDuelStar = 43,
	QYUnLockDiaoMei = 44,
    AccessoryRefineCount = 45,
    WuGongKeYing4BaoShiCount = 46,
    UpGradeEquip50LevelCount = 47,
    /// <summary>
    /// GetLanAccesoryCount (48) is a separate member from GetLanAccessoryCount (34); the names
    /// differ by one letter and the values are distinct.
    /// </summary>
    GetLanAccesoryCount     = 48,
    Get5StarXiakeCount = 49,
    WeaponPolishCount = 50,
    AccessoryXiLianCount = 51,
    WuLinUpgradePoint = 52,
    GetWuGongCount = 53,
    GetSLevelXiaKe = 54,
}

using System.Runtime.CompilerServices;

/// <summary>
/// Values under 100 are single currencies or stats, while hundreds and thousands start id ranges
/// for item families.
/// </summary>
public enum ItemType
{
	None = 0,
	Gold = 1,			/**< 游戏币 */
	Silver = 2,			/**< 铜钱 */
	IntegralMedal = 3,	/**< 竞技币 */
	PhysicalValues = 4,	/**< 体力 */
	Exp = 5,			/**< 经验 */
	ActiveValue = 6,
	WuGongFastMaxLv = 9,
	WuGongFastMaxStep = 10,
	Realive = 11,
	MonthCard = 13,
	WeaponCoin = 14,	/**< 破风石 */
	SkinCoin = 15,		/**< 铜绿 */
	CaveRushMopCoin = 16,/**< 剑冢幻钥 */
	SanShengShi = 17,	/**< 三生石 */
	VipExp = 18,	/**< vip经验 */
	HeroCard = 19,	//普通抽奖的韬略(奇侠怀梦)
	WuMuCoin = 20,	//武林币
	ZhaoCaiTie = 21,	//招财符(锦绣华彩) 招财符+
	ExtremeZhaoCaiTie = 22,	//至尊招财符
	HeroToken = 23,		//侠客令
	ChargeSpot = 24,	//钻石
	FesDropContributionValue = 25,	//武林大会贡献值
	/// <summary>
	/// From here on each value is the base of a block of item ids.
	/// </summary>
	CharacterFlagment = 100,
	EquipMaterials = 400,
	KungFuFlagmemt = 700,
	Weapon = 800,
	Skin = 900,
	HunShi = 1000,
	ExchangeMaterials = 1300,
	CardStepMaterials = 1400,
	DingQingMaterials = 1500,	//定情素材
	FullHero = 1600,//全侠客
	RechargePackage = 2000,			//充值礼包
	FundPackage = 2100,				//基金礼包
	FundItem = 2200,				//基金奖励
	Accessory = 3000,
	AccessoryFragment = 4000,
	QuenchStone = 4301,
	RefineStone = 4310,
	RestQuenchSymbol = 4320,
	TreasureBox = 4330,
	AddQuenchSymbol = 4340,
	AccessoryAwakeStone = 4350,
	GiftBox = 5000,
	RandomBox = 5500,
	ProgressPackage = 6000,
	/// <summary>
	/// Sits out of numeric order: 11100 comes after 6000 while the next members are 7002 and up.
	/// </summary>
	FashionWeaponFlagment = 11100,
	PolishStone = 7002,	//绝世兵器升阶丹
	Christal = 7003,//秘璧（绝世兵器升级材料）
	WeaponSoul = 7004,//软魂（升阶材料）
	Stive = 7005,//精炼（神兵精炼材料）
	/// <summary>
	/// PolishStone at 7002 through UniversalWeaponFlagment at 7007 are individual ids rather than
	/// range bases.
	/// </summary>
	WeaponSpot = 7006,	//兵器（绝世兵器升级材料）,与CD相关
	UniversalWeaponFlagment = 7007,//神兵碎片
	HeadIcon = 8000,	/**<头像icon */
	HeadFrame = 8500,	/**< 头像框 */
	AccessoryJingJieMaterials = 8700,//头冠经脉隋洗材料
	
	/**< vip卡或者购买月卡获得的钻石10倍奖励的倍数 */
	Vip15Card = 10001,	//至尊vip
	Vip18Card = 10002,	//钻石vip
	WeekCard = 10003,	//超值周卡
	
	/**< 至尊尊享月卡，用于兑换提示 */
	SupremeCard = 10004,
}

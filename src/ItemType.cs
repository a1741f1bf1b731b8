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
	Tael = 2,	//银两: 器魂合成的银币消耗 (物品2), 同Silver
	IntegralMedal = 3,	/**< 竞技币 */
	TiLiZhi = 4,	//体力值 (UserInfo.TiLi), 同PhysicalValues
	PhysicalValues = 4,	/**< 体力 */
	Exp = 5,			/**< 经验 */
	TiliValue = 6,	//活跃值 (UserInfo.ActiveValue), 同ActiveValue
	ActiveValue = 6,
	WuXueFastMaxLv = 9,	//武学 = 武功, 同WuGongFastMaxLv
	WuGongFastMaxLv = 9,
	WuGongFastMaxStep = 10,
	WuXueFastMaxStep = 10,	//武学 = 武功, 同WuGongFastMaxStep
	Realive = 11,
	MonthCard_Realive = 11,	//月卡复活, 同Realive
	MonthCard = 13,
	WeaponCoin = 14,	/**< 破风石 */
	SkinCoin = 15,		/**< 铜绿 */
	MopCoin = 16,	//剑冢幻钥 (CaveRushInfo.MopCoinNum), 同CaveRushMopCoin
	CaveRushMopCoin = 16,/**< 剑冢幻钥 */
	SanShengShi = 17,	/**< 三生石 */
	VipExp = 18,	/**< vip经验 */
	Vip_Exp = 18,	//vip经验, 同VipExp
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
	Fashion = 900,	//时装, 同Skin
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
	MaterialPackage1 = 4301,	//材料包: 数量记在背包4301, 同QuenchStone
	RefineStone = 4310,
	MaterialPackage2 = 4320,	//材料包: 背包4320, 同RestQuenchSymbol
	RestQuenchSymbol = 4320,
	TreasureBox = 4330,
	AddQuenchSymbol = 4340,
	MaterialPackage3 = 4340,	//材料包: 背包4340, 同AddQuenchSymbol
	AccessoryAwakeStone = 4350,
	MaterialPackage4 = 4350,	//材料包: 背包4350, 同AccessoryAwakeStone
	GiftBox = 5000,
	RandomBox = 5500,
	TreasureChest = 5500,	//藏宝盒, 同RandomBox
	ProgressPackage = 6000,
	/// <summary>
	/// Sits out of numeric order: 11100 comes after 6000 while the next members are 7002 and up.
	/// </summary>
	FashionWeaponFlagment = 11100,
	PolishStone = 7002,	//绝世兵器升阶丹
	Christal = 7003,//秘璧（绝世兵器升级材料）
	WeaponSoul = 7004,//软魂（升阶材料）
	Stive = 7005,//精炼（神兵精炼材料）
	Soul_Tries = 7005,	//专属尘: 器魂合成的尘消耗 (物品7005), 同Stive
	/// <summary>
	/// PolishStone at 7002 through UniversalWeaponFlagment at 7007 are individual ids rather than
	/// range bases.
	/// </summary>
	WeaponSlot = 7006,	//兵器 (背包7006, REFRESH_WEAPONSPOTS), 同WeaponSpot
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

	WuXueFragment = 10005,
	HunShiFragment = 10006,
	Accessory_Weared = 3000,	//获得的饰品: 加入饰品列表, 同Accessory
	JiFenPiao = 10008,
	Material_Card_Lv = 10009,
	Material_PK_Service = 10010,
	ChongZhi_NanDu = 10011,
	Material_PinGu = 10012,
	Material_ZhanJia = 10013,
	Material_ZhuLu = 10014,
	Material_BianShi = 10015,
	BattleSkin_Coin = 10016,
	BattleSkin_Coin_Half = 10017,
	YinPiao = 10018,
	Material_WuXueJueXue = 10019,
	Material_WuXueCangJingGe = 10020,
	Material_XinmoFragment = 10021,
	Material_XinmoCrystal = 10022,
	Material_WuSoulCrystal = 10023,
	Material = 10024,
	Specialty = 10025,
	MonsterCatch = 10026,
	MonsterSkill = 10027,
	Card = 10028,
	Gift = 10029,
	EXP = 10030,
	WeaponFragment = 10031,
	WuGongFragment = 10032,
	Equip = 10033,
	AccessoryItem = 10034,
	Suit = 10035,
	PetDanSuiPian = 10036,
	JueJi_SuiPian = 10037,
	KungFu_SuiPian = 10038,
	WuGong = 10039,
	Ink = 10040,
	FRAGMENT_NEW = 10041,
	Avater = 10042,
}

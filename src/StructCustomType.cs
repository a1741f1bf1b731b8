using System;

/// <summary>
/// Values are fixed numbers with gaps, and only the numbers listed name a feature. Casting any
/// other int gives a value with no name.
/// </summary>
public enum SystemChineseType//不能改动顺序 ，可以在末尾加补充
{
	None,
	英雄大会 = 1,
	生死论剑 = 2,	
	冒险=3,
	试练塔=4,
	藏宝洞=5,
	装备=6,
	扫荡=7,
	修炼=8,
	绝学=9,
	活动=10,
	英雄=11,
	礼包=12,
	群雄岛=13,
	排行榜=14,
	更换角色系统 = 15,
	公告 = 16,
	七天登录 = 17,
	至尊礼包 = 18,
	
	剑冢 = 23,
    时装商城 = 24,
    时装 = 25,
    任务 = 26,
    镶嵌 = 27,
    外传 = 28,    
    节日活动 = 29,//限时礼包 + 转盘
    皇宫 = 32,
    活动投放 = 33,  //问答领钱
    饰品 = 34,
    招募 = 38,    //女包
    节日掉落 = 40,    //分、排行榜
    积分商店 = 41,    //WeaponIntegralShop
    铸剑 = 43,  //WeaponPolish, WeaponForg, WeaponNewLootery, WeaponEquipment
    世界Boss = 49,
}

/// <summary>
/// Every member has an explicit number, and 48 is skipped. New systems must take an unused number
/// rather than shift any existing one.
/// </summary>
public enum SystemType
{
	None = 0,
	JiFenShai = 1,
	JueDouChang = 2,
	Level_FuBen = 3,
	Resource_FuBen = 4,
	ShopSystem = 5,
	EquipSystem= 6,
	MoppingSystem = 7,
	LoveSystem = 8,
	WuXueSystem = 9,
	HuoDongSystem = 10,
	XiaKeSystem= 11,		//特指英雄（旧名为侠客）
	LiBaoSystem = 12,
	EliteSystem = 13,
	PaiHangBangSystem = 14,
	ChangeFighter = 15,
	GongGaoSystem = 16,
	DailyAwardSystem = 17,
	LotterySystem = 18,
	ShareSystem = 19,
	LovePreSystem = 20,
	SwapBackHeroSystem = 21,
	MailSystem = 22,    //邮件系统
	CaveRush = 23,		//试练塔
    FashionShopSystem = 24,  //时装商城
    FashionShopGuide = 25,   //时装引导  
    TaskSystem = 26,         //任务指南
    XiangQian = 27,          //镶嵌
    WaiZhuan = 28,           //外传    
    HuoDongFestival = 29,    //节日活动
    VipShop = 30,            //至尊礼包
    DailyNoLoopAwardSystem = 31,    //每日免费领奖衍生段
    RoyalDuel = 32,                 // 皇宫秘宝   进入系统点击数据和功能没有区别
    YunYingHuoDong = 33,    // 运营活动    测试发放
    Accessory = 34,    //老版饰品系统（单卡槽）
    Bag = 35,   //老版背包系统（单卡槽）
    YaoQianShu = 36,    //老版摇钱树系统（单档）
    AccessoryAwake = 37,    //老版饰品觉醒
    NewLottery = 38,    //女包
    FirstCharge = 39,    //首冲奖励
    FesDrop = 40,    //节日掉落
    WeaponIntegralShop = 41,    //铸剑积分商城
    WeaponPolish = 42,    //铸剑打磨
    WeaponForg = 43,    //铸剑打磨
    SevenDayCele = 44,  //七天登录
    WeaponNewLootery = 45,    //铸剑抽奖界面
    Friend = 46,    //好友系统
    Chat = 47,    //聊天系统

    WorldBoss = 49,    //世界boss
    EquipStoneSystem = 50,
    WuGongStoneSystem = 51,
}

public enum WeatherType
{
	Day,
	Dusk,
	Night,
	
	None
}

/// <summary>
/// There is no [Flags] attribute, and MissingAppear (3) equals Normal|InstantMove. These values are
/// compared as whole codes and are never combined with |.
/// </summary>
public enum TransBehaviorType{
	None = 0x00,
	Normal = 0x01,		//普通的转换（会将没有的资源删除增加新资源）
	InstantMove = 0x02,		//瞬移类型的转换（不删除没有的资源，增加新资源）
	MissingAppear = 0x03,   //变异类型
}

public enum TransMoveType{
	TransStraightMove = 0x00,	//直接移动类型
	TransAngleFollowMove = 0x01,	//角度跟随旋转类型
}

/// <summary>
/// Values are positional, running from None = 0 to AllBan = 6. Inserting a member renumbers every
/// member after it.
/// </summary>
public enum TransformType{
	None, //无
	TranslateAndRotate,		//位移和角度共存
	Translate, 			//位移
	Rotate,				//角度
	Scale,  			//缩放
	RotateAndScale,		//角度和缩放共存
	AllBan,				//全部禁用，程序不处理
}
#region 官方平台

/// <summary>
/// None = -1 means no platform is chosen. The others are fixed codes with gaps, so they must keep
/// their explicit numbers.
/// </summary>
public enum TencentChinesePlatform
{
	None = -1,
	QQ = 0x0,
	微信 = 0x2,
    游客 = 0x7,  //微信的4，QQ的7
}

/// <summary>
/// None = -1 is the "no login type" marker. It sits outside the 0–2 range of real types.
/// </summary>
public enum TraditionalLoginType
{
	None = -1,
    FB = 0x0,
    YouKe = 0x1,
    VIP = 0x2
}

#endregion

#region Task & Touzi
public enum TaskType{
	None,
	MeiRiTask,	 		//每日任务
	RiChang,     		//日常成就
    XinShou,            //新手任务
    累计充值,
}

public enum TaskItemStateType{
	CanGet,		//可领取
	NeedToDo,	//需要做
	HasGet,		//已领取
    UnFinished, //未完成
    DoneButNotCollect = 0,
    None = 4,
}

public enum TaskAchieveType{
	None,
	Normal,     			//普通类型
	ByFixedCharacter,	 	//指定侠客类型
	ByCard_S,				//所能获得的S卡数量
	ByCard_A,				//所能获得的A卡数量
	ByCard_B,				//所能获得的B卡数量
	ByCard_C,				//所能获得的C卡数量
	AllCharacter,			//侠客的全部属性飘花总和 
	PassChapter,			//通过的副本章节数量
	LoveId,					//助战时能巡游的少女的ID
    ByCard_1Star,           //1星卡数量
    ByCard_2Star,           //2星卡数量
    ByCard_3Star,           //3星卡数量
    ByCard_4Star,           //4星卡数量
    ByCard_5Star,           //5星卡数量
	WuXueColor,				//最高武学颜色
	FixedWuXue,				//指定类型武学
	LvHunShi,				//isLoveItemRecord们的分
    XiaoHaoItem,            //个人周期内消耗道具的数量
    ChongZhi,               //个人周期内消耗钻石
    ContinueCharge,              //个人周期内连续充钱次数
    ContinueChargeFinal,         //个人连续充钱最后一天
    CurVipDailyAward,       //当前VIP等级的每日领奖次数
    NextVipDailyAward,      //下一VIP等级的每日领奖次数
    ZhaoMu,                    //每周指定次数终极招募
    BigLiBao,               //特殊豪华礼包

}

#endregion 

#region Vip
[Obsolete("Vip类型--老版本，主要用来发放补偿,其他地方不要使用")]
public enum VipType
{
	NoneVip = 0,
	SilverVip,
	GoldVip,
	DiamondVip,
	VIP_1_VHIGH = 1,
	VIP_2_HIGH = 2,
	VIP_3_MEDIUM = 3,
}

/// <summary>
/// Positional 0–3, in the same order as VipType. An int cast between the two maps tier to matching
/// tier.
/// </summary>
public enum VipChineseType
{
	非VIP,
	白银VIP,
	黄金VIP,
	钻石VIP
}

public enum VIPRewardAddType
{
	None,
	AddNum,
	AddRate
}

/// <summary>
/// Numbering starts at 1 with no member for 0. default(VipRefreshType) is therefore an unnamed
/// value.
/// </summary>
public enum VipRefreshType
{
	EliteBattleRefresh      = 1,            // 人物挑战次数
	TiLiRefresh             = 2,            // 体力挑战刷新
	ShopItemRefresh         = 3,            // vip次数商店刷新
	ShuangXiuRefresh        = 4,            // 恩爱刷新
	RealiveRefresh          = 5,            // 复活
	JiFenShaiChallengeCount = 6,            // 积分赛挑战次数
	JiFenShopItemRefresh    = 7,            // 积分赛商店刷新次数
	EliteDailyCount         = 8,            // 人物挑战次数
    ResetCaveRush           = 9,            //重置试练塔
    None = 0,
}
#endregion

public enum SignalRConst
{
    OnlineUserNotify,
}
public enum UserStatisticsType
{
    EquipUpgrade = 1,			//装备升级
    ItemShopBuy = 2,			//购买道具
    EliteFight = 3,				//挑战人物路线
    AdventureLevelFight = 4,	//挑战历练路线
    WuXueUpgrade = 5,			//武学升级
    DingQing = 6,				//日常侠客约会
    ShuangXiu = 7,				//日常双修
    PaiHangBangZan = 8,			//排行榜点赞
    ResourceSilverFight = 9,	//进入银子副本
    ResourceExpFight = 10,		//进入经验副本
    IntegralFight = 11,			//进入积分赛
    KofFight = 12,				//进入巅峰对决
    
    EquipStep = 13,				//装备洗练
    WuXueStep = 14,				//武学洗练
    
    MonthCard = 15,				//月卡
    XiaKeUpgradeStar = 16,		//侠客升星
    XiaKeTryUse = 17,			//侠客试用
    
    BuyTiLi = 18,				//购买体力
    WuLinWinCount = 19,			//武林大会胜利次数
    MaoXianWinCount = 20,		//冒险胜利次数
    EliteWinCount = 21,			//英雄胜利次数
    HuaShanWinCount = 22,		//华山论剑胜利次数
    OneKeyShuangXiu = 23,		//一键双修
    GetXiaKe = 24,				//抽取武林侠客
    GetWuGong = 25,				//抽取绝学
    
    PassChapter = 26,			//完成人物剧情
    UserLevel = 27, 			//英雄等级
    
    UnlockLover = 28,           //解锁少女
    HaoGanDu = 29,              //好感度
	
	ChongZhi = 30,				//充值
	XinShouChongZhi = 31,		//新手充值
	GetLvHunShi = 32,			//获得绿魂石
    
	XiaoHao = 33,					//对应SystemType 但加了个33
    ContinueCharge1 = 34,           //连续充钱第1天 (同ContinueChargeNormalBegin; 放在它前面, ToString仍给ContinueChargeNormalBegin)
    /// <summary>
    /// ContinueChargeNormalBegin plus a ConNumType value (0–10) covers 34–44. For example, 34 +
    /// (int)ConNumType.Third = 34 + 2 = 36, and Eleventh lands on 44, which is ContinueChargeFinal.
    /// </summary>
    ContinueChargeNormalBegin = 34, //普通连续充钱开始 修改时更改下面+11系列
    ContinueChargeFinal = 44,       //连续充钱最后一次
    ContinueCharge10 = 43,          //连续充钱第10天

    PassWaiZhuanChapter = 45,       //外传副本

    CurVipDailyAward = 50,       //当前Vip等级每日领取系统 修改时更改下面+NumType系列
    NextVipDailyAward = 51,         //下一个Vip等级每日领取奖励系统

    ZhaoMuNormalBegin = 60,//含义:某系统N次进入 从60+0开始
    BigLiBaoAward = 61,//含义:豪华礼包 从60+1开始发放

    GiveTiLi = 62, //赠送体力

    RoyalDuelPassCount = 63,    // 皇宫秘宝副本通关次数

    CaveRushPassCount = 64,     // 试炼塔副本通关次数
    YaoQianShuCount = 65,       // 摇钱树次数
    ShiLianCount = 66,          // 试炼抽次数

    ZhaoMuWeaponCount = 67,         // 铸剑包抽奖次数
    XiaKeZhaoMu = 68,           // 侠客招募

    WeaponPolishCount = 69,     // 铸剑包打磨次数
    WeekCardReward = 70,          //周卡
    SupremeCardReward = 71,          //至尊卡

}

/// <summary>
/// Eleven positional members, 0–10, fill exactly the 34–44 block. A twelfth would give 45, which is
/// already PassWaiZhuanChapter.
/// </summary>
public enum ConNumType  //连续充钱子类型 实际次数比连续充钱次数多11（充钱次数从1开始 所以要-1）
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth,
    Seventh,
    Eighth,
    Ninth,
    Tenth,
    Eleventh
}

public enum NumType     //领取次数奖励: 当前VIP与下一VIP都是 实际次数比连续充钱次数多37（充钱次数从1开始 所以要-1）
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth,
    Seventh,
    Eighth,
    Ninth,
    Tenth,
    Eleventh,
    Twelfth,
    Thirteenth,
    Fourteenth,
    Fifteenth
}

/// <summary>
/// No None member here, so TianFu is 0. In TianFuType the same names sit one higher.
/// </summary>
public enum BaoYiType
{
    TianFu,
    JueXing,
    BaoYi,
    Step
}

public enum TotalAttrType
{
	Normal,
	RoyalDuel
}

public enum TriggerEventType
{
	TriggerEvent_CreateCharacter = 1,	// 角色创建时
	TriggerEvent_ChangeSkills = 2,		// 替换绝学时
}

/// <summary>
/// None takes 0, so each name is one above its BaoYiType twin (TianFu 1 vs 0). A plain int cast
/// between the two shifts every value by one.
/// </summary>
public enum TianFuType{
    None,
	TianFu,
	JueXing,
	BaoYi,
	Step,
}

public enum UniversalWeaponFlagmentType
{
    Normal = 7007,
    XiYou = 7008,
    HanJian = 7009,
    JueShi = 7010,
}

public enum TownPopAwardType
{
    None,
    NoGift,     // 看来似乎没奖品
    Lottery,    // 抽奖界面
    GifgBag,    // 礼包
}

/// <summary>
/// None = -1 is what ToType returns for any string it does not recognise.
/// </summary>
public enum WorldBossRankType
{
    None = -1,
    CurrDay = 0,    //当天
    Totol = 1,      //累计
}

public static class WorldBossExtension
{
    /// <summary>
    /// Exact, case-sensitive match on the two names. Any other string, including null, falls to
    /// default and gives None.
    /// </summary>
    public static WorldBossRankType ToType(this string reqStr)
    {
        switch (reqStr)
        {
            case "CurrDay":
                return WorldBossRankType.CurrDay;
            case "Totol":
                return WorldBossRankType.Totol;
            default:
                return WorldBossRankType.None;
        }
    }

    /// <summary>
    /// The strings must stay identical to those in ToType so that a value survives the round trip.
    /// None and any unlisted value give an empty string.
    /// </summary>
    public static string TypeToStr(this WorldBossRankType type)
    {
        switch (type)
        {
            case WorldBossRankType.CurrDay:
                return "CurrDay";
            case WorldBossRankType.Totol:
                return "Totol";
            default:
                return "";
        }
    }
}


public static class TimeDefine
{
    /// <summary>
    /// True only when name equals one of the two AccessoryAwakeSys values by ordinal string
    /// comparison. Every other name gives false.
    /// </summary>
    public static bool IsPrecious(string name)
    {
        if (name == AccessoryAwakeSys.AllAttribute || name == AccessoryAwakeSys.ProDuce)
        {
            return true;
        }
        return false;
    }
}

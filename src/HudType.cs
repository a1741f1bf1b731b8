using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Every member after None takes its value from its position, so inserting or reordering an entry
/// shifts all later values; add new screens only at the end.
/// </summary>
public enum HudType
{
	None = 0,
	/**< 主菜单 */
	HudMatch,
	HudBattleTest,
	HudBattleResult,
	/**<比武结果*/
	HudKOF,			//车轮战
	HudBattleSettle,
	Hud3vs3Ready,
	HudMatchInfo,
	/**<过场画面*/
	HudLoadingMask,
	HudCardPreview,
	HudPvpRank,
	
	/**<PvpRank接收数据库返回的数据*/
	HudSaveDataWarning,
	
	/**<SaveDataWarning回调生成的固定数量的Prefab*/
	HudAssetsLoad,
	
	/**<资源加载界面*/
	HudServerList,
	
	/**<Server List*/
	HudMenu,
	
	/**<OPEN Menu*/
	HudGame_CoverNet,
	
	/**<网络报错*/
	HudGameOut,
	
	/**<结算*/
	HudGameScore,
	
	/**<分数计算*/
	HudGameTap,
	
	/**< Tap Start */
	HudGame_Balance,
	
	/**<游戏中金钱的更新的飘字*/
	HudMask,
	
	/**< Mask */
	HudPvpAward,
	
	/**< 爬塔异步通知 */
	HudDuelingCompetition,
	
	/**< 爬塔异步通知 */
	HudIntegralMatch,
	
	/**<积分竞技主界面 */
	HudIntegralShop,
	
	/**< 积分兑换界面*/
	HudInitEmpty,
	
	/**< 清空所有界面*/
	HudIntegralZhanBao,
	
	/**< 积分战报 */
	HudIntegralAward,
	
	/**< 积分奖励 */
	Main,
	HudWaitLoadPanel,
	
	/**< 等待加载文字打点 */
	HudTips,
	
	/**< 提示 */
	HudAwardsPanel,
	
	/**< 奖励翻牌界面 */
	HudDuanWeiPanel,
	HudKofTimeOut,
	HudChangeMember,
	HudSelectOpponent,
	Hud3vs3,
	HudSingle,
	HudWarnning,
	HudMain,					//初始界面
	HudLevelMap,					//地图界面
	HudPlotDialog,					//剧情新（大概率废弃！）
	HudLevelReady,					//第一关准备界面
	HudShopOld,						//旧商店(弃用）
	HudShop,
	HudEquip,
	HudGoodsGetPath,				//大物品获取途径
	HudMopping,
	//Hud扫荡
	HudMoppingComplete,
	HudMainMenu,
	HudLoading,						//铜钱风格的界面
	HudLevelResult,
	HudGoodsGetPathSmall,			//小物品获取途径
	HudResources,					//资源本
	HudBuyTiLi,						//购买体力
	HudPrompt,						//快速提示UI
	HudWuXue,						//武学列表
	HudXiaKe,						//侠客栏
	HudPause,						//暂停
	HudEliteLevel,
	HudChangeMemberStates,
	HudBuyShuangXiu,
	HudLove,						//恋人情感
	HudMail,
	HudPaiHangBang,
	HudCreateName,
	HudSystemSetting,
	HudBuyGoldOrSilver,
	HudBuyGiftBag,
	HudGetCardItem,
	HudLottery,
	HudBuyTips,						//购买体力数量
	HudCongratulate,
	Hud3vs3BattleSettle,
	HudItemDetail,
	HudDailyAward,
	HudGongGao,
	HudHuoDong,
	HudHuoDongPop,					//弹出活动
	HudPlayerInfo,
	HudVipDetail,
	HudDuanWeiChange,
	HudPlotStory,					//漫画形式的剧情界面
	HudDialog,						//对话
	HudFightRewardPop,				//战斗得卡后弹窗
	HudShare,
	HudLogin,
	HudRegistComplete,
	HudChangePassword,				//修改名字和头像
	HudGetWuGong,
	HudCaveRush,					//剑冢界面
	HudGetFashion,
	HudFashionShop,
	HudBuyFashion,
	HudPlotDirector,				//剧情-导播模式
	HudXiangQian,
	HudBroadcastTips,				//提示（跑马灯）
	HudTask,						//任务
	HudCaveRushSelect,				//剑冢挑战（弃用）
	HudFastBuyPanel,				//快速购买界面（专给铜钱）
	HudCaveRushChangeMember,		//花江起风选人界面
	HudCaveRushWaitingChangeMember,	//花江起风等待选人界面
	HudBaoYi,						//保议界面
	HudBattleBaoYi,					//战斗中的宝议界面
	HudVip,							//Vip商店
	HudVipUpgrade,					//Vip升级获得宝箱
	HudBuyTips2,					//购买道具
	HudHuoDongFestival,
	HudReward,						//奖励结算界面
	HudLotteryIntegralRank,			//武林大会的排名领取界面
	HudMultiReward,
	HudDailyNoLoopAward,			//登陆游戏弹出每日奖励
	HudShouChong,					//首冲
	HudItemDetail2,
	HudRoyalDuelWaitingChangeMember,//侠客门宾客栏（武林格斗）
	HudRoyalDuelChangeMember,		//侠客门选人界面（武林格斗）
	HudAccessory,					//头冠
	HudRoyalDuelShop,				//武林格斗的商店界面（洪丑城）
	HudBag,							//背包
	HudUseBagItem,					//背包物品使用数量
	HudMultiAwards,
	HudAccessoryDetail,				//头冠详情
	HudAccessoryRecovery,//头冠回收
	HudFloatTips,					//浮空字
	HudXiaYuan,						//侠缘
	HudYaoQianShu,					//摇一摇
	HudRoyalDuel,					//武林格斗主界面
	HudRoyalDuelLevelResult,		//武林格斗胜利界面
	HudWaitPayLoadPanel,			//等待充值返回数据面板
	HudSelectAward,					//选择奖励
	HudNewLottery,					//新抽奖界面
	HudGetFullHero,
	HudLotteryAnim,					//抽奖动画
	HudSwitchAccount,
	HudWeaponPolish,
	HudWeaponIntegralShop,
	HudWeaponForg,
	HudSevenDayCelebration,
	HudFesDrop,
	HudFriendInfo,
	HudHeadManager,
	HudFriend,
	HudChat,
	HudFesDropShop,
	HudNewYearCele,
	HudTitleTips, 	//仿联盟主界面左下角的公告
	
	#region 跨服活动
	HudWorldBoss,				
	HudWorldBossRankAward,
	HudWorldBossResult,
	#endregion
	
	HudSupremeCard,
	BigLiBaoHud,
	ChongZhiHuoDongHud,
	ChongZhiTaskHud,
	ContinueChargeHud,
	ContinueChargeTaskHud,
}

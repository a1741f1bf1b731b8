// show and not destroy
public enum HudLevelType
{
	/// <summary>
	/// None is 0; the value increases with each layer in the declared order.
	/// </summary>
	None = 0, // background

	Main = 1,
	Nest = 2,

    Middle1 = 3,
    Middle2 = 4,

    Dialog1 = 5,
    Dialog2 = 6,

    Tips = 7,

    /// <summary>
    /// Espeial1 keeps its spelling as written; references must match it exactly.
    /// </summary>
    Espeial1 = 8,   // HudBroadcastTip 跑马灯 排名升级提示 

    BuyTips = 9,
    AwardTips = 10,

    /// <summary>
    /// Epecial2 keeps its spelling as written.
    /// </summary>
    Epecial2 = 11,

    HudLoading = 12,


    Especial_HuoDong = 13,

    Especial_GongGao = 14,

    Especial_JieSuan = 15,      // 比武

    HudDialog = 16,

    HudRegist = 17, 

	/// <summary>
	/// HudPlot is 18, above HudBroadcastTip's number, 24? No: it is lower, yet the comment at 24
	/// says HudPlot covers it.
	/// </summary>
	HudPlot = 18,	//剧情 专用层级


    Especial_3 = 19,    //引导 绘制一笔ui的get成功tip

    Fight_Especial = 20,        // 战斗界面特殊层级 不跟随场景层级变化


    Especial_4 = 21,    // HudVipItem

    FashionBuy = 22,    //买时装

    HudPlotDirector = 23,   //剧情背部黑幕专用层级

    /// <summary>
    /// HudBroadcastTip is 24, above HudPlot at 18; per its own comment, HudPlot still covers it.
    /// </summary>
    HudBroadcastTip = 24,       // 走的层级低一些 会被HudPlot盖住

    HudLotteryAnim = 25,    // 超星的抽卡特效跟随所属Hud关闭而隐藏

    HudGetFullHero = 26,        // 角色满星获取弹框

    /// <summary>
    /// New layers should continue from 28.
    /// </summary>
    HudNewLottery = 27,         // 培植新版抽奖
    
}

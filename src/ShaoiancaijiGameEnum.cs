public enum NewYearType
{
    /// <summary>
    /// DayTask is 0 and Shop is 1, both numbered implicitly.
    /// </summary>
    DayTask,//每日任务
    Shop,//过年商店
}

/// <summary>
/// 春节活动 要在NewYearCeleMgr里配置相关活动加速产出的数值
/// </summary>
public enum NewYearCeleType
{
    /// <summary>
    /// Values are explicit and start at 1, so 0 belongs to no event kind.
    /// </summary>
    TaskGiven = 1,         // 完成任务的产出

    MaoXianCount = 2,       // 在镖局组队去猫
    HuaShan3ACount = 3,     // 在花山去35
    WuLinYangGuoCount = 4,  // 在武林去杨过

    FriendTiLiCount = 5,    // 领取好友的体力，不是他的体力

    CaveRushPassCount = 6,  // 玩奇遇通过关卡的数量

    UseJueXueYiYangZhiCount = 7,    // 用掉绝学一阳指的数量

    ConstGoldCount = 8,     // 在商城花掉1000铜钱immediate_buy_gold

    UpGradeBXiake = 9,      // 将侠客升到B级奖励，每个侠客有一次

    XiaKeDaoPassCount = 10,     // 自在侠客道通关

    ZhaoMuCount = 11,       // 招募侠客

    RoyalDuelPassCount = 12,// 通过闯江湖victory_count

    AccessoryXiLian = 13,//配件洗练

    BuyTiLi = 14,           // 花钱买体力

    WaiZhuanPassCount = 15, // 过获得外传武功的

    ZhaoMuWeaponCount = 16,    // 招募武器

    YaoQianShuCount = 17,    // 摇钱树

    /// <summary>
    /// Values run without gaps from 1 to 27. A new kind should take 28, not reuse a number.
    /// </summary>
    WeaponPolishCount = 18,     // 武器淬火                      金刚武器获得次数(不包括以金刚武器装备继续升级之后的武器)

    FinishAllTask = 19,

    HuaShan3BCount = 20,    // 全民热讨逼

    WuLin3CCount = 21,    // 武林争霸赛3C               

    WuLinLongErCount = 22,// 龙尔

    UseJueXueJiuYingCount = 23, //使用绝学九阴

    UseJueXueDuGuCount = 24,// 使用绝学独孤九剑

    UpGradeAXiake = 25,// 升级A侠客

    UpGradeSXiake = 26,// 升级S侠客

    /// <summary>
    /// This is the highest value at 27.
    /// </summary>
    WuLinDongXieCount = 27,//武林东协
}

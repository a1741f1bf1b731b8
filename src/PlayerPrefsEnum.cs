using System;


public enum PlayerPrefsEnum
{
    /// <summary>
    /// VersionMD5 through TD_BuyRMB are implicitly 1 to 5. Adding a member after TD_BuyRMB would
    /// take 6.
    /// </summary>
    None = 0,
    VersionMD5,
    PGSoulGear,   ///游戏机关类（在PC端直接打开该力效）
    PhoneTestDeviceId,//用来测试统一设备号的提审代码
    BuyMonthCardCount,//月卡购买数量,
    TD_BuyRMB,//用来记录是否已经上报过1元购买礼包事件
    


    /// <summary>
    /// From here on, keys carry explicit numbers starting at 100. Each number must stay unique.
    /// </summary>
    SXTime = 100,    //闪现计时        //根据逻辑处理时间判断   log  缓存时获取服务器时间  不朗素锯点满
    WeekRT = 101,  //周常要知道时间  根据逻辑处理时间判断，和服务器的差距进行跳过
    LoveT = 102,   //根据逻辑处理时间判断，需要知道当前时间
    StageRefreshInfo = 103,  //用的是逻辑处理的时间    用的是标准时间（美国标准）//日常要知道时间
    TiLiT = 104,   //根据逻辑处理时间判断，和服务器的差距进行跳过
    DTaskT = 105,
    HasBuyGiftBagIds=106,
    LastDianZanTime = 107,         //跳过
    DianZanList = 108,            //跳过
    IsReqName = 109,             //跳过
    ReqKey = 110,    
    JFS_Over =111,
    JFS_HT = 112,
    JDC_Over = 113,
    UserName = 114,
    LastServerTime = 115,
    ServerInfo = 116,
    LoverCondition =117,     //跳过
    JFS_LOUId = 118,          //跳过
    JFS_LOTZDL = 119,          //跳过
    JFS_HC =120,
    JDC_LOUId = 121,       //jfsid和jdcid不知道是干嘛的。。。。 最好是换档期间才跳过
    UserId = 122,   //方便LOG          跳过
    CurUserLv = 123,//方便LOG       cur 和cur累壳 跳过
    PvpdayNum = 124,       //世界杯 以服务器为准
    PvpweekNum = 125,        //世界杯 以服务器为准
    MedicalGuide=126,      //跳过
    WuGongGuide = 127,     //跳过
    ChangeMemberGuide = 128,//跳过
    HAS_LIKING=129,//跳过
    PVP_POINT = 130,//跳过
    INTEGRAL_POINT = 131,//跳过
    PVP_LAST_SEASON_ID = 132,
    ZHAN_LI_HIGHEST_RANK = 133,
    ZHAN_LI_GET_AWARD_ID = 134,
    FU_LI_GIFT_BUY_FLAG = 135,
    Sound=136,
    Music = 137,
    InviteAwards = 138,          //邀请隔天就过期，跳过
    OldUser = 139,//跳过
    ZCMCount = 140,//跳过
    CJFlag = 141,
    Version = 142,          //跳过
    FBGame = 143,           //跳过
    ReqWpon = 144,          //跳过  本地缓存就可以
    HDMoneyId = 145,        //节日金钱掉落ID  跳过    
    WponLot = 146,          //刷新武器抽卡  跳过范围内
    ServerId = 147,
    SName=148,
    CaveRushVersion = 149,
    CaveRushHasGuideToNextLayer = 150,
    ContinueChargeID = 151,                 //连续充值 跳过
    LevelSystemTypeMode = 152,//跳过
    VipExpConvertFlag = 153,//跳过
    HasPassedFirstGuide = 154,      //跳过
    HuoDongLotteryID = 155,     //跳过
    FirstChargeVersion = 156,//跳过
    WeekNoLoopRT = 157,  //周常要知道时间  根据逻辑处理时间判断，和服务器的差距进行跳过    
    LoginMaxVersion = 158,  //跳过
    LoginMaxCode = 159,     //  跳过
    RoyalDuelRefreshDayTime=160,        //江湖每日刷新时间跳过
    SingleChargeID = 161,       //单笔充值 跳过
    FesDropActID = 162,     //节日掉落活动  ID 跳过    
    AccessoryGuideFlag = 163, //明确
    DSHAKETREET = 164,//摇钱树练功房  明确    
    TreasureBoxSaveInfoVersion = 165,  //明确
    RoyalDuelShopSaveInfoVersion = 166,//明确
    HunShiSaveInfoVersion = 167,       //明确
    LotteryPoolRefreshTime = 168,//跳过
    MailSaveInfoConvert = 169,        //明确
    StageSaveInfoConvert = 170,       //明确
    BagSaveInfoConvert = 171,         //明确
    YouKeID=172,   //跳过
    YouKeName=173,  //跳过
    YouKePWD=174,     //跳过
    TraditionalLoginType=175,       //跳过
    LoginPWD = 176,  //跳过
    BigLiBaoRefreshDayTime=177,      //跳过
    ZhaoMuID=178,        //跳过
    BigLiBaoID=179,     //跳过
    LotteryID=180,          //跳过
    WeaponLotteryID=181,     //跳过
    WeaponShopRefreshDayTime=182,//跳过
    /// <summary>
    /// The numbered keys run without gaps from 100 to 184.
    /// </summary>
    SevenDayCeleID=183,//跳过-----确实必须为跳过，因为每一次的活动id不一样容易产生问题，这其实是一种bug常态出现可能性比较大
    LimitItemRefreshDayTime=184,//跳过

    //客户端自定义类（格式定为 X+下划线+后面定义的字符串"X_SxTime",以表标识），X为数字，不断累加，不可重复
    DVal = 1000,

    /// <summary>
    /// Names ending in an underscore, such as this one, SystemUnlock_ and Guide_, act as the "X_"
    /// prefix form described above.
    /// </summary>
    TalkingDataEvent_ = 1001,       //独立事件，跳过

    VIPResetRefreshInfo = 1002,      //跳过
    MailID_New = 1003,               //跳过
    ItemShopGiftBagIds = 1004,     //跳过
    ItemShopGiftBagIdsVersion = 1005, //生日礼包   跳过
    SystemUnlock_ = 1006,          //跳过
    Guide_ = 1007,            //明确
    VipRefreshData = 1008,  //VIP次数, VIP领取的奖励, VIP购买的商品, vip的时间  跳过
    HuoDongPop=1009,//跳过
    /// <summary>
    /// SevenDayCele, WeaponPolishBtn and NewYearSevenDayCele are listed out of numeric order at
    /// 1100, 1200 and 1300.
    /// </summary>
    HDXH_Id=1010,
    SevenDayCele=1100,     //明确
    NewYearSevenDayCele = 1300, //明确
    WeaponPolishBtn=1200,          //跳过
    HeadFrame = 1400,//跳过
    HeadFrameUnLock = 1500,//跳过

    /// <summary>
    /// 1600 is the highest key. A new key should go above it.
    /// </summary>
    WeaponLotteryRoGuide = 1600,//跳过
    LevelTiralRoleCount = 1601,
}

/// <summary>
/// 用于记录需要对PlayerPrefs针对不同版本做自动清理
/// </summary>
public enum PlayerPrefsEnum2 {    ///玩家对应版本中所留下的无用缓存
    /// <summary>
    /// CurCorrectVersion is 0 and IsEncode is 1.
    /// </summary>
    CurCorrectVersion, //记录当前正确的版本
    IsEncode,                   //要不要对playerprefs加密
}

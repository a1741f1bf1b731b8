public enum PG_COLLECT_ENV
{
    /// <summary>
    /// DEV is 0, so an unset environment field reports as DEV.
    /// </summary>
    DEV = 0,//开发模式，上报数据到开发服
    PRD = 1,//生产模式，上报数据到生产服
    SANDBOX = 0,
    PRODUCTION = 1,
}

public enum PG_COLLECT_OPC
{
    // 设备系统
    OPC_REGIST_DEVICE = 10, // 设备注册／补注册 ／ 设备信息
    OPC_LOGIN_DEVICE  = 11, // 设备最近登录信息
    // 用户系统
    OPC_PLAYER_LOGIN  = 100,    // 登录数据
    OPC_REGIST_PLAYER = 150,    // 注册数据
    OPC_IAP           = 200,    // 付费数据
    OPC_UPDATE_DATA   = 300,    // 定点数据（应用启动）
    // 游戏数据
    OPC_UPLOAD_CACHE  = 1000,   // 异常缓存上行

    OPC_SOURCE_OUTPUT_CONSUMPT = 1050,  // 货币产出消费

    OPC_LEVEL_PROGRESS = 1100,  // 玩家关卡进度

    /// <summary>
    /// The lottery codes 1200 to 1202 are consecutive. The shop code starts a new range at 1300.
    /// </summary>
    OPC_DRAW_LOTTERY = 1200,    // 奖池抽奖
    OPC_GET_ACCUMULATE_REWARDS = 1201,    // 领取累计奖池奖励
    OPC_GET_EXCHANGE_ITEMS = 1202,    // 领取奖池兑换道具

    OPC_BUY_SHOP_ITEM_INFO = 1300,    // 奖池兑换道具
}

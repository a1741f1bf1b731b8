//WebSocket 消息类型

public enum WEBSOCKET_MSG_TYPE
{
    /// <summary>
    /// These codes are fixed numbers on the socket protocol, so existing values must not change. A
    /// reply usually takes the number right after its request; Notify codes arrive with no request.
    /// </summary>
    None                        = 0,

    /// <summary>
    /// ReqFriendList 1 is answered by RecFriendList 2. The same +1 pairing holds through
    /// ReqFriendLike 13 / RecFriendLike 14.
    /// </summary>
    ReqFriendList               = 1,        //请求获取好友列表
    RecFriendList               = 2,        //推送     好友列表

    ReqFriendFind               = 3,        //请求查找好友
    RecFriendFind               = 4,        //推送     好友结果

    ReqFriendAdd                = 5,        //请求添加好友
    RecFriendAdd                = 6,        //推送     添加好友结果

    ReqFriendDel                = 7,        //请求删除好友
    RecFriendDel                = 8,        //推送     删除好友结果

    ReqFriendRecommend          = 9,        //请求推荐好友列表
    RecFriendRecommend          = 10,       //推送     推荐好友列表

    ReqFriendApplyList          = 11,       //请求获取好友请求了列表
    RecFriendApplyList          = 12,       //推送     好友请求消息列表结果

    ReqFriendLike               = 13,       //请求赠送好友体力
    RecFriendLike               = 14,       //推送     赠送好友体力结果

    /// <summary>
    /// 15–17 are pushed by the server on its own and have no matching request code.
    /// </summary>
    RecFriendAddNotify          = 15,       //通知     添加好友
    RecFriendDelNotify          = 16,       //通知     删除好友
    RecFriendLikeNotify         = 17,       //通知     好友赠送体力

    ReqFriendLikeList           = 18,       //请求赠送体力好友列表
    RecFriendLikeList           = 19,       //推送     赠送体力好友列表

    ReqGetTiLi                  = 20,       //请求领取体力
    RecGetTiLi                  = 21,       //推送     领取体力

    /// <summary>
    /// From here on the request is even and the reply odd (22 → 23). Parity does not tell a request
    /// from a reply.
    /// </summary>
    ReqAgreeFriend              = 22,       //请求同意添加好友
    RecAgreeFriend              = 23,       //推送     同意添加好友

    RecAgreeFriendNotify        = 24,       //通知     有人同意添加好友

    ReqDisAgreeFriend           = 25,       //请求不同意添加好友
    RecDisAgreeFriend           = 26,       //推送     不同意添加好友

    RecDisAgreeFriendNotify     = 27,       //通知     有人不同意添加好友

    RecOnLineNotify             = 28,       //通知     用户上线

    RecDownLineNotify           = 29,       //通知     用户下线

    ReqWorldChat                = 30,       //请求发送世界聊天
    RecWorldChat                = 31,       //推送     发送世界聊天

    RecWorldChatNotify          = 32,       //通知     世界聊天

    ReqFriendChat               = 33,       //请求发送个人聊天
    RecFriendChat               = 34,       //推送     发送个人聊天

    RecFriendChatNotify         = 35,       //通知     个人聊天

    /// <summary>
    /// The blacklist pairs continue the +1 rule: 36 → 37, 38 → 39 and 40 → 41.
    /// </summary>
    ReqPullFriendBlack          = 36,       //请求创建黑名单
    RecPullFriendBlack          = 37,       //通知     黑名单创建成功

    ReqPushFriendBlack          = 38,       //请求添加至黑名单
    RecPushFriendBlack          = 39,       //通知     添加至黑名单成功

    ReqFriendBlackList          = 40,       //请求黑名单列表
    RecFriendBlackList          = 41,       //通知     黑名单列表

    /// <summary>
    /// 42 is server-pushed with no request. 43 is a request with no reply code of its own.
    /// </summary>
    RecSystemBroadcastNotify    = 42,       //公告     跑马灯消息

    ReqSystemBroadcast          = 43,       //请求系统广播(GM)

    /// <summary>
    /// Authentication request 44 is answered by 45.
    /// </summary>
    ReqUserAuthentication       = 44,       //请求用户验证
    RecUserAuthentication       = 45,       //响应用户验证

    /// <summary>
    /// The answer to 46 has no code of its own; existing comments mark RecFriendChat as shared. 47
    /// is left unused, and offline records come back as 48.
    /// </summary>
    ReqFriendChatAck            = 46,       //请求好友聊天记录     //从数据库取出不在线玩家的聊天记录
                                            //RecFriendChat       通用

    RecFriendChatOffLineNotify  = 48,       //返回不在线玩家的消息记录

    /// <summary>
    /// 49 is unused. 50 is a separate broadcast code from the RecSystemBroadcastNotify marquee at
    /// 42.
    /// </summary>
    RecWorldBroadCast = 50,//(世界广播 走马灯)


}


/// <summary>
/// Separate numbering from WEBSOCKET_MSG_TYPE. 50 is REQ_GET_SEVER_LIST here but RecWorldBroadCast
/// there, so never cast a code from one enum to the other.
/// </summary>
public enum WEB_MSG_TYPE //http消息流水编号
{
    REQ_REG_NAME = 100, //推送姓名
    REQ_RAND_NAME = 102, //姓名重命名
    REQ_REG_DEVICE = 105, //推送设备号 gcname
    /// <summary>
    /// Every member is explicit, so line order has no effect. 101 listed after 105 changes nothing;
    /// only the numbers matter.
    /// </summary>
    REQ_LOGIN_WEB = 101, //登录
    REQ_ADD_ITEMS = 110, //添加多个物品
    REQ_SINGLEGAME_CHANGEMEMBER = 103, //VIP布阵
    REQ_ATTACK_DEFENCE_HEALTH = 104, //攻守血量设置

    REQ_UPLAOD_USERSAVE = 160, //上传usersave
    REQ_LOAD_USERSAVE = 161, //读取usersave
    REQ_PICK_CDKEY = 162, //领取cdkey奖励

    REQ_SAVE_LIST = 163, //存档列表
    REQ_UPLOAD_USERSAVE_BY_ID = 164, //通过创建时间点上传存档
    REQ_SAVE_USER_TAGS = 165, //可编辑玩家属性（暂时只修改了PlayerName）



    REQ_USER_LOGIN = 166, //用户登录
    REQ_USER_CHANGE_PWD = 167,//修改密码
    REQ_CHECK_ACCOUNTBIND = 168,//检查是否绑定帐号
    REQ_GET_INVITE_AWARD = 170, //领取注册奖励
    REQ_MARK_AS_SKILLED_PLAYER = 171, //标记c_changemember有存档号


    REQ_START_PVP = 504, //开始PVP的战斗
    REQ_RANK = 501, //排名
    REQ_ROBOT = 505, //机器人请求
    REQ_SEND_GAME_DATA = 1000, //基础数据上传
    REQ_GET_GAME_DATA = 1001, //基础数据获取
    REQ_SENDCOINDATA = 1002, //Coin数据上传
    REQ_GET_COIN_DATA = 1003, //Coin数据获取
    REQ_SEND_LEVEL_DATA = 1004, //LEVEL数据上传
    REQ_GET_LEVEL_DATA = 1005, //LEVEL数据获取
    REQ_SEND_DAILY_DATA = 1006, //DAILY数据上传
    REQ_GET_DAILY_DATA = 1007, //DAILY数据获取
    REQ_SEND_ACHIEVEMENT_DATA = 1008, //成就记录数据上传
    REQ_GET_ACHIEVEMENT_DATA = 1009, //成就记录数据获取
    REQ_SEND_WEAPON_DATA = 1010, //武器modle上传
    REQ_GET_WEAPON_DATA = 1011, //武器modle获取
    REQ_SEND_CHARACTER_DATA = 1012, //CARD数据上传
    REQ_GET_CHARACTER_DATA = 1013, //CARD数据获取
    REQ_SEND_USER_OTHER_INFO_DATA = 1014, //USERINFO数据上传
    REQ_GET_USER_OTHER_INFO_DATA = 1015, //USERINFO数据获取
    REQ_SEND_SYSTEM_DATA = 1016, //SYSTEM数据上传
    REQ_GET_SYSTEM_DATA = 1017, //SYSTEM数据获取
    /// <summary>
    /// Server-list codes use the 50s, below the 100-series account codes.
    /// </summary>
    REQ_GET_SEVER_LIST = 50, //服务器列表查询
    REQ_GET_REG_SERVER = 53, //分配一个服务器来注册（换服即原服注销，新服注册）
    REQ_GET_MRT_DATA = 502, //mrt  鼓舞
    REQ_PVP_CHANGE_MEMBER = 503, //PVP修改阵容
    REQ_GET_INTEGRAL_DATA = 600, //积分赛数据
    REQ_GET_USER_INTEGRAL_DATA = 601, //积分赛玩家数据
    REQ_JIFENSHAI_CHANGE_MEMBER = 602, //积分赛改变阵营
    REQ_BUY_INTEGRAL_ITEM = 603, //积分赛购买积分道具
    REQ_BUY_CHANNENGE_NUM = 604, //积分赛购买挑战次数
    REQ_RESET_INTEGRAL_SHOP = 608, //积分商店刷新
    REQ_INTEGRAL_ZHANBAO = 609, //存贮最近的15场战报
    REQ_PVP_AWARD = 507, //优先判胜率领取奖励
    REQ_PVP_INFO = 500, //Pvp信息请求
    REQ_INTEGRAL_RANK_AWARD = 606, //积分赛发放积分排行榜奖励
    REQ_INTEGRAL_DUANWEI_AWARD = 607, //积分赛发放段位奖励
    REQ_JIFENSHAI_GET_OPPONENT = 605, //积分赛请求对手列表
    REQ_JIFENSHAI_REFRESH_OPPONENT = 610, //积分赛刷新对手列表
    REQ_JIFENSHAI_RESULT = 612, //10.24积分赛客户端服务器积分校验
    REQ_EQUIP_UPGRADE_STEP = 1050, //洗练请求
    REQ_EQUIP_UPGRADE_LEVEL = 1051, //升级请求
    REQ_EQUIP_CHANGE_FASHION = 1053,//9.13更换时装
    REQ_EQUIP_FASHION = 1054, //9.13购买时装
    REQ_EQUIP_GAIN_FASHION = 1055, //9.13领取时装
    REQ_WUGONG_UPGRADE_LEVEL = 1200, //武学升级
    REQ_WUGONG_UPGRADE_STEP = 1201, //武学升阶
    REQ_CHANGE_WUGONG = 1202, //更换武功
    REQ_CARD_UPGRADE_STAR = 1300, //卡牌升星
    REQ_CHANGE_BATTLE_CARDS = 106, //更换四人小队
    REQ_USE_TILI = 107, //使用体力
    REQ_TILI_INFO = 108, //提取体力
    REQ_ADD_TILI = 109, //充值体力
    REQ_PVP_ROBOT_BATTLE_RESULT = 506, //机器人对战结果
    REQ_ADD_CONSUMPTION = 113, //消费消息
    REQ_RESET_NUM = 115, //刷新次数
    REQ_RECORD_SOLD_GIFTBAGS = 116, //记录售卖过的礼包
    REQ_RESET_SOLD_GIFTBAGS = 117, //重置售卖过的礼包
    REQ_PASS_LEVEL = 1100, //副本通关
    REQ_PASS_RESOURCE = 1101, //副本资源
    REQ_RESOURCE_LEVEL_INFO = 1102, //副本信息
    REQ_RESET_STAGE_NUM = 1103, //重置章节次数
    REQ_BEAUTY_SHUANGXIU = 1400, //美人双修
    REQ_BEAUTY_GIVE = 1401, //赠送礼品
    REQ_BEAUTY_RECEIVE_TILI = 1402, //领取美人体力
    REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD = 1403, //领取幸福度奖励
    REQ_BEAUTY_ADDSHUANGXIUCNT = 1404, //增加双修次数
    REQ_BEAUTY_RESETSHUANGXIUCNT = 1405, //重置双修次数
    REQ_BECOME_VIP = 1500, //成为VIP
    REQ_MAIL_LIST = 200, //根据Gcluster获取邮件列表
    REQ_PICK_MAIL_ATTACHMENT = 201, //领取邮件中的附件
    REQ_DEL_MAIL = 202, //删除邮件
    REQ_DEFAULT_MAIL = 203, //添加默认邮件。包括好友体力赠送。
    REQ_ADD_MAIL = 204, //添加礼品到邮件
    REQ_EXCHANGE_ITEM = 111, //兑换亲密度
    REQ_RECORD_DRQWED_GIFTS = 114, //记录领取礼物
    REQ_RESET_DRAWED_GIFTS = 118, //重置领取过的礼物
    REQ_COMBAT_POWER_RANK_LIST = 800, //战斗力排行榜
    REQ_COMBAT_POWER_PRAISE = 801, //战斗力点赞
    REQ_SERVER_CONTROL = 51, //服务器集群
    REQ_MAX_PAY_USER = 54, //上榜所需要的最低充值数
    /// <summary>
    /// 10001 and 10002 sit far outside the per-feature hundreds used by every other group.
    /// </summary>
    REQ_GET_WEEK_DAILY_REWARD = 10001, //领取累计奖励
    REQ_GET_WEEK_NOLOOP_DAILY_REWARD = 10002, //领取衍生端-累计奖励从属于同一个服务器
    REQ_FINISH_TASK_FLAG = 1500, //领取任务/日常成就奖励
    REQ_FINISH_DAILY_TASK_BOX_FLAG = 1501, //领取每日任务一个宝箱
    REQ_GAIN_HUODONG_XIAOHAO_GIFT = 1502,

    /// <summary>
    /// 镶嵌之求魂石嵌入玩家数据发送
    /// </summary>
    REQ_HUNSHI_XIANGQIAN = 1600,

    /// <summary>
    /// 镶嵌之卸下玩家数据发送
    /// </summary>
    REQ_HUNSHI_UN_PICK = 1601,

    /// <summary>
    /// 镶嵌之合成玩家数据发送
    /// </summary>
    REQ_HUNSHI_HECHENG = 1602,

    /// <summary>
    /// 镶嵌之获取玩家数据发送
    /// </summary>
    REQ_GET_HUNSHI = 1603,

    /// <summary>
    /// Cave-rush codes run unbroken from 1701 to 1719. A new cave-rush request continues at 1720.
    /// </summary>
    REQ_CAVE_RUSH_CHANGE_BATTLE_MEMBER = 1701,
    REQ_CAVE_RUSH_CONFIRM_BATTLE_MEMBER = 1702,
    REQ_CAVE_RUSH_CHANGE_ON_BATTLE_MEMBER = 1703,
    REQ_CAVE_RUSH_RESET = 1704,
    REQ_CAVE_RUSH_EXPLORE_DOOR = 1705,
    REQ_CAVE_RUSH_GO_TO_NEXT_LAYER = 1706,
    REQ_CAVE_RUSH_CHANGE_HP = 1707,
    REQ_CAVE_RUSH_OPEN_BOX = 1708,
    REQ_CAVE_RUSH_MOP_BATTLE = 1709,
    REQ_CAVE_RUSH_SELECT_LEVEL = 1710,
    REQ_CAVE_RUSH_GET_PACKAGE_REWARDS = 1711,
    REQ_CAVE_RUSH_USE_MOP_COIN = 1712,
    REQ_CAVE_RUSH_SAVE_BATTLE_INFO = 1713,
    REQ_CAVE_RUSH_ADD_RESET_COUNT = 1714,
    REQ_CAVE_RUSH_ADD_REWARDS = 1715,
    REQ_CAVE_RUSH_FLOOR_REWARD = 1716,
    REQ_CAVE_RUSH_UPDATE_BATTLE_LIST = 1717,
    REQ_CAVE_RUSH_CONVERT_TO_HP_PERCENT = 1718,
    REQ_CAVE_RUSH_GET_MESSBATTLE_REWARD = 1719,
    /// <summary>
    /// 点击兑换
    /// </summary>
    REQ_EXCHANGE_ACTIVITY_EXCHANGE = 1801,
    /// <summary>
    /// 通知服务器
    /// </summary>
    REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO = 1802,
    
    /// <summary>
    /// Fund codes run 1901–1903.
    /// </summary>
    REQ_FUND_ACTIVITY_BUY_FUND = 1901,            // 购买基金
    REQ_FUND_ACTIVITY_GET_FUND_REWARD = 1902,     // 领取基金奖励
    REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO = 1903,    // 更新基金存档
    RESP_FUND_ACTIVITY_LOAD_RESOURCE = 1904,      // 基金活动面板
    RESP_FUND_ACTIVITY_CLOSE = 1905,              // 基金活动关闭

    REQ_ADDELITE_DAILY_COUNT = 2001,           //购买英雄挑战次数
    
    // 多天登录活动 
    REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO = 2011,  // 更新存档
    REQ_MULTI_DAY_LOGIN_GET_REWARD = 2012,        // 领取奖励

    REQ_RESET_CHONGZHI_DATA = 2101, //重置充值信息当日充值 三大累计充值

    REQ_UNLOCK_BAOYI_CARD = 2201, //解锁宝衣卡牌

    REQ_CONTINUE_CHARGE_ACHIEVE_TASK = 2301, //领取连续充值任务成就(连续充钱的那个)
    REQ_CONTINUE_CHARGE_RESET = 2302, //重置连续充钱

    REQ_UNLOCK_LOVER = 2401, //解锁少女

    REQ_CARD_STEP = 2501, //卡牌突破
    
    REQ_BUY_VIP_GIFT_BAG = 2601, // 购买VIP礼包
    REQ_UPDATE_VIP_RESET_COUNT = 2602, // 更新Vip次数
  
    /// <summary>
    /// Lottery codes come in three runs: 2701–2705, 2710–2715, then 2721. 2706–2709 and 2716–2720
    /// are unused.
    /// </summary>
    REQ_LOTTERY_UPDATE_INTEGRAL = 2701,        // 女包 更新积分
    REQ_LOTTERY_GET_INTEGRAL_RANK_LIST = 2702, // 女包 获取排行榜
    REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL = 2703,    // 女包 本地更新积分
    REQ_LOTTERY_GET_INTEGRAL_REWARD = 2704,    // 女包 领取积分奖励
    REQ_LOTTERY_UPDATE_SAVE_INFO = 2705,       // 女包抽取的信息
    REQ_LOTTERY_GET_POOLID = 2710,        //女包 获取池子类型
    REQ_LOTTERY_OPEN_HUD = 2711,           // 打开抽奖时 发送消息
    REQ_LOTTERY_USELOTTERY = 2712,         // 使用抽奖券
    REQ_LOTTERY_LOTTERYSUCCESS = 2713,         // 成功抽取刷新池子
    REQ_LOTTERY_GET_RANKLIST = 2714,           // 获取积分榜单TOP3
    REQ_LOTTERY_USELOTTERY_LOCAL = 2715,     //女包 使用积分抽取
    REQ_LOTTERY_OPEN_WEAPON_HUD = 2721,        // 打开铸剑抽奖时 发送消息

    //皇宫系统发送消息
    REQ_PASS_ROYAL_DUEL_ONE_LAYER = 2801,  // 皇宫秘宝 进入下一层
    REQ_SAVE_ROYAL_DUEL_ENEMY_INFO = 2802, // 皇宫秘宝 保存敌人信息
    REQ_ROYAL_DUEL_USE_STAR = 2803,        // 皇宫秘宝 星数购买
    REQ_ROYAL_DUEL_ADD_BUFF = 2804,        // 皇宫秘宝 添加BUFF
    REQ_ROYAL_DUEL_CHANGE_MEMBER = 2805,   // 皇宫秘宝 修改角色
    REQ_ROYAL_DUEL_RANK = 2806,    // 皇宫秘宝 排行榜
    REQ_ROYAL_DUEL_USER_INFO = 2807,   // 皇宫秘宝 玩家信息
    REQ_ROYAL_DUEL_LOSE_LEVEL = 2808,          // 皇宫 失败层数
    REQ_ROYAL_DUEL_MOP_BATTLE = 2809, //皇宫秘宝的扫荡

    //元宝树
    REQ_SEND_SHAKEDATA = 2901,                //发送摇钱树的数据
    REQ_FINISH_SHAKE_TREE_BOX_FLAG = 2902,    //发送领取某个宝箱的数据
    REQ_FINISH_SHAKE_TREE_LEVELBOX_FLAG = 2903,    //发送领取某个通关奖励的数据
    REQ_SHAKETREE_RANK_LIST = 2904,    //发送领取摇钱树排行榜的数据
    REQ_OPEN_SHAKETREE = 2905,    //摇钱树首页发送的数据
    REQ_SEND_SHAKEDATA_FREE = 2906, //发送免费抽取摇钱树的数据
    REQ_USE_ZHAOCAITIE = 2907, //使用招财贴的数据
    
    // 侠客约会
    REQ_GETXIAYUAN_AWARD = 3001,
    
    // 好友系统
    REQ_FRIEND_INFO = 4001,
    /// <summary>
    /// HTTP friend codes 4001–4005 are unrelated to the socket friend messages, which live in
    /// WEBSOCKET_MSG_TYPE.
    /// </summary>
    REQ_EXCHANGE_HEADICON = 4002,
    REQ_EXCHANGE_HEADFRAME = 4003,
    REQ_UPLOAD_DATA = 4004,
    REQ_DOWNLOAD_DATA = 4005,
    
    // 节日掉落积分活动
    REQ_UPDATE_FESTIVAL_DROP_INTEGRAL = 4101,  //更新积分
    REQ_FESTIVAL_DROP_RANK_LIST = 4102,        //获取排行榜

    // World Boss 
    REQ_WORLDBOSS_ACTIVITYINFO = 5020,//获取世界Boss活动信息
    /// <summary>
    /// World-boss codes run 5020–5023.
    /// </summary>
    REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER = 5021,//获取Boss血量和击杀玩家 排行榜信息
    REQ_WORLDBOSS_LASTESTONEMINDAMAGELST = 5022,//获取最近一分钟的玩家伤害榜
    REQ_WORLDBOSS_UPLOADPLAYERDAMAGE = 5023,//玩家攻击Boss后发送数据
}

/// <summary>
/// Defines a closed list of named integer message codes. Only the first seven members carry
/// explicit values, 0 to 6, and each of those matches its position, so every later member simply
/// continues the count. REFRESH_DAOJU is 7 and the last member, REFRESH_SUPREMECARD, is 352, giving
/// 353 members with no two sharing a value. Because numbering follows declaration order, inserting
/// or removing a member shifts the value of every member after it. That matters wherever these
/// codes are stored, sent or compared as raw integers.
/// </summary>
public enum MSG_HUD
{
    /// <summary>
    /// The explicit 0 here and the explicit 1 on the next line equal the values the compiler would
    /// assign anyway, so dropping either assignment would leave every value unchanged.
    /// </summary>
    HAND_OPEN_HUD_OVER = 0,
    HAND_CLOSE_HUD_OVER = 1,

    /// <summary>
    /// Value 2. The explicit numbers stop at REFRESH_TJ_SIZE = 6, and from there each member is one
    /// more than the member above it.
    /// </summary>
    HUD_CHANGE_NEST_TITLE = 2,
    /// <summary>
    /// 加载级别场景完成
    /// </summary>
    LOAD_LEVEL_SCENE_FINISH = 3,
    /// <summary>
    /// 更新自己血条
    /// </summary>
    UPDATE_LIFE_BAR = 4,

    /// <summary>
    /// Value 5, right after UPDATE_LIFE_BAR at 4; the blank line between them does not create a gap
    /// in numbering.
    /// </summary>
    HIDE_LIFE_BAR = 5,

    /// <summary>
    /// 刷新体精技能，如分享状涵值
    /// </summary>
    REFRESH_TJ_SIZE = 6,

    /// <summary>
    /// 刷新道具面板
    /// </summary>
    REFRESH_DAOJU,

    /// <summary>
    /// 刷新元宝铜钱面板
    /// </summary>
    REFRESH_GOLD_AND_GEM,
    /// <summary>
    /// 刷新经验
    /// </summary>
    REFRESH_EXP,
    /// <summary>
    /// 刷新活力值
    /// </summary>
    REFRESH_ACTIVY_VALUE,
    /// <summary>
    /// 刷新材料
    /// </summary>
    REFRESH_MATERIALS,
    /// <summary>
    /// 刷新武器屑
    /// </summary>
    REFRESH_WEAPONSPOTS,
    /// <summary>
    /// 刷新物品
    /// </summary>
    REFRESH_ITEM,
    /// <summary>
    /// 刷新体力
    /// </summary>
    REFRESH_TILI,
    /// <summary>
    /// 刷新武器抽卡币
    /// </summary>
    REFRESH_WEAPON_COIN,
    /// <summary>
    /// 刷新换装抽卡币
    /// </summary>
    REFRESH_SKIN_COIN,
    /// <summary>
    /// 刷新武器物品
    /// </summary>
    REFRESH_WEAPON,
    /// <summary>
    /// 刷新体精相神识
    /// </summary>
    REFRESH_SANSHENGSHI,

    /// <summary>
    /// Value 19. The twelve documented refresh members above take 7 through 18, so adding one more
    /// among them would move this member to 20.
    /// </summary>
    HERO_DAMAGE_SHAKE_SCREEN,

    INIT_BATTLE_SKILL_BTN,

    POST_SERVER_STATE,

    Get_SERVER_STATE_SUCCESS,

    ADD_ROLE_CHARACTER,
    ADD_CHARACTER,
    CHARACTER_APPEAR_FINISH,
    ROLE_NORMAL_SKILL_END,
    ROLE_NORMAL_SKILL_MOVE,

    ROLE_NORMAL_SKILL_END_LINK,

    CHANGE_ROOM_STATE,

    ON_START_PVP,

    START_BATTLE,

    REALLY_GAME_START,

    CHARACTER_LOSE,
    /// <summary>
    /// Value 34, one past CHARACTER_LOSE at 33.
    /// </summary>
    CHARACTER_DIE,

    /// <summary>
    /// Value 35; the three documented members below it follow as 36, 37 and 38.
    /// </summary>
    START_BATTLE_COUNT_DOWN,

    /// <summary>
    /// 刷新玩家血量，包括角色头部的血量和乾坤图的自己血量
    /// </summary>
    UPDATE_HEALTH,

    /// <summary>
    /// 换击技能 -----退出 重连photon统一Hud
    /// </summary>
    PHOTON_CONNECT,

    /// <summary>
    /// PVP战斗准备接收玩家数据(就要用这个)
    /// </summary>
    BATTLE_READY_PLAYERDATA,

    BATTLE_PVP_RANK,

    PHOTON_DISCONNECT,
    PHOTON_DISCONNECTBYSERVER,

    WEB_NETWORK_ERROR,

    SEVERLIST_UPDATE,

    /// <summary>
    /// Value 44. The dashed comment line after it is not a member, so PVPMRT_UPDATA below continues
    /// at 45.
    /// </summary>
    PVPAWARD_TYPE,

 //---------------------------------------------------- PANEL_NETWORK
    /// <summary>
    /// 刷新PVP人物列表
    /// </summary>
    PVPMRT_UPDATA,

    /// <summary>
    /// 刷新积分战人物列表
    /// </summary>
    INTEGRALRANK_UPDATA,

    /// <summary>
    /// 刷新积分战个人数据
    /// </summary>
    USERINTEGRALDATA_UPDATA,

    /// <summary>
    /// 重置积分战商店数据
    /// </summary>
    RESET_INTEGRALSHOP,
    /// <summary>
    /// 刷新积分带斩(求援)血量
    /// </summary>
    INTEGRALZHANBAO_UPDATA,
    //---------------------------------------------------- WAR_BATTLE

    TRIGGER_SKILL,

    /// <summary>
    /// Value 51, after TRIGGER_SKILL at 50, which itself follows the five documented members that
    /// take 45 to 49.
    /// </summary>
    STOP_CHANGE_SYNC_MOVE_POS,

    UPDATE_SKILL_ENERGE_POINT,

    /// <summary>
    /// 在ai状态下会有可能收到这个
    /// </summary>
    ROLE_REC_CHAR_MOVE_MSG,
    /// <summary>
    /// Value 54, directly after the documented ROLE_REC_CHAR_MOVE_MSG at 53.
    /// </summary>
    PVP_AWARDS_GET,
    AWARDS_GET,
    HUD_Awards,

    CLOSE_HUD_CHANGE_MEMBER,
    CHANGE_MEMBER_SUCCESS,
    CHANGE_MEMBER_FAILED,

    INTEGRAL_SHOP_BUY_ITEM,
    SET_CHANGE_MEMBER,
    REQ_CHANGE_MEMBER,

    /// <summary>
    /// 获取到添加积分战对手信息后刷新界面
    /// </summary>
    JIFENSHAI_GET_OPPONENT,

    /// <summary>
    /// 打完战斗之后更新数据
    /// </summary>
    JIFENSHAI_BATTLE_RESULT,

    /// <summary>
    /// 重置积分战次数
    /// </summary>
    CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS,

    /// <summary>
    /// Value 66. The three documented members above take 63 to 65, and LEVEL_WAVE_TRIGGER_BY_PROXY
    /// on the next line is 67.
    /// </summary>
    LEVEL_WAVE_TRIGGER,
    LEVEL_WAVE_TRIGGER_BY_PROXY,

    /// <summary>
    /// 更换单机关卡出战人员成功
    /// </summary>
    SINGLEGAME_CHANGE_MEMBER_SUCCESS,

    /// <summary>
    /// Value 69, following the documented SINGLEGAME_CHANGE_MEMBER_SUCCESS at 68.
    /// </summary>
    OPEN_BUY_GEM_AND_GOLD,
    CLOSE_BUY_GEM_AND_GOLD,
    EQUIP_SELECT_EQUIP_ITEM,
    EQUIP_UPGRADE_LEVEL_SUCCESS,
    EQUIP_UPGRADE_STEP_SUCCESS,

    WUGONG_UPGRADE_LEVEL_SUCCESS,
    WUGONG_UPGRADE_STEP_SUCCESS,

    GET_WUGONG_SUCCESS,

    UPDATE_FIGHT_CAPACITY,

    BOSS_APPEAR_FINISH,

    CHARACTER_HIT_BY_ROLE,

    LIANJI_OVER,

    UPDATE_RESOURCE_LEVEL_DATA,
    ON_SELECT_CARD_ITEM,
    ON_SELECT_CARD_INFO,

    WUXUE_SELECT_WUXUE,
    WUXUE_CHANGCE_WUXUE_EQUIP,

    REQ_CHARACTER_CHANGE_GO_TO_BATTLE,
    UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE,
    UPDDATE_CARD_STAR,
    SPECIFICFUNTION_CONN_SUCCESS,

    ON_SELECT_ELITE_LEVEL,

    XIAKE_SELECT_SKILL,

    ADD_TILI_SUCCESS,

    REQUEST_FINISH,

    /// <summary>
    /// The four mail members run from 94 here to 97 for REFRESH_MAIL_REDPOINT, in the order listed.
    /// </summary>
    REFRESH_MAIL,    
    REFRESH_CURR_MAIL,
    REFRESH_ONE_MAIL,
    REFRESH_MAIL_REDPOINT,

    UPDATE_LOVE_MAJOR,
    UPDATE_LOVE_LIKING,
    UPDATE_LOVE_TILI,
    LOVE_GET_HAPINESS_REWARD_SUCCESS,

    UPDATE_RED_POINT,

    LOGIN_SUCCESS,

    REG_DEVICE_NAME_SUCCESS,

    EXCHANGE_ITEM_SUCCESS,

    COMBAT_POWER_RANK_SUCCESS,
    COMBAT_PRAISE_SUCCESS,

    REC_SERVER_CONTROL_SUCCESS,


    /// <summary>
    /// Value 109. The two blank lines above add nothing to the count, so this member sits directly
    /// after REC_SERVER_CONTROL_SUCCESS at 108.
    /// </summary>
    REC_SERVER_CONTROL_SUCCESS2,
    REC_SERVER_CONTROL_FAILED,

    /// <summary>
    /// 领取成功
    /// </summary>
    RECORD_DRAWGIFT_SUCCESS,
    /// <summary>
    /// 领取成功
    /// </summary>
    CLEAR_RECORD_DRAWGIFT_SUCCESS,

    /// <summary>
    /// 刷新花费
    /// </summary>
    REFRECH_COST_MONEY,

    /// <summary>
    /// 扫荡普通关卡成功
    /// </summary>
    MOPPING_ELITE_LEVEL_SUCCESS,
    /// <summary>
    /// vip减少刷新次数
    /// </summary>
    REDUCE_VIP_REFRESH_NUMBER,


    /// <summary>
    /// Value 116. The five documented members above occupy 111 to 115, and the extra blank lines
    /// around this one leave no gap.
    /// </summary>
    RESET_ELITE_LEVEL_LIMIT,



    RESET_SHUANGXIU_COUNT_SUCCESS,

    RESET_SOLD_GIFT_BAGS_SUCCESS,

    RECORD_SOLD_GIFT_BAGS_SUCCESS,

    //---------------------------------------------------------商品

    UPDATE_NEWSHOPITEM_DISPLAY,
    /// <summary>
    /// Value 121. The separator comment above is not a member, so UPDATE_NEWSHOPITEM_DISPLAY takes
    /// 120 and this member follows it.
    /// </summary>
    BUY_NEWSHOPITEM_SUCCESS,

 //--------------------------vip 
    

    ON_CLICK_ELITE_ITEM,


    /// <summary>
    /// 提升VIP
    /// </summary>
    UPDRAGE_USER_VIP,
    /// <summary>
    /// Value 124. ON_CLICK_ELITE_ITEM and UPDRAGE_USER_VIP above take 122 and 123 despite the
    /// separator and blank lines around them.
    /// </summary>
    GET_MONTH_CARD,
    REQING_WUXUE_FAST_MAX_LV,
    REQING_WUXUE_FAST_MAX_STEP,


    UNLOCK_SHUANGXIU_LOVER,
    VIP_REFRESH_REDUCE_COUNT,

    GET_NEW_CARD,
    ON_CLOSE_HUD_DUELING_COMOETITION,


    FIGHT_MODE_GAME_START,
    GET_WEEK_DAILY_REWARD_SUCCESS,

    GET_SERVER_TIME_SUCCESS,
    GET_SERVER_TIME_SUCCESS_TOSERVER,
    BUY_BY_RMB_SUCCESS,
    OPEN_HUD_LEVEL_RESULT,
    ADD_ITEMS_SUCCESS,
    FINISH_TASK_FLAG,
    FINISH_DAILY_TASK_BOX_FLAG,

    ONLY_SHOW_MAIN,

    ON_CLICK_GUIDE_BTN,
    ON_CLICK_GUIDE_BTN_NORMAL,
    TRIGGER_START_ONE_GUIDE,

    /// <summary>
    /// OPEN_HUD is 144, and CLOSE_HUD on the next line is 145.
    /// </summary>
    OPEN_HUD,
    CLOSE_HUD,

    OPEN_NEST_COMMON_PANEL,
    CLOSE_NEST_COMMON_PANEL,

    START_OPEN_NEST_PANEL,
    START_CLOSE_NEST_PANEL,
    NEST_PLAY_CLOUD_ANIM,

    ON_SELECT_MAILITEM,

    ON_SELECT_DAILYBOX,

    ON_END_PLOT,

    ON_TRIGGER_PLOT,

    //----------------------------------Battle
    CHANGE_CONTROL_MEMBER_SUCCESS,
    /// <summary>
    /// Value 156, after CHANGE_CONTROL_MEMBER_SUCCESS at 155 under the separator comment.
    /// </summary>
    LAST_HIT_SUCCESS,
    BUY_FULI_GIFT_SUCCESS,
    REQ_RANDOM_NAME_SUCCESS,
    /// <summary>
    /// Value 159; the LATER variant on the next line is 160, and the documented
    /// GET_SAVE_LIST_SUCCESS after it is 161.
    /// </summary>
    LOAD_USER_SAVE_SUCCESS,
    LOAD_USER_SAVE_SUCCESS_LATER,
    /// <summary>
    /// 服务端返回存档id
    /// </summary>
    GET_SAVE_LIST_SUCCESS,

    ADD_STATISTICS,
    CLEAR_STATISTICS,
    /// <summary>
    /// 修改密码接收成功
    /// </summary>
    CHANGE_USER_PWD_SUCCESS,

    GET_SHARE_AWARDS_SUCCESS,

    ULTRAL_SKILL_UI,
        /// <summary>
    /// 加载场景
    /// </summary>
    APPLICATION_LOAD_LEVEL,

    MARK_AS_SKILLED_PLAYER_SUCCESS,

    CLICK_MAO_XIAN,

    GAIN_FASHION,
    EQUIP_FASHION,
    /// <summary>
    /// 选择换装商店的item
    /// </summary>
    SELECT_FASHION_SHOP_ITEM,

    /// <summary>
    /// 刷新换装祈愿状态
    /// </summary>
    REFRESH_WPON_LOTTERY,

    /// <summary>
    /// Value 174; the two documented members above take 172 and 173.
    /// </summary>
    GET_SERVER_LIST_SUCCESS,
    /// <summary>
    /// 搭乘自己充钱多的玩家
    /// </summary>
    ON_MAX_PAY_USER,


   //--------------------------------------
    /// <summary>
    /// 收到忘过关的通知
    /// </summary>
    REQ_PASS_LEVEL_SUCCESS,

    TENCENT_LOGIN_NOTIFY,

    SHOW_WAIT_LOAD_PANEL,

    /// <summary>
    /// 选择宝石
    /// </summary>
    ON_SELECT_BAOSHI_ITEM,

    /// <summary>
    /// 熔炉刷新
    /// </summary>
    REFRESH_HUNSHI,

    /// <summary>
    /// 镶嵌成功
    /// </summary>
    XIANGQIAN_SUCCESS,

    /// <summary>
    /// 摘除魂石成功
    /// </summary>
    HUNSHI_UNPICK,

    /// <summary>
    /// 魂石合成
    /// </summary>
    HUNSHI_HECHENG,

    /// <summary>
    /// 其他等级开启，为了触发高保值推音
    /// </summary>
    AFTER_ON_SERVER_CONTROL,

    /// <summary>
    /// Value 185. It follows six documented members, from ON_SELECT_BAOSHI_ITEM at 179 to
    /// AFTER_ON_SERVER_CONTROL at 184. The CAVE_RUSH_ block runs from here to
    /// CAVE_RUSH_FIREWORKDS_END at 221.
    /// </summary>
    CAVE_RUSH_CHANGE_BATTLE_MEMBER,

    CAVE_RUSH_CHANGE_CUR_BATTLE_XIAKE,

    CAVE_RUSH_EXPLORE_DOOR,
    CAVE_RUSH_GO_TO_NEXT_LAYER,
    
    CAVE_RUSH_OPEN_CHANGE_BATTLE_MEMBER_LIST,
    CAVE_RUSH_OPEN_CHANGE_CURRENT_BATTLE_XIAKE,

    CAVE_RUSH_CHANGE_HP,

    CAVE_RUSH_OPEN_BOX,

    CAVE_RUSH_PLAY_FLASH_RED,

    CAVE_RUSH_PLAY_GOTO_NEXT_LAYER_ANIM,

    CAVE_RUSH_REFRESH_MOP_COIN,

    CAVE_RUSH_CLICK_ENEMY,

    CAVE_RUSH_SHOW_MOP_BATTLE_UI,

    CAVE_RUSH_REFRESH_WHEN_MOP_SUCCEED,
    CAVE_RUSH_REFRESH_WHEN_MOP_FAILED,

    CAVE_RUSH_MOP_COMPLETED,

    CAVE_RUSH_OPEN_BUY_MOP_COIN_PANEL,

    CAVE_RUSH_REFRESH_MOP_STATE,

    CAVE_RUSH_OPEN_GAME_OVER_PANEL,
     
    CAVE_RUSH_CONFIRM_PANEL_REFRESH_BTN_EXTRA_INFO,


    CAVE_RUSH_CONFIRM_PANEL_REFRESH_COST_NUM_INFO,
    CAVE_RUSH_CONFIRM_PANEL_REFRESH_REWARDS_INFO,
    CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO,
    
    CAVE_RUSH_REFRESH_RESET_TIMES,

    CAVE_RUSH_HINT_BEFORE_GO_TO_NEXT_LAYER,

    CAVE_RUSH_CACHE_RES,
    
    CAVE_RUSH_PLAY_REWARD_FLY_EFFECT,

    CAVE_RUSH_FLOOR_REWARD,
    CAVE_RUSH_UPDATE_FLOOR_UI,
    CAVE_RUSH_OPEN_CAVE_REWARD_PANEL,

    CAVE_RUSH_FORCE_SHOW_FLOOR_BOX,
    CAVE_RUSH_GUIDE_TO_NEXT_LAYER,
    CAVE_RUSH_MASK_ON_GOTO_NEXT_LAYER,
    CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_MOP,
    CAVE_RUSH_UPDATE_CHANGE_MEMBER_UI_FAKE_PLAYER,
    CAVE_RUSH_BEFORE_CLEAR_PACKAGE,
    CAVE_RUSH_FIREWORKDS_END,

    /// <summary>
    /// Value 222, the first member after the CAVE_RUSH_ block.
    /// </summary>
    BROADCAST_DRAW_CHARACTER,
    BROADCAST_BUY_GIFT_BAG_RMB,
    BROADCAST_BUY_GIFT_BAG_NORMAL,
    OPEN_HONGBAO_SUCCESS,
    BROADCAST_LOTTERY,
    FUND_ACTIVITY_REFRESH,
    FUND_ACTIVITY_USE_FUND_PACKAGE_ITEM,
    FUND_ACTIVITY_ON_GET_FUND_ITEM,
    REFRESH_ELITE_COUNT_SUCCESS,
    ON_SHARE_NOTIFY,
    UNLOCK_BAOYI_SUCCESS,
    HUODONG_XIAOHAO_GIFT,
    ON_OPEN_HUDLEVELMAP,
    REFRESH_EXCHANGE_MATERIALS,

    SHOW_REPAINT_PANELS,
    INVISIABLE_REPAINT_PANELS,
    REFRESH_CARD_STEP_MATERIALS,
    CARD_STEP_SUCCESS,
    VIP_ON_BUY_GIFT_BAG,
    VIP_REFRESH_VIP_EXP,
    REFRESH_HEROCARD,
    REFRESH_LOTTERY_INTEGRAL,
    REFRESH_LOTTERY_INTEGRAL_REWARD_PANEL,
    REFRESH_FESTIVAL_BTN,
    /// <summary>
    /// 刷新定情红利面板
    /// </summary>
    REFRESH_DINGQING_MATERIALS,

    /// <summary>
    /// Value 247; the documented REFRESH_DINGQING_MATERIALS above is 246.
    /// </summary>
    GET_WEEK_NOLOOP_DAILY_REWARD_SUCCESS,

    FIRST_CHARGE_UPATE_AFTER_BUY,
    FIRST_CHARGE_UPDATE_BTN_STATE,

    MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD,
    MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD,

    FAST_BUY_SUCCESS,
    REFRESH_XIAYUAN,
     REFRESH_HUDYAOQIANSHU_UI,//刷新摇钱树界面

     SHAKE_TREE_SUCCESS,//摇钱树成功

    ON_SELECT_SHAKETREEBOX,//选择摇钱树宝箱

    FINISH_SHAKETREE_BOX_FLAG,//完成摇钱树宝箱通知
    FINISH_SHAKETREE_LEVELBOX_FLAG,

    REFRESH_SHAKE_REDPOINT,//刷新摇钱树的红点
    REFRESH_SHAKETREE_ANIM,//刷新摇钱树播放动画


    /// <summary>
    /// Value 261, with GET_ROYAL_DUEL_RANK and REFRESH_ROYAL_STAR_ADD following as 262 and 263.
    /// </summary>
    PASS_ROYAL_DUEL_LAYER,
    GET_ROYAL_DUEL_RANK,
    REFRESH_ROYAL_STAR_ADD,

    //江湖夜话关卡的
    ROYALDUES_SAODANG_SUCCESS,
    ROYALDUES_FASTBATTLE_SUCCESS,

    ROYALDUES_SAODANGANINOTIFY_SUCCESS,
    ROYALDUES_FASTBATTLEANINOTIFY_SUCCESS,
    ROYALDUES_SHUXINGEANINOTIFY_SUCCESS,

    ROYALDUES_RESULT_SUCCESS,
    ROYALDUES_EVENT_SELECT_SUCCESS,
    ROYALDUES_EVENTPOP_SUCCESS,

    /// <summary>
    /// Value 272. The members starting with ACCESSORY run from here to
    /// ACCESSORY_AWAKEFXNOTIFY_SUCCESS at 307, and the blank lines inside that run leave no gaps.
    /// </summary>
    ACCESSORY_UPGRADE_LEVEL_SUCCESS,
    ACCESSORY_EQUIP_SUCCESS,
    ACCESSORY_UNEQUIP_SUCCESS,
    ACCESSORY_EXCHANGE_SUCCESS,/////兑换
    ACCESSORY_SELL_SUCCESS,
    ACCESSORY_SELLPREVIEW_SUCCESS,
    ACCESSORY_SYNTHESIS_SUCCESS,
    ACCESSORY_GET_SUCCESS,
    ACCESSORY_QUENCH_SUCCESS,//淬火
    ACCESSORY_RESTQUENCH_SUCCESS,//强制重铸
    ACCESSORY_SMELT_SUCCESS,//熔炼  
    ACCESSORY_RENEWAL_SUCCESS,//重铸
    ACCESSORY_SMELTPREVIEW_SUCCESS,//选出来随机的炼魂
    ACCESSORY_RENEWALPREVIEW_SUCCESS,//选出来随机的重铸
    ACCESSORY_SELECT_SUCCESS,
    ACCESSORYFRAGMET_SELECT_SUCCESS,
    ACCESSORYFRAGMET_GET_SUCCESS,
    ACCESSORY_SHOWSYNPANEL_SUCCESS,
    ACCESSORY_CLOSEHECHENG_SUCCESS,
    ACCESSORY_UPDATAZDL_SUCCESS,
    ACCESSORY_SHOWLEVELLABLE_SUCCESS,
    ACCESSORY_UNFILTER_SUCCESS,
    ACCESSORY_ADDQUENCH_SUCCESS,//添加一倍淬火材料

    ACCESSORY_REFINESUCCESS_SUCCESS,//精炼
    ACCESSORY_AWAKE_SUCCESS,//觉醒
    ACCESSORY_JINGJIE_SUCCESS,//进阶
    ACCESSORY_SELECTJINGJIE_SUCCESS,

    ACCESSORY_DOWNATTACK_SUCCESS,//降属性
    ACCESSORY_DOWNDEFANSE_SUCCESS,
    ACCESSORY_DOWNLIFE_SUCCESS,
    ACCESSORY_UPATTACK_SUCCESS,//提属性
    ACCESSORY_UPDEFANSE_SUCCESS,
    ACCESSORY_UPLIFE_SUCCESS,
    ACCESSORY_SURE_SUCCESS,//炼魂坤图上的确认按钮
    ACCESSORY_CLEARFXOBJ_SUCCESS,
    ACCESSORY_AWAKEFXNOTIFY_SUCCESS,
    BAG_OPEN_TREASURE_BOX,

    BAG_GET_MULTI_REWARDS,

    REFRESH_HEROTOKEN,

    /// <summary>
    /// Value 311. The LOTTERY_ members run through LOTTERY_SHOW_BUTTONS at 321, with
    /// REFRESH_NEWLOTTERY_UI at 317 among them.
    /// </summary>
    LOTTERY_ANIM_PLAYNEXT,
    LOTTERY_ANIM_SHOWREWARDSPANEL,
    LOTTERY_SHOW_ITEM_END_ONE,
    LOTTERY_SHOW_ITEM_END_TEN,
    
    LOTTERY_ANIM_FEICHU_OVER,
    LOTTERY_ANIM_FEICHU_SHOWITEM,

    REFRESH_NEWLOTTERY_UI,

    LOTTERY_MOVE_BUTTONONE,//放在尺寸调整上面
    LOTTERY_MOVE_BUTTONTEN,
    LOTTERY_MOVE_BUTTONDEFAULT,
    LOTTERY_SHOW_BUTTONS,
    /// <summary>
    /// Value 322. The eight Weapons members run from 322 to 329, with Weapons_RefreshForg_SUCCESS
    /// last.
    /// </summary>
    WeaponsPolish,	//武器淬炼
    WeaponsForg,		//武魂锻造
    WeaponsActive,   //武器激活
    Weapons_Polish_SUCCESS,//武器淬炼成功
    Weapons_Forg_SUCCESS,// 武魂锻造成功
    Weapons_Active_SUCCESS,// 武器激活成功
    Weapons_HeCheng_SUCCESS,//武器合成成功
    Weapons_RefreshForg_SUCCESS,//强制重铸成功

    Finish_SevenDayCele_Flag,//完成七日狂欢通知

    VERSION_CHECK,

    PLAY_NEXT_POPHUD,

    CHANGE_PWD_SUCCESS,
    EXCHANGE_HEAD_SUCCESS,//商城

    AIR_WALL_ON_CREATED,

    /// <summary>
    /// Value 336. The GET_FRIEND members run to 340, and FIND_FRIEND_INFO is 341.
    /// </summary>
    GET_FRIENDLIST,//获取好友
    GET_FRIENDRECOMMENDLIST,//获取推荐好友
    GET_FRIENDBLACKLIST,//获取黑名单
    GET_FRIENDAPPLYLIST,//获取邀请列表
    GET_FRIENDLIKELIST,//获取逍遥盘列表
    FIND_FRIEND_INFO,//查找好友

    REQ_FRIEND_LIKE,//赠送逍遥盘
    PULL_FRIEND_BLACK,//拉黑好友

    REQ_SEND_CHATMSG_SUCCESS,//消息返回
    REQ_SEND_WORLD_CHATMSG_NOTICE,//发送世界消息
    REQ_SEND_WORLD_CHATMSG,//发送世界消息成功
    REQ_SEND_SYSTEM_GONGGAO,//收到系统公告

    REQ_SEND_FRIEND_CHATMSG,//私聊

    FESTIVAL_DROP_REFRESH_EXCHANGE_ITEM,

    SHOP_UPDATE,
    UPDATE_RECORDDAMAGEVALUE,    
    /// <summary>
    /// Last member, value 352. The trailing comma after it is legal C# and does not add a member.
    /// </summary>
    REFRESH_SUPREMECARD,
}

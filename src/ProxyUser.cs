/*
 * Keeps one shared player-account object: login identity, server choice, team data, the saved
 * network key, and a large set of fields for each pending request or cached server reply. Callers
 * reach it through the lazily created Instance. Init builds the statistics object and the two
 * sub-proxies, runs the base setup, and creates the request timer. AddListener then subscribes
 * handlers to the Broadcast message bus, one per server reply type, and asks several other
 * singletons to register their own. AddListener reads fields that only Init fills, so Init has to
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening.Core;
using System;

public partial class ProxyUser : ProxyBase
{
    #region PVP账户参数

    /// <summary>
    /// Init creates this only when it is still null, so an instance assigned beforehand is kept,
    /// but it is still re-initialised through its own Init.
    /// </summary>
    public PxHunShi PxHunShi;

    /// <summary>
    /// Handled the same way as PxHunShi: created in Init only if null, then always initialised, and
    /// later asked to register its listeners.
    /// </summary>
    public PxHuoDong PxHuoDong;

    /// <summary>
    /// Replaced with a new UserStatistics on every Init call, so counts held by an earlier instance
    /// are dropped. It stays null until the first Init.
    /// </summary>
    private UserStatistics _userStatistics;
    /// <summary>
    /// Read-only from outside; only Init can swap the underlying object.
    /// </summary>
    public UserStatistics UserStatistics { get { return _userStatistics; } }

    public string DeviceId; //设备Id

    /// <summary>
    /// Starts at -1 before any account id is known. The setter below stores any value without range
    /// checks.
    /// </summary>
    private int _userId = -1; //服务器账户Id

    public int UserId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    /// <summary>
    /// Starts as an empty string rather than null, so string operations on it are safe before a
    /// name is assigned.
    /// </summary>
    private string _name = string.Empty;

    private string _nickName = string.Empty;

    //登录秘钥
    private string _networkKey;

    /// <summary>
    /// Lazily backed by persistent storage. The getter falls back to the stored value while the
    /// field is null. The setter writes storage and the field together, so the in-memory key and
    /// the saved key stay in step.
    /// </summary>
    public string NetworkKey
    {
        get
        {
            // on a restart the key is the one saved last
            if (_networkKey == null)
            {
                // Storage is keyed by the enum member's name string, so renaming
                // PlayerPrefsEnum.ReqKey would orphan keys saved under the old name. With the null
                // default, a missing entry leaves the field null, and every later read queries
                // storage again until a value is set.
                _networkKey = PlayerPrefsUtil.GetString(PlayerPrefsEnum.ReqKey.ToString(), null, false);
            }
            return _networkKey;
        }
        set
        {
            // Storage is written before the cache field. Setting the property changes the key that
            // a later run will start with, not just the current session's.
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.ReqKey.ToString(), value, false);
            _networkKey = value;
        }
    }

    //服务器Id
    protected int serverId;

    /// <summary>
    /// Plain wrapper over the protected serverId field, which derived code can also write directly
    /// without going through this setter.
    /// </summary>
    public int ServerId
    {
        get { return serverId; }
        set { serverId = value; }
    }

    /// <summary>
    /// Null until assigned; nothing here fills it from the server.
    /// </summary>
    private string _serverName;
    public string ServerName
    {
        get { return _serverName; }
        set { _serverName = value; }
    }
    #endregion

    /// <summary>
    /// 角色Id 按职业排序 战士 刀客 燕云 乐师 如意 唐门
    /// </summary>
    public int[] CharId;

    //队伍和阵源数据
    public FightTeam FightTeam;
    /// <summary>
    /// Backing field for the Instance property; it is set once on the first read and never cleared
    /// by the shown code.
    /// </summary>
    private static ProxyUser _instance;

    /// <summary>
    /// 上次进入的关卡Id
    /// </summary>
    public int LastEnterLevelId;

    /// <summary>
    /// Unlike the Rec fields below it, this one is protected, so derived types can read it. It is
    /// null until a reply is stored.
    /// </summary>
    protected RecLogin recLogin;
    /// <summary>
    /// Defaults to false; nothing in the shown code sets it.
    /// </summary>
    public bool hasLogin;
    public RecRank RecRank;
    public RecPVPInfo RecPVPInfo;
    public RecGetMrtData RecGetMrtData;
    public RecPVPAward RecPVPAward;
    public RecGetIntegralData RecGetIntegralData;
    public RecGetUserIntegralData RecGetUserIntegralData;
    public RecResetIntegralShop RecResetIntegralShop;
    public RecIntegralZhanBao RecIntegralZhanBao;
    public RecIntegralRankAward RecIntegralRankAward;
    public RecIntegralDuanWeiAward RecIntegralDuanWeiAward;
    /// <summary>
    /// One of the few request flags with an initialiser: it starts true, while the other bool
    /// fields here start false.
    /// </summary>
    private bool _reqingPVPInfoErrorTip = true;
    /// <summary>
    /// These three card lists are created empty at construction, so code can add to them without a
    /// null check. The dictionaries further down have no initialiser and stay null until assigned.
    /// </summary>
    private List<CardInfo> ReqPvpCardInfos = new List<CardInfo>();
    private List<CardInfo> ReqSingleCardInfos = new List<CardInfo>();
    private List<CardInfo> ReqJiFenShaiCardInfos = new List<CardInfo>();
    /// <summary>
    /// The _req and _reqing fields from here on take their type defaults (0, false or null) unless
    /// an initialiser is shown.
    /// </summary>
    private int _reqEquipUpgradeLevel;
    private int _reqEquipUpgradeId;
    private bool _reqingEquipUpgradeLevel;
    private int _reqEquipStepId;
    private int _reqEquipStepOldId;
    private bool _reqingEquipStep;
    private int _reqWuGongUpgradeLevel;
    private int _reqWuGongUpgradeId;
    private int _reqWuGongUpgradeOldId;
    private bool _reqingWuGongUpgradeLevel;
    private bool _reqingWuGongUpgradeLveelOneKey;
    private int _reqWuGongStepId;
    private int _reqWuGongStepOldId;
    private bool _reqingWuGongStep;
    private bool _reqingWuGongStepOneKey;
    private int _reqChangingWuGongId;
    private bool _reqChangingWuGongIsEquip;
    /// <summary>
    /// Null until assigned, unlike the lists in this class that carry initialisers.
    /// </summary>
    private Dictionary<AttrType, float> tAttrDic;
    private GiftBagData _reqingBuyIntegralShopItem;
    public RecJiFenShaiGetOpponent RecJiFenShaiGetOpponent;
    public List<WuGongData> ShowUnlockWuGongDatas = new List<WuGongData>();
    private int _tempInt;
    private int[] _tempIntArray;
    /// <summary>
    /// Explicitly set to Vector3.zero, which equals the default for the struct; it holds x, y and z
    /// as floats.
    /// </summary>
    private Vector3 _reqMeasurements = Vector3.zero;
    private int _reqLevelPassLevelId;
    private StageProgress _reqStageInfo;
    private int _reqingPassLevelAddCount;
    private bool _reqingMopping;
    private bool _isCaveRushLevelPass;
    /// <summary>
    /// Starts null, whereas LevelRewardItemDatas on the next line starts as an empty list, so reads
    /// of this dictionary need a null check.
    /// </summary>
    private Dictionary<int, int> _rewardsDic;
    public List<LevelRewardItemData> LevelRewardItemDatas = new List<LevelRewardItemData>();
    public RecResourceLevelInfo RecResourceLevelInfo;
    private bool _reqingGoToBattle;
    private int _reqingGoToBattleCharacter;
    private int _reqingCardUpgradeStarId;
    private int _reqingCardUpgradeStar;
    private bool _reqingCardUpgradeNew;
    private int _reqingCardStepId;
    private int _reqingCardStepLevel;
    private bool _reqingToNeedRecover;
    private int _reqingUseTiLi;
    /// <summary>
    /// Starts true, so the default state is the enabled one until something clears it.
    /// </summary>
    private bool _playFx = true;
    private int reqingMajorLoveId;
    private int reqingMajorRemindCount;
    private int reqingMajorHappiness;
    private int _reqingMajorCount;
    private bool _reqingMajorOneKey;
    private LoveData _reqingMajorLoveData;
    private int reqingLikingLoveId;
    private int reqingLikingValue;
    private int _unlockingLoveId;
    private int _reqingGetTiLiIndex;
    private int _reqingGetTiLiGoldCost;
    private int reqingHappinessAwardId;
    private int reqingHappinessAwardLoveId;
    private DailyTaskData _reqingFinishTaskData;
    private int _reqingFinishDailyTaskBoxId;
    /// <summary>
    /// Held as a field, so only one device callback is kept at a time; assigning a new one replaces
    /// the previous one.
    /// </summary>
    private Callback _reqDeviceCallback;
    private RecCheckAccountBind _recCheckAccountBind;
    private RecRegName _recRegName;
    /// <summary>
    /// Static, so it is shared by every ProxyUser object and outlives the singleton's own fields.
    /// It is null until something assigns it.
    /// </summary>
    public static Action m_AddMailCallback;
    private bool _getServerLstOldUser;
    public RecGetRegSeverList RecServerList;
    /// <summary>
    /// Created empty at construction; keys and values are both ints, so it maps one integer id to
    /// another.
    /// </summary>
    public Dictionary<int, int> RecServerIdDict = new Dictionary<int, int>();
    public List<string> MaxPayUserList;
    private List<int> _maxPayUserMingCiList;
    public Callback RmbSuccessCallback;
    /// <summary>
    /// Starts at 1f; nothing here changes it.
    /// </summary>
    public float RmbDiscount = 1f;
    public List<BuyData> cachedPayItemList = new List<BuyData>();
    /// <summary>
    /// Preset with two fixed entries. Because it is a public mutable list, other code can add to or
    /// remove from it at runtime.
    /// </summary>
    public List<int> fundBuyDataIDList = new List<int>() { 46, 47 };
    public bool addConsumptionDirectly;
    public string ExChangeItemTip;
    private Dictionary<int, int> _deductItem;
    private Dictionary<int, int> _gainItem;
    private bool _hasReqServerControl;
    /// <summary>
    /// Only assigned in Init, from TimerMgr, so it is null before Init runs, and each Init call
    /// replaces it with a new timer.
    /// </summary>
    private NewTimer _reqServerTimer;
    private RecServerControl _recServerControl;
    private int m_GetInfoByServerID;
    private int _reqingLotteryId;
    private int _reqingLotteryGiftId;
    private bool _reqingLotteryWeapon;
    private int _resetDGLotteryId;
    private int _reqingCostMoney;
    private int _addProgress;
    private BuyData _payItem;
    private VipRefreshType _reduceRefreshType;
    private int _reduceCount;
    private int _reqingResetStageLimitLevelId;
    private int _reqResetStageCostGold;
    private int _reqingJiFenShaiChallengeCountValue;
    private Callback _reqingJFSChallSuccessCb;
    private Action<int> _reqingJFSChallFailedCb;
    private int _reqingGiftBagId;
    private List<GiftBagType> _reqingResetSoldGiftBags = new List<GiftBagType>();
    public List<string> RandomNames;
    public RecCombatPowerRankList RecCombatPowerRankList;
    private int _praiseUid;
    public int Popularity;
    private bool _handleWuGongEnterQueue;
    private int _reqingGetWeekDailyRewardFlag;
    private int _reqingGetWeekNoLoopDailyRewardFlag;
    private bool _hasGetServerTime;
    public RecUserLogin RecUserLogin;
    private string _loginPassword;
    private bool _reqingUserLoginTips;
    private bool _needCloseWaitHud;
    public RecLoadUserSave RecLoadUserSave;
    private bool _tips;
    private bool _reqUploadUserSaveTip;
    public RecSaveList RecSaveList;
    private string _reqingSaveUserTagsKey;
    private string _reqingSaveUserTagsValue;
    private bool _reqMarkOldPlayerTip;
    /// <summary>
    /// The only request counter here with a non-zero start value, 3.
    /// </summary>
    private int _eliteAddCount = 3;
    /// <summary>
    /// Copied from Common.HandUploadUserSaveDuration when the object is constructed. Being a public
    /// field, it can be changed afterwards without affecting that source value.
    /// </summary>
    public float UploadUserSaveTiming = Common.HandUploadUserSaveDuration;
    private int _reqingEquipFashionId;
    private ItemType _reqingEquipItemType;
    private int _reqingEquipCardId;
    private int _reqingGainFashionId;
    /// <summary>
    /// Starts as ItemType.Weapon rather than the enum's zero value; the cost item type two lines
    /// below does the same.
    /// </summary>
    private ItemType _reqingGainFashionItemType = ItemType.Weapon;
    private int _reqingCostGainFashionValue;
    private ItemType _reqingCostGainFashionItemType = ItemType.Weapon;
    /// <summary>
    /// Starts true, like _reqingPVPInfoErrorTip.
    /// </summary>
    private bool _reqingGainFashionTip = true;
    public bool NeedClearHuoDongChongZhiMoney;
    public bool NeedClearHuoDongXinShouChongZhiMoney;
    /// <summary>
    /// Both index lists start empty, so callers can append to them straight away.
    /// </summary>
    public List<int> NeedClearChongZhiActIndexList = new List<int>();
    public List<int> NeedClearContinueChargeActIndexList = new List<int>();
    private ReqResourceLevelInfo _reqResource;
    private int _reqingChongZhiIndex;
    private int _reqUnlockBaoYiCardId;
    private int _costItemId;
    private int _needNum;

    /// <summary>
    /// Creates the object with new ProxyUser() on the first read and returns that same object on
    /// every later read. The getter does not call Init or AddListener, so callers must run those
    /// themselves, in that order.
    /// </summary>
    public static ProxyUser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyUser();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Order inside Init: statistics are always recreated, the sub-proxies are created only if
    /// missing but always initialised, base.Init runs next, and the request timer is obtained last.
    /// Calling Init twice replaces both the statistics object and the timer.
    /// </summary>
    public override void Init()
    {
        _userStatistics = new UserStatistics();
        if (PxHunShi == null)
        {
            PxHunShi = new PxHunShi();
        }
        // Init is called whether or not the object was just created, so a reused PxHunShi is reset
        // through its own Init as well.
        PxHunShi.Init();

        if (PxHuoDong == null)
        {
            PxHuoDong = new PxHuoDong();
        }
        PxHuoDong.Init();
        // Runs after the sub-proxies exist, so both are already set up by the time the base
        // initialisation executes.
        base.Init();

        // The timer comes from the shared TimerMgr singleton; this is the only place
        // _reqServerTimer is assigned.
        _reqServerTimer = TimerMgr.Instance.GetNewTimer(true);
    }

    //监听
    public override void AddListener()
    {
        //世界boss
        Singleton<ProxyWorldBoss>.Instance.AddListener();
        // PxHunShi, PxHuoDong and _userStatistics are dereferenced directly, so AddListener throws
        // NullReferenceException if Init has not run first.
        PxHunShi.AddListener();
        PxHuoDong.AddListener();
        _userStatistics.AddListener();
        //pvp
        //广播世界聊天
        Broadcast.BroadcastMsg.Instance.AddListener<WebSocketMsgBase>(WEBSOCKET_MSG_TYPE.RecWorldBroadCast.ToString(), _worldBroadCastTips);
        //Test Id
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_TEST.MSG_TEST_USER_ID.ToString(), OnTestUserId);
        // Typed listener: the generic argument, here int[], has to match the payload type the
        // sender broadcasts under the same message name.
        Broadcast.BroadcastMsg.Instance.AddListener<int[]>(MSG_TEST.MSG_TEST_CHAR_ID.ToString(), OnTestCharId);
        // Same pattern as the line above, with a FightTeam payload.
        Broadcast.BroadcastMsg.Instance.AddListener<FightTeam>(MSG_TEST.MSG_TEST_FIGHT_TEAM.ToString(), OnTestFightTeam);
        //登录成功
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(), OnLogin);
        // Each server reply is routed by the string name of its WEB_MSG_TYPE member. Every handler
        // receives the base RecWebBase, so renaming an enum member changes the key that the sender
        // and this listener must agree on.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RANK.ToString(), OnRecRank);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_MRT_DATA.ToString(), OnRecMrt);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA.ToString(), OnRecIntegral);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA.ToString(), OnRecUserIntegralData);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP.ToString(), OnRecResetIntegralShop);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO.ToString(), OnRecIntegralZhanBao);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_AWARD.ToString(), OnRecPVPAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_INFO.ToString(), OnRecPVPInfo);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD.ToString(), OnRecIntegralRankAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD.ToString(), OnRecIntegralDuanWeiAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER.ToString(), OnPvpChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER.ToString(), OnJiFenShaiChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_INTEGRAL_ITEM.ToString(), OnBuyIntegralShopItem);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT.ToString(), OnJiFenShaiGetOpponent);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT.ToString(), OnJiFenShaiRefreshOpponent);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SINGLEGAME_CHANGEMEMBER.ToString(), OnSingleGameChangeMember);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_LEVEL.ToString(), OnEquipUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_UPGRADE_STEP.ToString(), OnEquipStep);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL.ToString(), OnWuGongUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP.ToString(), OnWuGongStep);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_START_PVP.ToString(), OnStartPvp);
        // Last of the PVP, ranking, equipment and skill reply handlers; the stage reply handlers
        // follow below.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH.ToString(), OnAttackDefenceHealth);
        ///关卡通关
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_LEVEL.ToString(), OnReqPassLevel);
        // Resource-stage information and resource-stage completion use two separate message types
        // and two separate handlers.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString(), OnReqResourceLevelInfo);
        // Registered right after the resource-info handler; these two listen for different message
        // types.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_RESOURCE.ToString(), OnPassResource);
        ///更换战斗卡牌
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_WUGONG.ToString(), OnWuGongChange);
        //更换5张战斗卡牌，相克
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHANGE_BATTLE_CARDS.ToString(), OnChangeBattleCards);

        //卡牌升星
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_UPGRADE_STAR.ToString(), OnCardUpgradeStar);

        //添加体力
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_TILI.ToString(), OnAddTiLi);

        //使用体力
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_USE_TILI.ToString(), OnUseTiLi);


        //双休
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_SHUANGXIU.ToString(), OnMajor);
        //喜爱
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_GIVE.ToString(), OnLiking);
        //领取体力
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_TILI.ToString(), OnLoveGetTiLi);
        //领取幸福度奖励
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RECEIVE_HAPPINESS_AWARD.ToString(), OnLoveHappinessReward);
        ///设备注册账号
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_DEVICE.ToString(), OnRegDevice);
        //注册名字
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), OnRegName);
        //使用道具
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ITEM.ToString(), OnExchangeItem);
        //请求战力排行列表
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST.ToString(), OnRecCombatPower);
        //请求战力排行赞
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE.ToString(), OnPraise);
        //系统设置
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SERVER_CONTROL.ToString(), OnServerControl);
        //添加已领取礼包记录
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS.ToString(), OnRecordDrawGifts);
        //重置已领取礼包记录
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS.ToString(), OnResetDrawedGifts);
        //玩家累积消费
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_CONSUMPTION.ToString(), OnAddConsumption);
        //重置玩家次数
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_NUM.ToString(), OnResetNum);
        //重置玩家关卡相关次数
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_STAGE_NUM.ToString(), OnResetStageNum);
        //重置双修次数
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BEAUTY_RESETSHUANGXIUCNT.ToString(), OnResetShuangXiuCtn);
        // 添加已售出礼包
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS.ToString(), OnRecordSoldGiftBags);
        //重置玩家已售出礼包
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_SOLD_GIFTBAGS.ToString(), OnResetSoldGiftBags);
        //领取周奖励
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_DAILY_REWARD.ToString(), OnGetWeekDailyReward);
        // The looping and non-looping weekly reward replies each have their own message type and
        // handler, matching the two separate _reqingGetWeek...Flag fields.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_WEEK_NOLOOP_DAILY_REWARD.ToString(), OnGetWeekNoLoopDailyReward);
        // The reply to a challenge-count purchase goes to OnAddJiFenShaiChallengeCount.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BUY_CHANNENGE_NUM.ToString(), OnAddJiFenShaiChallengeCount);
        //获取服务器时间成功
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), new Broadcast.Callback(OnGetServerTimeSuccess));
        // From here the registrations cover items, tasks, names, save upload and download, user
        // tags, login and invitations, with one handler per reply type.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_ITEMS.ToString(), OnAddItems);
        // Handlers are matched by message name, not by method name: replies of type REQ_BECOME_VIP
        // are delivered to OnFinishTaskFlag.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_BECOME_VIP.ToString(), OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_FINISH_DAILY_TASK_BOX_FLAG.ToString(), OnFinishDailyTaskBoxFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RAND_NAME.ToString(), OnRandomName);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOAD_USERSAVE.ToString(), OnLoadUserSave);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_LIST.ToString(), OnGetSaveList);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE.ToString(), OnUploadUserSave);
        // A CD-key redemption reply is routed like any other web reply, by its enum name string.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PICK_CDKEY.ToString(), OnPickCDKey);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_USER_TAGS.ToString(), OnSaveUserTags);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_USER_LOGIN.ToString(), OnUserLogin);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_INVITE_AWARD.ToString(), OnGetInviteAward);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER.ToString(), OnMarkAsSkilledPlayer);

        // The fashion group: REQ_EQUIP_CHANGE_FASHION goes to OnEquipChangeWeapon, and the
        // equip-fashion and gain-fashion replies each have their own handler.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_CHANGE_FASHION.ToString(), OnEquipChangeWeapon);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_FASHION.ToString(), OnEquipFashion);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EQUIP_GAIN_FASHION.ToString(), OnGainFashion);
        // Registered-server list, top-payer list and mail replies follow. REQ_ADD_MAIL is handled
        // by _OnReqAddMail.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GET_REG_SERVER.ToString(), OnGetRegServer);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MAX_PAY_USER.ToString(), OnMaxPayUser);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_DEFAULT_MAIL.ToString(), OnReqDefaultMail);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADD_MAIL.ToString(), _OnReqAddMail);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ADDELITE_DAILY_COUNT.ToString(), OnReqEliteDailyCount);
		//洞穴抽奖
		CaveRushReqUtils.Instance.AddListener();
        // From here on, several managers are asked to register their own listeners, alternating
        // with direct registrations on this class.
        Singleton<HuoDongFundManager>.Instance.AddListener();
        Singleton<HuoDongExchangeManager>.Instance.AddListener();
        Singleton<HuoDongMultiLoginManager>.Instance.AddListener();
        // Handles the reply that resets top-up activity data.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_RESET_CHONGZHI_DATA.ToString(), _OnResetChongZhiHuoDong);
        // Handles the reply to unlocking a card.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_UNLOCK_BAOYI_CARD.ToString(), _OnUnlockBaoYiCard);
        Singleton<HuoDongContinueChargeManager>.Instance.AddListener();
        // The card-step reply is registered here, well after the card star-upgrade handler above.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CARD_STEP.ToString(), OnRecCardStep);
        // Reached through its own static Instance, not through the generic Singleton wrapper.
        ProxyVip.Instance.AddListener();
        Singleton<HuoDongLotteryManager>.Instance.AddListener();
        // Reached through MonoSingleton and its lowercase instance member, unlike the
        // Singleton<T>.Instance calls around it.
        MonoSingleton<ProxyShakeTree>.instance.AddListener();
        Singleton<LotteryPoolManager>.Instance.AddListener();
        Singleton<ProxyBag>.Instance.AddListener();
        // Handles the reply to an account-bind check; _recCheckAccountBind is the field for that
        // reply.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CHECK_ACCOUNTBIND.ToString(), OnCheckAccountBindSuccess);
        Singleton<ProxyVersionCheck>.Instance.AddListener();
        Singleton<ProxyPopHud>.Instance.AddListener();
        Singleton<ProxyTraditionalLogin>.Instance.AddListener();
        Singleton<AirWallController>.Instance.AddListener();
        Singleton<ProxyFriend>.Instance.AddListener();
        // Last registration. Any listener added after this point would be subscribed only after
        // every manager above has registered its own.
        Singleton<HuoDongFesDropManager>.Instance.AddListener();
    }
}

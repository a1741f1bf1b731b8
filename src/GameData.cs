using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using DG.Tweening;


/// <summary>
/// 用户信息本类
/// </summary>
public class UserInfo
{
    protected string playerId = string.Empty;

    /// <summary> 玩家的账户Id(账户Id不可重复) </summary>
    public string PlayerId      // 玩家账户Id
    {
        get { return playerId; }
        set { playerId = value; }
    }
    public string Name;         // 玩家昵称

    protected string cachedName = null;    // 用于缓存已加密的用户名
    protected string nameShow = null;      // 用于显示解密之后的用户名

    /// <summary> 可显示的用户名，安全的 </summary>
    public string NameShow
    {
        get 
        {
            // The decoded name is recomputed only when Name changes. Each decode also sends an
            // update broadcast for this user.
            if (String.IsNullOrEmpty(cachedName) || !cachedName.Equals(Name))
            {
                cachedName = Name;
                nameShow = MemoryTools.jiema(cachedName);
                needUpdate = true;
            }
            return nameShow;
        }
    }

    public string Uid;          // 玩家的Id
    /// <summary> 发送通知表示自己需要刷新 </summary>
    protected bool needUpdate 
    { 
        set
        {
            // The value assigned is ignored; any assignment only sends this object on the channel
            // keyed by Uid. Uid must not be null at that point, or ToString() throws.
            BroadcastMsg.Instance.Broadcast<UserInfo>(Uid.ToString(), this);
        }
    }

    protected EncryptInt silver = 0;   // 玩家的铜钱数
    /// <summary> 玩家的铜钱数 </summary>
    public int Silver                       // 玩家的铜钱数
    {
        get
        {
            return silver;
        }
        set
        {
            // The broadcast goes out only on an actual change, so setting the same value again
            // stays silent.
            if (silver != value)
            {
                silver = value;
                needUpdate = true;
            }
        }
    }
    protected EncryptInt gold = 0;     // 玩家的金币数
    /// <summary> 玩家的金币数量 </summary>
    public int Gold                         // 玩家的金币数
    {
        get 
        {
            return gold; 
        }
        set 
        {
            if (gold != value)
            {
                gold = value;
                needUpdate = true;
            }
        }
    }
    protected EncryptInt wuMuCoin = 0; //玩家的梧木阴符数量
    /// <summary>
    /// 玩家的梧木阴符数量
    /// </summary>
    public int WuMuCoin
    {
        get
        {
            return wuMuCoin;
        }
        set
        {
            // Unlike Silver and Gold, changes to this value send no update broadcast.
            if (wuMuCoin != value)
            {
                wuMuCoin = value;
            }
        }
    }
    /// <summary> 体力 </summary>
    protected EncryptInt vigor;
    /// <summary> 体力 </summary>
    public int Vigor
    {
        get 
        {
            return vigor;
        }
        set
        {
            vigor = value;
        }
    }

    /// <summary> 喜欢度升级上限倍率 </summary>
    public const int LikingLvUpLimitRate = 2;
    /// <summary> 装备升级上限倍率 </summary>
    public const int EquipLvUpLimitRate = 2;

    private int lv = 1;                 // 玩家等级
    /// <summary> 上次计算等级时使用的经验 </summary>
    private EncryptInt _lastCalExp = 0;
    /// <summary> 上次计算得出的等级 </summary>
    private EncryptInt _lastCalLv = 1;
    /// <summary> 玩家等级，为保证安全这里尽可能不存储，根据exp计算得来 </summary>
    public int Lv
    {
        get
        {
            // A non-zero TestUserLevel overrides the level worked out from exp.
            if (ConfigManager.Instance.TestUserLevel != 0)
            {
                return ConfigManager.Instance.TestUserLevel;
            }
            else
            {
                // The level is cached against the exp it came from and recalculated only when Exp
                // changes. The lv field written by the setter is never read here.
                if (_lastCalExp != Exp)
                {
                    _lastCalLv = Common.CalculateLv(Exp);
                    _lastCalExp = Exp;
                }
                return _lastCalLv;
            }
        }
        set
        {
            lv = value;
        }
    }

    protected EncryptInt exp = 0;      // 玩家玩家经验
    /// <summary> 玩家的经验， 用于统计等级 </summary>
    public int Exp
    {
        get 
        {
            return exp; 
        }
        set 
        {
            if (exp != value)
            {
                exp = value;
                needUpdate = true;
            }
        }
    }

    /// <summary> 已装备的武功列表 </summary>
    public List<int> EquipedWuGong { get; set; } // 已装备的武功列表
    /// <summary> 出战卡牌 </summary>
    public List<int> BattleCards { get; set; }
    /// <summary> 总攻击力 </summary>
    public int Attack
    {
        get
        {
            return Mathf.RoundToInt(ProxyAttr.Instance.GetAttrValueByType(AttrDic, AttrType.Attack));
        }
    }
    /// <summary> 总防御力 </summary>
    public int Defence
    {
        get
        {
            return Mathf.RoundToInt(ProxyAttr.Instance.GetAttrValueByType(AttrDic, AttrType.Defence));
        }
    }
    /// <summary> 总血量 </summary>
    public int Health
    {
        get
        {
            return Mathf.RoundToInt(ProxyAttr.Instance.GetAttrValueByType(AttrDic, AttrType.Health));
        }
    }

    protected EncryptInt _TiLi = 0;     // 玩家的体力值
    /// <summary> 玩家的体力值 </summary>
    public int TiLi
    {
        get 
        {
            return _TiLi;  
        }
        set 
        {
            if (_TiLi != value)
            {
                _TiLi = value;
                needUpdate = true;
            }
        }
    }
    /// <summary> 七日庆典活动 </summary>
    public SevenDayCeleActivity SevenDayCeleActivity = new SevenDayCeleActivity();
    protected EncryptInt consumption = 0; // 玩家的总消费钻石数
    /// <summary> 玩家的总消费钻石数</summary>
    public int Consumption
    {
        get 
        {
            return consumption;
        }
        set 
        {
            if (consumption != value)
            {
                consumption = value;
            }
        }
    }
    public Dictionary<int, List<int>> DrawedGifts;         // 已经抽卡的gift
    /// <summary> 已售出的礼包 </summary>
    public List<int> SoldGiftBags;
    /// <summary> 重置次数 </summary>
    public Dictionary<int, EncryptInt> ResetCount;
    public Dictionary<int, EncryptInt> CardsStepInfo;      // 卡牌的强化级别， key卡牌Id，value = 卡牌的星级级别（从1开始，0表示没有这张卡）
    public Dictionary<int, EncryptInt> Cards;              // 卡牌信息， key=卡牌ID, value=Info
    public Dictionary<int, EncryptInt> Bag = new Dictionary<int, EncryptInt>();                // 背包， 以物品存取
    public int CurCard1;                                    // 当前卡牌一号位
    public int CurCard2;                                    // 当前卡牌二号位
    public int CurCard3;                                    // 当前卡牌三号位

    // 玩家的限时商品信息
    public Dictionary<int, List<LimitedGoods>> LimitedBag = new Dictionary<int, List<LimitedGoods>>();  //key=limitedType, value=个数， 以物品存取
    //玩家的装备信息
    public Dictionary<int, EncryptInt> Equip = new Dictionary<int, EncryptInt>();              //key=EquipPos,value=EquipId
    //记录玩家关卡信息
    public Dictionary<int, StageInfo> Stage = new Dictionary<int, StageInfo>();
    //记录玩家关卡进度信息
    public Dictionary<int, StageProgress> StageDic = new Dictionary<int, StageProgress>();
    //玩家武功信息,只保存玩家拥有的武功
    public Dictionary<int, EncryptInt> WuGong = new Dictionary<int, EncryptInt>();             // key=WuGongId,value=星级
    //玩家属性信息,从其他信息计算
    public Dictionary<AttrType, float> AttrDic = new Dictionary<AttrType, float>();
    //玩家的美人信息
    public Dictionary<int, BeautyInfo> BeautyInfo;
    //双修使用次数
    public EncryptInt ShuangXiuCnt;
    //双修的恢复时间
    public float ShuangXiuRecoveryTime;
    //玩家已领取的美人的体力
    public List<int> BeautyReceivedTiLi;
    //玩家的恢复时间
    public double RecoveryTime;
    //玩家当前已领取免费武功列表
    public List<int> WuGongOneKeyMax;

    /// <summary> 领取过的每日礼包的ID列表 </summary>
    public List<int> HasBoughtVipGiftBagIDList;
    /// <summary> 领取过的霞苑贡品奖励 </summary>
    public List<int> HasGetXiaYuanIDList;

    /// <summary> 周登陆奖励对应星期的flag </summary>
    public int WeekLoginRewardFlag;
    public bool WeekLoginHasReward;
    /// <summary> 周不循环登陆奖励对应星期的flag </summary>
    public int WeekNoLoopLoginRewardFlag;
    public bool WeekNoLoopLoginHasReward;
    /// <summary> 玩家身上的tag信息 </summary>
    public Dictionary<string, string> NetWorkPlayerTags;
    /// <summary> VIP类型--老版本，主要用来发放补偿,其他地方不要使用 </summary>
    [Obsolete("Vip类型--老版本，主要用来发放补偿,其他地方不要使用")]
    public VipType VipType;

    /// <summary> 玩家VIP等级 </summary>
    private EncryptInt vipLv = 0;
    /// <summary> 玩家VIP经验 </summary>
    private EncryptInt _vipExp = 0;

    /// <summary> 玩家VIP等级 </summary>
    public int VipLv
    {
        get
        {
            return vipLv;
        }
    }
    /// <summary> 玩家VIP经验，修改时同步计算VIP等级 </summary>
    public int VipExp
    {
        get
        {
            return _vipExp;
        }
        set
        {
            if (_vipExp != value)
            {
                _vipExp = value;
                needUpdate = true;
                // VipLv has no setter, so this is the only place that updates it. It always
                // follows from the current VipExp.
                vipLv = ProxyVip.Instance.CalculateVipLv(_vipExp);
            }
        }
    }

    // 武器币
    protected EncryptInt weaponCoin;
    // 皮肤币
    protected EncryptInt skinCoin;

    /// <summary> 武器币 </summary>
    public int WeaponCoin
    {
        get
        {
            return weaponCoin;
        }
        set
        {
            weaponCoin = value;
        }
    }
    /// <summary> 皮肤币 </summary>
    public int SkinCoin
    {
        get
        {
            return skinCoin;
        }
        set
        {
            skinCoin = value;
        }
    }

    /// <summary> 月卡提醒时间戳 </summary>
    public int MonthCardRemindTime;
    /// <summary> （过期）周卡提醒时间戳 </summary>
    public int WeekCardRemindTime;
    /// <summary> 是否拥有至尊卡 </summary>
    public bool HasSupremeCard;

    /// <summary> 基金活动信息 </summary>
    public Dictionary<int, FundActivitySaveInfo> FundActivityInfoDic;

    public UserHead UserHead = new UserHead(1, 1); //玩家头像

    /// <summary>
    /// 兑换活动相关信息
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> ExchangeActivityInfoDic;
    /// <summary>
    /// 多日登录福利信息
    /// </summary>
    public MultiDayLoginSaveInfo MultiLoginInfo;
    /// <summary>
    /// 邮件请求时间戳
    /// </summary>
    public Dictionary<string, int> MailSaveInfoDic = new Dictionary<string, int>();

    /// <summary> 首冲礼包信息 </summary>
    public FirstChargeSaveInfo m_FirstChargeSaveInfo;
    /// <summary> 是否已经执行过首冲礼包清理逻辑 </summary>
    public bool HasClearedXinShouChongZhiInfo;


    /// <summary> 连续充值信息 </summary>
    public Dictionary<int, ContinueChargeSaveInfo> ContinueChargeInfoDic;
    /// <summary> 活动抽奖信息 </summary>
    public HuoDongLotteryInfo HuoDongLotteryInfo;

    /// <summary> 单笔累计充值信息 </summary>
    public SingleChargeSaveInfo SingleChargeInfo;
    /// <summary> 装备、武功镶嵌信息 </summary>
    public XiangQianInfo XiangQianInfo;
    /// <summary> 洞窟玩法存档信息 </summary>
    public CaveRushInfo CaveRushInfo;
    /// <summary> 摇钱树存档信息 </summary>
    public ShakeTreeSaveInfo ShakeTreeInfo;
    /// <summary> 抽奖池存档信息 </summary>
    public LotteryPoolSaveInfo LotteryPoolSaveInfos;
    /// <summary> 特殊抽奖池存档信息 </summary>
    public LotteryPoolSaveInfo LotteryPoolSpecialSaveInfos;
    /// <summary> 武器抽奖池存档信息 </summary>
    public LotteryPoolSaveInfo LotteryPoolWeaponSaveInfos;

    /// <summary>
    /// 封装的已装备武器列表，以便上传万花楼中弹幕显示时使用
    /// </summary>
    public Dictionary<int, EncryptInt> EquipWeapons = new Dictionary<int, EncryptInt>();
    /// <summary>
    /// 封装的已装备天书列表，以便上传万花楼中弹幕显示时使用
    /// </summary>
    public Dictionary<int, EncryptInt> EquipSkins = new Dictionary<int, EncryptInt>();
    /// <summary>
    /// 七日庆典活动信息
    /// </summary>
    public SevenDayCelebrationSaveInfo SevenDayCelebrationSaveInfo = new SevenDayCelebrationSaveInfo();
    /// <summary>
    /// 新年庆典活动信息
    /// </summary>
    public NewYearCelebrationSaveInfo NewYearCelebrationSaveInfo = new NewYearCelebrationSaveInfo();

    /// <summary> 探宝玩法相关保存信息 </summary>
    public TreasureBag TreasureSaveInfo;

    /// <summary>
    /// 武器碎片益处列表
    /// </summary>
    public List<int> Weapons = new List<int>();
    public Dictionary<int, int> WeaponsDic = new Dictionary<int, int>();
    /// <summary>
    /// 武器魂魄
    /// </summary>
    public Dictionary<int, int> WeaponsSoul = new Dictionary<int, int>();
    /// <summary>
    /// 天书碎片益处列表
    /// </summary>
    public List<int> Skins = new List<int>();

    /// <summary> 随机坊 tips </summary>
    private EncryptInt eliteCount;
    /// <summary> 玩家的跳转次数 </summary>
    public int EliteCount
    {
        get
        {
            return eliteCount;
        }
        set
        {
            if (eliteCount != value)
            {                
                eliteCount = value;
            }
        }
    }
    private EncryptInt activeValue = 0;
    /// <summary> 玩家的当前活跃度 </summary>
    public int ActiveValue
    {
        get { return (int)activeValue; }
        set
        {
            if ((int)activeValue != value)
            {
                activeValue = (EncryptInt)value;
            }
        }
    }
    public List<int> HasFinishBoxRewardIds = new List<int>();
    /// <summary> 玩家已经完成的每日任务的ID </summary>
    public List<int> HasFinishDailyTaskIds = new List<int>();
    public List<string> HasFinishDailyTasks = new List<string>();
    public Dictionary<int, int> FesDropSaveInfo = new Dictionary<int, int>();
    // 万花楼积分
    public EncryptInt m_FesDropRankIntegral;
    //vip每日赠送礼包信息
    public BigLiBaoInfo BigLiBaoInfo = new BigLiBaoInfo();
    //饰品系统信息
    public AccessorySummaryData AccessorySummaryData = new AccessorySummaryData();
    /// <summary> 可以选择的卡牌需要玩家拥有 </summary>
    public List<int> UnlockedBaoYiCards = new List<int>();
    
    // 玩家身上拥有的魂石
    public Dictionary<int, HunShiInfo> HunShiInfos = new Dictionary<int, HunShiInfo>();
    // 玩家身上已经镶嵌的魂石
    public Dictionary<int, HunShiInfo> UsedHunShiInfos = new Dictionary<int, HunShiInfo>();
    // 玩家身上还没有被镶嵌的魂石
    public SortedDictionary<HunShiType, SortedDictionary<int, int>> UnUsedHunShiInfosDic = new SortedDictionary<HunShiType, SortedDictionary<int, int>>();

    /// <summary>
    /// 三生石
    /// </summary>
    private EncryptInt sanShengShi = 0;
    /// <summary>
    /// 三生石
    /// </summary>
    public int SanShengShi
    {
        get { return (int)sanShengShi; }
        set
        {
            if (sanShengShi != value)
            {
                sanShengShi = (EncryptInt)value;
            }
        }
    }

    // 每种魂石排序使用的比较器
    public class DescSort : IComparer<int>
    {
        public DescSort()
        {
        }

        public int Compare(int x, int y)
        {
            // Reversed comparison, so keys sort in descending order.
            return y.CompareTo(x);
        }
    };

    protected static DescSort descSort = new DescSort();

    /// <summary>
    /// Adds _num stones of the given type and exp to the unused pool. Missing type or exp buckets
    /// are created on demand.
    /// </summary>
    public void GetUnusedHunshi(HunShiType _type, int _exp, int _num)
    {
        if (!UnUsedHunShiInfosDic.ContainsKey(_type))
        {
            // Each type's level map is built with descSort, so it iterates from the highest exp to
            // the lowest.
            SortedDictionary<int, int> dic = new SortedDictionary<int, int>(descSort);
            dic.Add(_exp, _num);
            UnUsedHunShiInfosDic.Add(_type, dic);
        }
        else if (!UnUsedHunShiInfosDic[_type].ContainsKey(_exp))
        {
            UnUsedHunShiInfosDic[_type].Add(_exp, _num);
        }
        else
        {
            // Adds to the count of an exp bucket that already exists. A negative _num would lower
            // the count, and nothing here removes a bucket when it reaches zero.
            UnUsedHunShiInfosDic[_type][_exp] += _num;
        }
    }

    /// <summary>
    /// 装备某魂石
    /// </summary>
    /// <param name="_hunshiType"></param>
    /// <param name="_exp"></param>
    /// <param name="_systemType"></param>
    /// <param name="_subSystemType"></param>
    /// <param name="_posIndex"></param>
    /// <returns>
    /// 0：装备成功;-1：无空闲魂石;-2：对应位置已有魂石;-3：允装备系统出错
    /// </returns>
    public int EquipHunshi(HunShiType _hunshiType, int _exp, SystemType _systemType, int _subSystemType, int _posIndex)
    {
        // Checks run in a fixed order: wrong system gives -3, occupied slot gives -2, no spare
        // stone gives -1. Nothing is changed until all three checks pass.
        if (_systemType != SystemType.WuXueSystem && _systemType != SystemType.EquipSystem) { return -3; }
        int id = HunShiInfo.EncodeID(_systemType, _subSystemType, _posIndex);
        if (UsedHunShiInfos.ContainsKey(id))
        {
            return -2;
        }
        if (!IsHunshiEnough(_hunshiType, _exp, 1))
        {
            return -1;
        }

        // The slot id built above becomes both the stone's Id and its key in UsedHunShiInfos, so
        // each slot can hold at most one stone.
        HunShiInfo hunshiInfo = new HunShiInfo(_hunshiType, _exp, id);
        UsedHunShiInfos.Add(hunshiInfo.Id, hunshiInfo);

        // One stone is taken from the unused pool only after the availability check above, so
        // XiaoHaoHunshi never sees a missing key here.
        XiaoHaoHunshi(_hunshiType, _exp, 1);
        // Marks the XiangQianInfo slot maps as stale so they are rebuilt on their next read.
        PxHunShi.IsDirty = true;
        return 0;
    }
    /// <summary>
    /// 在未镶嵌的魂石中查找最高级的那个魂石
    /// </summary>
    /// <param name="_type"></param>
    public KeyValuePair<int, int>? GetBestHunshi(HunShiType _type)
    {
        if (!UnUsedHunShiInfosDic.ContainsKey(_type))
        {
            return null;
        }
        // _best starts at key 0, so only stones with exp above 0 can be picked. If every bucket
        // has exp 0 or less, the result is null.
        bool _flag = false;
        SortedDictionary<int, int> dic = UnUsedHunShiInfosDic[_type];
        KeyValuePair<int, int> _best = new KeyValuePair<int, int>();
        // The map is sorted high to low, so the first entry already has the highest exp. The loop
        // still scans every entry.
        foreach (KeyValuePair<int, int> pair in dic)
        {
            if (_best.Key < pair.Key)
            {
                _best = new KeyValuePair<int, int>(pair.Key, pair.Value);
                _flag = true;
            }
        }
        return _flag ? _best : null;
    }

    //检查魂石是否足够
    public bool IsHunshiEnough(HunShiType _hunshiType, int _exp, int _count)
    {
        // A missing type, a missing exp bucket and a count that is too low all report false. A
        // _count of zero or less passes whenever the bucket exists.
        if (!UnUsedHunShiInfosDic.ContainsKey(_hunshiType) || 
            !UnUsedHunShiInfosDic[_hunshiType].ContainsKey(_exp) ||
            UnUsedHunShiInfosDic[_hunshiType][_exp] < _count)
        {
            return false;
        }
        return true;
    }
    /// <summary> 
    /// 消耗魂石
    /// </summary>
    /// <param name="_hunshiType"></param>
    /// <param name="_exp"></param>
    /// <param name="_count"></param>
    public void XiaoHaoHunshi(HunShiType _hunshiType, int _exp, int _count)
    {
        UnUsedHunShiInfosDic[_hunshiType][_exp] -= _count;
        if (UnUsedHunShiInfosDic[_hunshiType][_exp] == 0)
        {
            UnUsedHunShiInfosDic[_hunshiType].Remove(_exp);
        }        
    }
    /// <summary> 卸装魂石 </summary>
    /// <param name="_id"> HunShiInfo的ID </param>
    /// <returns>
    /// true：卸装成功；false：该位置没魂石
    /// </returns>
    public bool UnequipHunshi(int _id)
    {
        if (!UsedHunShiInfos.ContainsKey(_id))
        {
            return false;
        }
        HunShiInfo hunshiInfo = UsedHunShiInfos[_id];
        // The stone goes back into the unused pool with its current exp, which includes any exp
        // gained by merging while it was equipped.
        GetUnusedHunshi(hunshiInfo.Type, hunshiInfo.Exp, 1);
        UsedHunShiInfos.Remove(_id);
        PxHunShi.IsDirty = true;
        return true;
    }
    /// <summary> 
    /// 合成
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_matMap"> Key=xp, Value=count值 </param>
    /// <remarks> 
    /// 升级的材料只能是未装备的魂石
    /// </remarks>
    /// <returns>
    /// 0：合成成功；-1：_id非法；-2：魂石不足
    /// </returns>
    public int HechengHunshi(int _id, IDictionary<int, int> _matMap)
    {
        if (!UsedHunShiInfos.ContainsKey(_id))
        {
            return -1;
        }
        if (_matMap == null || _matMap.Count == 0)
        {
            return -2;
        }
        HunShiInfo hunshiInfo = UsedHunShiInfos[_id];
        // Every material is checked before anything is consumed, so a shortfall leaves the pool
        // untouched. Duplicate exp keys cannot occur because _matMap is a dictionary.
        foreach (KeyValuePair<int, int> pair in _matMap)
        {
            if (!IsHunshiEnough(hunshiInfo.Type, pair.Key, pair.Value))
            {
                return -2;
            }
        }
        int delta = 0;
        foreach (KeyValuePair<int, int> pair in _matMap)
        {
            // The sum is a plain int, so very large exp × count values can overflow it.
            delta += pair.Key * pair.Value;
            XiaoHaoHunshi(hunshiInfo.Type, pair.Key, pair.Value);
        }
        // The stone's exp changes in place, but its slot id does not, so PxHunShi.IsDirty is not
        // set here.
        hunshiInfo.Exp += delta;

        return 0;
    }

    /// <summary> 已解锁剧情宝衣 </summary>
    public Dictionary<int, List<int>> XiaoHaoHasGet = new Dictionary<int, List<int>>();

    /// <summary> 泰山论剑相关保存信息 </summary>
    public RoyalDuelSaveInfo RoyalDuelSaveInfo = new RoyalDuelSaveInfo();
    
    /// <summary>吕洞宾积分商店存储信息</summary>
    public WeaponIntegralShopSaveInfo WeaponIntegralShopSaveInfo = new WeaponIntegralShopSaveInfo();
    /// <summary>
    /// 世界Boss的信息
    /// </summary>
    public WorldBossInfo m_WorldBossInfo = new WorldBossInfo();

    /// <summary>世界Boss打法类型 - 卡牌ID </summary>
    public Dictionary<int , List<int>> m_WorldBosBattleCardDic = new Dictionary<int, List<int>>();

    /// <summary> 黑名单账号 </summary>
    public bool m_IsLoginBlackUser = false;
    
    public override string ToString()
    {
        return PlayerId + "\t" +
               NameShow + "\t" +
               Silver + "\t" +
               VipExp + "\t" +
               VipLv + "\t" +
               Exp + "\t" +
               Lv;
    }
}

public class FirstChargeSaveInfo
{
    public List<int> m_HasBuyFirstChargeIDList;
    public List<int> m_HasGetFirstChargeIDList;
}

public class LimitedGoods
{
    public int GroupId;  //该条记录所属的组ID
    public string StartTime; //限购开始时间
    public string EndTime;  //限购结束时间
    
    public int Num;  //还可销售数量

    public LimitedGoods() { }
    public LimitedGoods(int _groupId, string _startTime, string _endTime, int _num) 
    {
        GroupId = _groupId;
        StartTime = _startTime;
        EndTime = _endTime;
        Num = _num;
    }
}


public class HuoDongLotteryInfo
{
    protected EncryptInt _lotteryIntegral = 0;         // 玩家的抽奖积分
    public List<int> HasGotIntegralRewardIDLst = new List<int>();   // 已领取的积分奖励ID列表

    /// <summary> 玩家当前的抽奖积分 </summary>
    public int LotteryIntegral
    {
        get
        {
            return _lotteryIntegral;
        }
        set
        {
            _lotteryIntegral = value;
        }
    }
}

/// <summary> 单笔累计充值信息 </summary>
public class SingleChargeSaveInfo
{
    /// <summary> 编号物品兑换信息  </summary>
    public Dictionary<int, SingleChargeItemSaveInfo> ChargeItemsInfoDic;
}

/// <summary> 对应到编号物品兑换信息 </summary>
public class SingleChargeItemSaveInfo
{
    public int ID;
    /// <summary> 编号物品999所累计充值总额 </summary>
    public EncryptInt ChargeCount;
    /// <summary> 玩家编号物品999领取量，为保证可扩张特意加密 </summary>
    public EncryptInt GetRewardsCount;
}


/// <summary> 多日登录福利信息 </summary>
public class MultiDayLoginSaveInfo
{
    /// <summary> 多日登录活动ID </summary>
    public int MultiLoginActivityID;
    /// <summary> 领取的总次数 </summary>
    public int MultiLoginGetRewardCount;
    /// <summary> 上次领取奖励的时间 </summary>
    public string MultiLoginLastGetRewardTime;
}



/// <summary> 饰品保存数据 </summary>
public class AccessorySavaInfo
{
    /// <summary> 实例ID, 需要CS交互以获得 </summary>
    public int InstanceID;
    /// <summary> 配置ID寻找饰品配置信息 </summary>
    public int AccessoryID;
    /// <summary> 当前总经验 </summary>
    public EncryptInt CurExp;
    /// <summary> 剩余潜能点 </summary>
    public EncryptInt RemainPotential;
    /// <summary> 攻击潜能点 </summary>
    public int AttackPotential;
    /// <summary> 防御潜能点 </summary>
    public int DefensePotential;
    /// <summary> 气血潜能点 </summary>
    public int HpPotential;
    /// <summary> 初始攻击潜能点 </summary>
    public int InitAttackPotential;
    /// <summary> 初始防御潜能点 </summary>
    public int InitDefensePotential;
    /// <summary> 初始气血潜能点 </summary>
    public int InitHpPotential;
    /// <summary> 后天开发槽位信息 </summary>
    public Dictionary<int, int> DevelopedConstDic = new Dictionary<int, int>();
    /// <summary> 已淬炼次数 </summary>
    public int QuenchCostNum;
    /// <summary> 淬炼花费铜钱数量 </summary>
    public int QuenchCostGold;
    /// <summary> 装备 </summary>
    public bool IsEquipped;
    /// <summary> 觉醒等级 </summary>
    public int AwakeLevel;
}

/// <summary> 饰品系统存档数据 </summary>
public class AccessorySummaryData
{
    /// <summary> 保存饰品id -> 保存数据 </summary>
    public Dictionary<int, AccessorySavaInfo> AccessorysDic = new Dictionary<int, AccessorySavaInfo>();
    /// <summary> 精炼石 </summary>
    public Dictionary<RefineType, EncryptInt> RefineStoneDic = new Dictionary<RefineType, EncryptInt>();
    /// <summary> 饰品碎片 </summary>
    public Dictionary<int, EncryptInt> AccessoryFragmentsDic = new Dictionary<int, EncryptInt>();
    /// <summary> 拉取数据需要 </summary>
    public int InstanceId;
}

/// <summary> 基金活动信息存档 </summary>
public class FundActivitySaveInfo
{
    /// <summary> 基金活动ID </summary>
    public int ActivityID;
    /// <summary> 活动存档信息 </summary>
    public List<FundItemSaveInfo> FundItemSaveInfoList;
}

/// <summary> 每项基金存档信息 </summary>
public class FundItemSaveInfo
{
    /// <summary> ID </summary>
    public int ID;
    /// <summary> 是否已购买 </summary>
    public bool HasBought;
    /// <summary>  购买时间 </summary>
    public string BuyFundTime;
    /// <summary> 上次领取时间 </summary>
    public string LastGetRewardTime;
}

/// <summary> 连续充值活动存档信息 </summary>
public class ContinueChargeSaveInfo
{
    /// <summary> 已领取档次 </summary>
    public int HasAchievedCount;
    /// <summary> 最后领取时间 </summary>
    public string LastAchieveTime;
}

// 镶嵌在装备和武功上的魂石
public class HunShiInfo : UnequipedHunshiInfo
{
    // 该魂石镶嵌的位置
    // 从低位到高位10位标识第几个；11~20位标识哪个武功或装备；21位及更高的位置标识该位置是武功还是装备
    public int Id;
    public HunShiInfo(HunShiType _type, int _exp, int _id) : base(_type, _exp) { Id = _id; }

    /// <summary>
    /// Packs a socket slot into one int: bits 0-9 hold posIndex, bits 10-19 hold smallSystemType,
    /// and bits 20 and up hold bigSystemType. In C# the + binds tighter than &lt;&lt;, so this
    /// works out as ((big &lt;&lt; 10) + small) &lt;&lt; 10, plus pos. For example, big=2, small=5,
    /// pos=3 gives ((2048 + 5) &lt;&lt; 10) + 3 = 2102275. posIndex and smallSystemType must each
    /// stay in 0..1023, or they spill into the next field and DecodeID returns different parts.
    /// </summary>
    public static int EncodeID(int bigSystemType, int smallSystemType, int posIndex) { return ((bigSystemType << 10) + smallSystemType << 10) + posIndex; }
    public static int EncodeID(SystemType bigSystemType, int smallSystemType, int posIndex) { return EncodeID((int)bigSystemType, smallSystemType, posIndex); }
    public static SimpleTuple<SystemType, int, int> DecodeID(int _id)
    {
        // Strips off the low 10 bits, so this equals _id & 1023. The same step is then repeated
        // for the sub-system field. Whatever is left after two shifts is read back as the
        // SystemType.
        int posIndex = _id - ((_id >> 10) << 10);
        _id >>= 10;
        int subSystemType = _id - ((_id >> 10) << 10);
        _id >>= 10;

        return new SimpleTuple<SystemType, int, int>((SystemType)_id, subSystemType, posIndex);
    }
}

public class UnequipedHunshiInfo
{
    public HunShiType Type;
    public int Exp;
    public UnequipedHunshiInfo(HunShiType _type, int _exp)
    {
        Type = _type;
        Exp = _exp;
    }
    public void Init(HunShiType _type, int _exp)
    {
        Type = _type;
        Exp = _exp;
    }
    public void Reset(HunShiType _type, int _exp)
    {
        Type = _type;
        Exp = _exp;
    }
}


/// <summary> 装备、武功镶嵌信息 </summary>
public class XiangQianInfo
{
    /// <summary>
    /// These maps are caches derived from UserInfo.UsedHunShiInfos, so they are kept out of
    /// serialization. EquipXiangQian and WuGongXiangQian below are the persisted fields, and this
    /// class never reads or writes them.
    /// </summary>
    [NonSerialized]
    private Dictionary<int, List<int>> _equipDic = new Dictionary<int, List<int>>();       //<装备ID, 镶嵌信息>, 镶嵌信息为HunShid的ID，ID=0表示没有镶嵌
    [NonSerialized]
    private Dictionary<int, List<int>> _wuGongDic = new Dictionary<int, List<int>>();       //<武功ID, 镶嵌信息>, 镶嵌信息为HunShid的ID，ID=0表示没有镶嵌

    public Dictionary<int, List<int>> EquipXiangQian = new Dictionary<int, List<int>>();       //<装备ID, 镶嵌信息>, 镶嵌信息为HunShid的ID，ID=0表示没有镶嵌
    public Dictionary<int, List<int>> WuGongXiangQian = new Dictionary<int, List<int>>();      //<武功ID, 镶嵌信息>, 镶嵌信息为HunShid的ID，ID=0表示没有镶嵌

    private void _UpdateXiangQianDic()
    {
        // This runs before login data exists. In that case the cached maps are returned exactly as
        // they were last built, which may be empty.
        if (ProxyUser.Instance.RecLogin == null) { return; }
        // The maps are rebuilt only when stones were equipped or removed. Nothing in this class
        // clears IsDirty, so while it stays true every read rebuilds the maps.
        if (PxHunShi.IsDirty)
        {
            // Clearing first drops any slot whose stone has since been removed from
            // UsedHunShiInfos.
            _equipDic.Clear();
            _wuGongDic.Clear();
            foreach (KeyValuePair<int, HunShiInfo> pair in ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos)
            {
                SimpleTuple<SystemType, int, int> parseRes = HunShiInfo.DecodeID(pair.Key);
                if(parseRes.Item1 == SystemType.EquipSystem)
                {
                    if (!_equipDic.ContainsKey(parseRes.Item2))
                    {
                        List<int> xiangQianInfo = new List<int>();
                        for (int i = 0; i < 6; ++i)
                        {
                            xiangQianInfo.Add(0);
                        }
                        _equipDic.Add(parseRes.Item2, xiangQianInfo);
                    }
                    // Item3 is used directly as an index into a fixed list of 6, so a stored
                    // posIndex of 6 or more throws ArgumentOutOfRangeException here. Every entry
                    // that is not filled stays 0, meaning "no stone in this slot".
                    _equipDic[parseRes.Item2][parseRes.Item3] = pair.Key;
                } 
                else
                {
                    if (!_wuGongDic.ContainsKey(parseRes.Item2))
                    {
                        List<int> xiangQianInfo = new List<int>();
                        for (int i = 0; i < 6; ++i)
                        {
                            xiangQianInfo.Add(0);
                        }
                        _wuGongDic.Add(parseRes.Item2, xiangQianInfo);
                    }
                    _wuGongDic[parseRes.Item2][parseRes.Item3] = pair.Key;
                }
            }
        }
    }

    public Dictionary<int, List<int>> EquipXiangQianDic
    {
        get
        {
            _UpdateXiangQianDic();
            return _equipDic;
        }
    }

    public Dictionary<int, List<int>> WuGongXiangQianDic
    {
        get
        {
            _UpdateXiangQianDic();
            return _wuGongDic;
        }
    }
}



/// <summary> 玩家美人信息 </summary>
public class BeautyInfo
{
    /// <summary> 是否已激活 </summary>
    public bool IsActive;
    /// <summary> 喜欢度 </summary>
    public EncryptInt Liking;
    /// <summary> 好感度 </summary>
    public EncryptInt Happiness;
    /// <summary> 体力是否有领取，被领取的id保存到当中 </summary>
    public List<int> ReceivedRewards; 
}

public class StageInfo
{
    //通关次数
    public int PassCount;
    //玩家已达成的星级条件类型
    public List<LevelStarConditionType> StarConditionType = new List<LevelStarConditionType>();
}

public class CardInfos
{
    public CardInfo[] Infos;
}

[Serializable]
public class CardInfo
{
    public int CardId;
    public int CardStar;
    public int WeaponId;
    public int SkinId;
    public int StepLv;   
}

/// <summary>
/// 玩家的竞技场排名
/// </summary>
public class PvpInfo
{
    /// <summary>
    /// 玩家的总场次
    /// </summary>
    public int TotalCombat;

    /// <summary>
    /// 胜场
    /// </summary>
    public int WinCombat;

    /// <summary>
    /// 出战卡牌1
    /// </summary>
    public string Card1;

    /// <summary>
    /// 出战卡牌2
    /// </summary>
    public string Card2;

    /// <summary>
    /// 出战卡牌3
    /// </summary>
    public string Card3;

    /// <summary>
    /// 玩家的积分
    /// </summary>
    public int Pvp_Point;
    public int pvprank;
}

/// <summary>
/// 无敌的洞窟
/// </summary>
public class CaveRushInfo
{
    /// <summary> 再不能被复制、读取、修改分析的情况下保存当前层数 </summary>
    public EncryptInt CurrentLayer;
    /// <summary> 已挑战的最大层数， 结算计算使用 </summary>
    public int MaxReachLayer;   // 已挑战的最大层数
    /// <summary>
    /// 领取过的层数奖励id
    /// </summary>
    public int HasGotRewardFloor;
    /// <summary> 上次检查重置成功的UTC时间 </summary>
    public string LastCheckResetTime;   // 上次检查重置成功的UTC时间
    /// <summary>
    /// 重置次数
    /// </summary>
    public EncryptInt ResetTimes;
    /// <summary> 战斗列表中的侠客信息 </summary>
    public List<CaveRushXiaKeSaveInfo> BattleList;    // 战斗列表中的侠客信息
    /// <summary> 蓄力储备，保存已选择的并处理过的侠客列表（非历史） </summary>
    public List<int> CurBattleXiaKeIDList;    // 蓄力储备，保存已选择的并处理过的侠客列表（非历史）
    /// <summary> 未挑战时为空，这表示上一个探路可以移动到下一层，探路信息在进入下一层时初始化 </summary>
    public List<CaveRushExploreSaveInfo> ExploreDataList; // 未挑战时为空，这表示上一个探路可以移动到下一层，探路信息在进入下一层时初始化
    /// <summary> 快速挑战获取的扫荡铜钱的总数 </summary>
    public EncryptInt MopCoinNum;   //快速挑战获取的扫荡铜钱的总数
    /// <summary> 表示当前侠客列表已经确认过，通常是在下侠客的第一格时进行确认之后的状态</summary>
    public bool BattleListConfirmed;  // 表示当前侠客列表已经确认过，通常是在下侠客的第一格时进行确认之后的状态
    /// <summary> Boss层的时候需要把Boss的血量知道 </summary>
    public long CurBossHP;        // Boss层的时候需要把Boss的血量知道
    /// <summary> 消耗物品值 </summary>
    public Dictionary<int, int> PackageDic;
    /// <summary> 表示玩家已经将旧版本的HP转换为HP百分比,这个标记用于兼容旧版本 </summary>
    public bool HasConvertToHPPercent;
    /// <summary> 已经在快速战斗中展示过的玩家ID列表 </summary>
    public List<int> HasShownFakePlayerIDList;
    /// <summary> 无怪物门次数 </summary>
    public int m_NoEnemyDoorCount;
    /// <summary> 消耗次数(手动挑战购买使用) </summary>
    public int m_CostCount;
}

/// <summary> 下侠客存档信息 </summary>
public class CaveRushXiaKeSaveInfo
{
    /// <summary> ID  </summary>
    public int ID;
    /// <summary> 当前侠客HP百分比 </summary>
    public float CurHPPercent;
    /// <summary> 当前侠客的血量，用于保存战斗状态，前提是这个侠客确定要参战了（历史侠客不保存这些信息） </summary>
    [Obsolete("不再使用该值，这里没有直接删除是为了进行过度")]
    public int CurHP;
}

/// <summary> 探路存档信息 </summary>
public class CaveRushExploreSaveInfo
{
    /// <summary> 探路存档信息 </summary>
    public int PathIndex;
    /// <summary> 是否已被探索 </summary>
    public bool Explored;
    /// <summary> 在Explored为true的情况下，获得该item的类型，这个类型可以是敌对怪物，当Explored为false的情况下，指向的是获取的道具ID，为了优化上传数据，服务器上的枚举与客户端的枚举一致 </summary>
    public int ExploreItemType;
    /// <summary> 代表的是该item可以是对应notDisplay表的一个物品ID，也可以是怪物表的一个怪物ID,也可以是带有怪物的对应NPC表一个NPCID </summary>
    public int ConfigIndex;
    /// <summary> 是否已被打开，用于随机宝箱类型 </summary>
    public bool Opened;
    /// <summary> Boss层的血量 </summary>
    public long CurHP;
    /// <summary> 假人数据，主要是NPC和怪物复合类型里需要用到 </summary>
    public CaveRushFakePlayer FakePlayer;

    /// <summary> 是否是一个假人 </summary>
    public bool IsFakePlayer
    {
        // A null FakePlayer means this entry is not a fake player.
        get
        {
            return FakePlayer != null;
        }
    }
}

/// <summary> 假人数据，主要是NPC和怪物复合类型里需要用到 </summary>
public class CaveRushFakePlayer
{
    /// <summary> 假人的卡牌信息 </summary>
    public CardInfo CardInfo;
    /// <summary> 假人的UID </summary>
    public int Uid;
    /// <summary> 假人的名字 </summary>
    public string Name;     // 假人的名字
    /// <summary> 假人的攻击力 </summary>
    public int Attack;      // 假人的攻击力
    /// <summary> 假人的防御力 </summary>
    public int Defence;     // 假人的防御力
    /// <summary> 假人的总血量 </summary>
    public int Health;      // 假人的总血量
    /// <summary> 假人的战斗力 </summary>
    public int ZDL;         // 假人的战斗力
}

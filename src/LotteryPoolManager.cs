/*
 * Runs card draws for three pool kinds, Normal, Special and Weapon, chosen by the LotteryType
 * field. Every save-data property switches on that field between two copies of the per-kind save
 * info: one in WebServerMonitor's login data and one in ProxyUser's login record. Most writers
 * update both copies and then raise SaveLoginMsgPerFrame. A draw goes out through LotteryOne or
 * LotteryTen, and the reply arrives at a listener registered in AddListener. That listener runs
 * useLottery or useLottery_First to pick rewards, fill the deduct and gain dictionaries and call
 * ReqExchangeItem, with lotterySuccess as the callback. A pool must be chosen first, through
 * InitLotteryPool, RandomLotteryPool or an open-panel reply, because poolId, LotteryData and the
 * saved counter lists all key off it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A singleton, so every field below is shared by all callers. A second draw must not start before
/// lotterySuccess has consumed the buffers filled by the first.
/// </summary>
public class LotteryPoolManager : Singleton<LotteryPoolManager>
{
    #region 配置相关

    public bool IsLotterying;

    /// <summary>
    /// Decides which of the three save-info sets WebSaveInfo and UserSaveInfo return, and which
    /// costs, currencies and tables apply. InitHeroLottery, LotteryOne and LotteryTen set it, so it
    /// must be correct before any property in this class is read.
    /// </summary>
    public LotteryType LotteryType;

    /// <summary>
    /// Read by InitLotteryPool to choose between InitHeroLottery and InitWeaponLottery; defaults to
    /// HERO.
    /// </summary>
    private LOTTERYDRAW_TYPE _type = LOTTERYDRAW_TYPE.HERO;

    /// <summary>
    /// 抽奖类型：英雄武将
    /// </summary>
    public LOTTERYDRAW_TYPE LotteryDraw_Type
    {
        get { return _type; }
        set { _type = value; }
    }

    //存档信息
    public LotteryPoolSaveInfo WebSaveInfo
    {
        get
        {
            // Resolved again on every access: Normal maps to LotteryPoolSaveInfos, Special to
            // LotteryPoolSpecialSaveInfos, and any other value, in practice Weapon, to
            // LotteryPoolWeaponSaveInfos. Changing LotteryType between two reads therefore changes
            // which object later reads hit.
            if (LotteryType == LotteryType.Normal)
            {
                return WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolSaveInfos;
            }
            else if (LotteryType == LotteryType.Special)
            {
                return WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolSpecialSaveInfos;
            }
            else
            {
                return WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolWeaponSaveInfos;
            }
        }
    }

    //本地的用户信息
    public LotteryPoolSaveInfo UserSaveInfo
    {
        // The same three-way choice against ProxyUser's login record. This copy and WebSaveInfo
        // are separate objects kept in step by hand, so each change made to one is repeated on the
        // other.
        get { if (LotteryType == LotteryType.Normal)
            {
                return ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolSaveInfos;
            }
            else if (LotteryType == LotteryType.Special)
            {
                return ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolSpecialSaveInfos;
            }
            else
            {
                return ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolWeaponSaveInfos;
            }
        }
    }

    
    /// <summary>
    /// Zero doubles as "not loaded yet"; ClearData sets it back to zero so the next read fetches
    /// the static value again.
    /// </summary>
    private float _oneDiscount = 0; //普通
    /// <summary>
    /// 伯乐策 有折扣 ,七天
    /// </summary>
    public int OneDiscount
    {
        get
        {
            // If the static table itself holds 0, the lookup repeats on every read, because the
            // sentinel never changes.
            if (_oneDiscount == 0)
            {
                _oneDiscount = Common.GetStaticData(StaticDataEnum.LOTTERY_HERO_EVERY_DAY_DISCOUNT);
            }

            // Scales to a whole number and truncates, so a stored 0.5 is returned as 5.
            return (int)(_oneDiscount * 10);
        }
    }

    /// <summary>
    /// 10连抽
    /// </summary>
    public float TenLotteryDiscount
    {
        get
        {
            // While any entry is left in TenFirstDrawLst, the first ten-draw is priced at 0.6,
            // whatever discount the server sent. useLottery_First removes that entry only after it
            // has charged, so the first ten-draw itself still gets 0.6.
            if (WebSaveInfo.TenFirstDrawLst.Count > 0)
            {
                //第一次十连抽的折扣，在策划案上 写死的 60%，为了灵活性，加到静态表，但是客户端暂时写死
                return 0.6f;
            }

            // tenDiscount comes from the open-panel reply. A value of -1 or 0 means none was
            // given, and the static-table discount read at construction is used instead.
            if (tenDiscount == -1 || tenDiscount == 0)
            {
                return _tenDiscout;
            }
            else
            {
                return tenDiscount;
            }
        }
    }

    /// <summary>
    /// Scratch value shared by ExpendNum and ExpendOneNum; it only holds a meaningful value right
    /// after one of those getters has run.
    /// </summary>
    float expend = 0;

    /// <summary>
    /// 十连抽 消耗 数额
    /// </summary>
    public int ExpendNum
    {
        get
        {
            // Weapon ten-draws start at 1500 and all others at 10, and the result is multiplied by
            // the discount and truncated. With a discount of 0.85, a Normal ten-draw costs
            // (int)8.5 = 8; on the first ten-draw at 0.6, a weapon ten-draw costs 900.
            if (LotteryType == LotteryType.Weapon)
            {
                expend = 1500 * TenLotteryDiscount;
            }
            else
            {
                expend = 10 * TenLotteryDiscount;
            }
            
            return (int)expend;
        }
    }

    /// <summary>
    /// 单抽消耗
    /// </summary>
    public int ExpendOneNum
    {
        get
        {
            // Single draws have a flat price, 150 for Weapon and 1 otherwise, with no discount
            // applied; a free draw skips this charge entirely.
            if (LotteryType == LotteryType.Weapon)
            {
                expend = 150;
            }
            else
            {
                expend = 1;
            }
            return (int)expend;
        }
    }

    /// <summary>
    /// -1 means unset. PoolId copies WebSaveInfo.PoolId once; after that, changes to the save are
    /// not seen until ClearData resets this field or code assigns it directly.
    /// </summary>
    private int poolId = -1;
    public int PoolId
    {
        get
        {
            if (poolId == -1)
            {
                poolId = WebSaveInfo.PoolId;
            }
            return poolId;
        }
    }

    /// <summary>
    /// 奖池数据
    /// </summary>
    public LotteryDrawData LotteryData
    {
        // Looked up afresh on each access by the current PoolId, so every loop that reads
        // LotteryData.X repeats the lookup.
        get { return DataManager.GetLotteryDataById(PoolId); }
    }

    /// <summary>
    /// 获取本地的缓存
    /// </summary>
    public LotteryPoolSaveData PoolSaveData
    {
        // Uses the raw poolId field rather than PoolId, so it never triggers the lazy load. While
        // poolId is -1, the search for pool -1 logs and returns null.
        get { return getUserSaveDataById(poolId); }
    }

    /// <summary>
    /// 获取网络历史记录,来根据info奖池
    /// </summary>
    public LotteryPoolSaveData WebSaveData
    {
        get { return getWebSaveDataById(poolId); }
    }

    /// <summary>
    /// Reads the local copy only. Normal uses AccumulateNumber; Special and Weapon both use the
    /// field named AccumulateNumberSpecial inside their own save-info object.
    /// </summary>
    private int accumulateNumber
    {
        get
        {
            if (LotteryType == LotteryType.Normal)
            {
                return UserSaveInfo.AccumulateNumber;
            }
            else
            {
                return UserSaveInfo.AccumulateNumberSpecial;
            }
        }
    }

    /// <summary>
    /// 获取数据到最近时间的随机抽奖池
    /// </summary>
    public void RandomLotteryPool_Web()
    {
        // 产生随机卡数
        poolId = GetLotteryPoolId();
        //本地
        WebSaveInfo.PoolId = poolId;

        //如果速度奖池数据
        if (!checkPoolData(poolId))
        {
            //存储奖池数据
            saveLotteryData_Web(poolId);
        }

        // 网络
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 获取数据到最近时间的随机抽奖池
    /// </summary>
    public void RandomLotteryPool()
    {
        // Weapon pools come from the weapon group table and the others from the hero table. Either
        // lookup returns -10000 when no group entry has a known type.
        if (LotteryType == LotteryType.Weapon)
        {
            poolId = GetWeaponLotteryPoolId();
        }
        else
        {
            poolId = GetLotteryPoolId();
        }
        
        // Writes the choice as PoolLocalId on both copies, not as PoolId. PoolId is only written
        // later by savePoolData, when this pool has no saved counters yet.
        saveLocalLotteryPoolId(poolId);

        //如果速度奖池数据
        if (!checkPoolData(poolId))
        {
            //存储奖池数据
            savePoolData();
        }
    }

    /// <summary>
    /// Returns true when at least one static LotteryDrawDatas entry has the given ID. It counts
    /// every match instead of stopping at the first, but only zero versus non-zero matters.
    /// </summary>
    public bool checkPoolId(int _id)
    {
        int index = 0;
        for (int i = 0, len = DataManager.LotteryDrawDatas.Count; i < len; i++)
        {
            if (_id == DataManager.LotteryDrawDatas[i].ID)
            {
                index++;
            }
        }

        if (index == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 初始化奖池
    /// 优先从服务器里面读取存档，如果服务器的字段没有对应的ID，就从本地读取(有策划设置随机抽奖方式，没有的)
    /// </summary>
    public void InitLotteryPool(System.Action _callBack, LotteryType _LotteryType = LotteryType.Normal)
    {
        // Dispatches on LotteryDraw_Type, not on the _LotteryType argument. On the Weapon path
        // that argument is ignored and LotteryType is left unchanged; for any other enum value
        // nothing runs and the callback is never called.
        switch (LotteryDraw_Type)
        {
            case LOTTERYDRAW_TYPE.HERO:
                InitHeroLottery(_callBack,_LotteryType);
                break;

            case LOTTERYDRAW_TYPE.Weapon:
                InitWeaponLottery(_callBack);
                break;
        }
    }

    /// <summary>
    /// 初始化武器抽卡
    /// </summary>
    /// <param name="_callBack"></param>
    private void InitWeaponLottery(System.Action _callBack)
    {
        // Priority order: a server-given webPoolId above 0 means the saved PoolId is used, which
        // recOpenWeaponHud has already aligned to webPoolId. Otherwise a save flagged IsNeedRandom
        // triggers a fresh pick, and failing both, the locally chosen PoolLocalId is used.
        if (webPoolId > 0)
        {
            poolId = WebSaveInfo.PoolId;
        }
        else if (WebSaveInfo.IsNeedRandom)
        {
            //重置玩家
            RandomLotteryPool();
        }
        else
        {
            poolId = UserSaveInfo.PoolLocalId;
        }

        //没有就随机产生一个
        if (poolId == -1)
        {
            // Fallback for a save whose pool was never picked, such as after _ResetSaveInfo set
            // PoolId to -1.
            RandomLotteryPool();
        }

        //如果速度奖池数据
        if (!checkPoolData(poolId))
        {
            //存储奖池数据
            savePoolData();
        }

        // Called synchronously, after saved counters for the pool are guaranteed to exist.
        if (_callBack != null)
            _callBack();
    }

    /// <summary>
    /// 初始化武将抽卡
    /// </summary>
    /// <param name="_callBack"></param>
    /// <param name="_LotteryType"></param>
    protected void InitHeroLottery(System.Action _callBack, LotteryType _LotteryType = LotteryType.Normal)
    {
        // Must be assigned first, because every WebSaveInfo and UserSaveInfo read below resolves
        // through it.
        LotteryType = _LotteryType;

        // Normal pools are picked on the client from the group tables; Special pools come only
        // from the server's webPoolId.
        if (_LotteryType == LotteryType.Normal)
        {
            if (WebSaveInfo.IsNeedRandom)
            {
                //重置玩家
                RandomLotteryPool();
            }
            else
            {
                // Reuses the earlier local pick stored on the server copy.
                poolId = WebSaveInfo.PoolLocalId;
                //如果速度奖池数据
                if (!checkPoolData(poolId))
                {
                    //存储奖池数据
                    savePoolData();
                }
            }
        }
        else
        {
            // A server pool ID missing from the static table shows a tip, closes the wait panel
            // and returns without calling the callback, so callers must not rely on it firing.
            if (webPoolId > 0 && !checkPoolId(webPoolId))
            {
                HudTips.Instance.PlayTip("活动暂未开放！");
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
                return;
            }

            // A webPoolId of 0 or below means no Special pool is open; this takes the same early
            // exit without a callback.
            if (webPoolId > 0)
            {
                poolId = WebSaveInfo.PoolId;
            }
            else
            {
                HudTips.Instance.PlayTip("活动暂未开放！");
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
                return;
            }
        }

        //如果速度奖池数据
        if (!checkPoolData(poolId))
        {
            //存储奖池数据
            savePoolData();
        }

        // Reached only once a pool is set and its counter record exists.
        if (_callBack != null)
            _callBack();
    }

    /// <summary>
    /// 检查 卡池数据 是否存在
    /// </summary>
    /// <param name="_poolId"></param>
    /// <returns></returns>
    private bool checkPoolData(int _poolId)
    {
        // A linear scan of the server copy only; the local copy is assumed to hold the same pool
        // records.
        for (int i = 0; i < WebSaveInfo.GetPoolDatas().Count; i++)
        {
            if (_poolId == WebSaveInfo.GetPoolDatas()[i].PoolId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 储存奖池 数据
    /// </summary>
    private void savePoolData()
    {
        // The ID is stored first because saveLotteryData reads LotteryData, which resolves through
        // PoolId and the poolId field.
        saveLotteryPoolId(poolId);
        saveLotteryData(poolId);
        // Special pools keep IsNeedRandom unchanged, since their pool ID always comes from the
        // server and is never randomised here.
        if (LotteryType == LotteryType.Normal || LotteryType == LotteryType.Weapon)
        {
            WebSaveInfo.IsNeedRandom = false;
            UserSaveInfo.IsNeedRandom = false;
        }
        // Raising this flag after the writes lets WebServerMonitor persist the changed login data.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 存储 奖池Id
    /// </summary>
    /// <param name="_poolId"></param>
    private void saveLotteryPoolId(int _poolId)
    {
        // Each copy is written only when it exists; the local copy is guarded by checking
        // RecLogin, which UserSaveInfo dereferences.
        if (WebSaveInfo != null)
        {
            WebSaveInfo.PoolId = _poolId;
        }
        if (ProxyUser.Instance.RecLogin != null)
        {
            UserSaveInfo.PoolId = _poolId;
        }
    }

    /// <summary>
    /// 保存本地奖池Id
    /// </summary>
    /// <param name="_poolId"></param>
    private void saveLocalLotteryPoolId(int _poolId)
    {
        // Same guarded dual write as saveLotteryPoolId, but for PoolLocalId, the client-side pick
        // read back by the Normal and Weapon init paths.
        if (WebSaveInfo != null)
        {
            WebSaveInfo.PoolLocalId = _poolId;
        }
        if (ProxyUser.Instance.RecLogin != null)
        {
            UserSaveInfo.PoolLocalId = _poolId;
        }
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 保存抽卡次数
    /// </summary>
    /// <param name="_count"></param>
    private void saveLocalLotteryCount(int _count)
    {
        // Adds to LotterySpecialCount on both copies and forwards the same count to ProxyNewYear.
        // Callers use this only for Normal draws: once with the full count from useLottery_First,
        // or once per draw with 1 from useLottery.
        if (WebSaveInfo != null)
        {
            WebSaveInfo.LotterySpecialCount += _count;
        }

        if (ProxyUser.Instance.RecLogin != null)
        {
            UserSaveInfo.LotterySpecialCount += _count;
        }

        Singleton<ProxyNewYear>.instance.AddZhaoMuCount(_count);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 存储奖池数据
    /// </summary>
    /// <param name="_poolID"></param>
    private void saveLotteryData_Web(int _poolID)
    {
        // Builds a counter record whose entries start at each table entry's Times, in table order.
        // It writes only the server copy and appends without checking for duplicates.
        LotteryPoolSaveData _data = new LotteryPoolSaveData();
        _data.PoolId = _poolID;

        for (int i = 0; i < LotteryData.ItemPoolList.Count; i++)
        {
            _data.itemPoolDataNum.Add(LotteryData.ItemPoolList[i].Times);
        }

        for (int j = 0; j < LotteryData.ItemPoolFor10CountList.Count; j++)
        {
            _data.itemPoolForTenDataNum.Add(LotteryData.ItemPoolFor10CountList[j].Times);
        }
        WebSaveInfo.GetPoolDatas().Add(_data);
    }

    /// <summary>
    /// 存储奖池数据
    /// </summary>
    /// <param name="_poolID"></param>
    private void saveLotteryData(int _poolId)
    {
        // Nothing is written, not even the local copy, when the server copy is missing.
        if (WebSaveInfo != null)
        {
            LotteryPoolSaveData _data = new LotteryPoolSaveData();
            _data.PoolId = _poolId;

            // Counter lists are index-aligned with LotteryData.ItemPoolList and
            // ItemPoolFor10CountList; resetNum and createTrueItemPool index them with the table's
            // indices.
            for (int i = 0; i < LotteryData.ItemPoolList.Count; i++)
            {
                _data.itemPoolDataNum.Add(LotteryData.ItemPoolList[i].Times);
            }

            for (int j = 0; j < LotteryData.ItemPoolFor10CountList.Count; j++)
            {
                _data.itemPoolForTenDataNum.Add(LotteryData.ItemPoolFor10CountList[j].Times);
            }
            WebSaveInfo.GetPoolDatas().Add(_data);

            // The local record gets new lists built from the server record's values, so later
            // decrements on one copy do not touch the other's lists.
            LotteryPoolSaveData localData = new LotteryPoolSaveData();
            localData.PoolId = _poolId;
            localData.itemPoolDataNum = new List<int>(_data.itemPoolDataNum);
            localData.itemPoolForTenDataNum = new List<int>(_data.itemPoolForTenDataNum);
            UserSaveInfo.GetPoolDatas().Add(localData);
        }
    }

    /// <summary>
    /// 检查 是不是 免费
    /// </summary>
    /// <returns></returns>
    public bool GetIsFree()
    {
        // Normal and Weapon share FreeCount, while Special has its own FreeCountSpecial.
        if (LotteryType == LotteryType.Normal || LotteryType == LotteryType.Weapon)
        {
            //免费次数是否大于0
            if (WebSaveInfo.FreeCount <= 0)
                return false;
        }
        else
        {
            if (WebSaveInfo.FreeCountSpecial <= 0)
                return false;
        }

        //满足时间条件
        if (FreeTime > 0)
            return false;

        // A draw is free only when a free count is left and the countdown from FreeTime has
        // reached zero.
        return true;
    }

    /// <summary>
    /// Scratch fields overwritten on each FreeTime read.
    /// </summary>
    DateTime freeTime;
    TimeSpan span;
    /// <summary>
    /// 免费时间countdown
    /// </summary>
    public double FreeTime
    {
        get
        {
            // Parses the stored timestamp. DateTime.Parse throws on a string it cannot read, so
            // the save must hold a valid date.
            if (LotteryType == LotteryType.Normal || LotteryType == LotteryType.Weapon)
            {
                freeTime = System.DateTime.Parse(WebSaveInfo.LastFreeTime);
            }
            else
            {
                freeTime = System.DateTime.Parse(WebSaveInfo.LastSpecialFreeTime);
            }

            // Time elapsed since the last free draw, measured by server time.
            span = ServerTime.Instance.GetTime(true) - freeTime;
            // Remaining time is the reset interval minus the elapsed seconds. With an interval of
            // 28800 and a last free draw 10800 seconds ago, 18000 seconds remain.
            double leftFreeTime = freeCountResetTime - span.TotalSeconds;
            // A negative value means the wait has passed. A save reset to the 1970 timestamp
            // always lands here and reads as 0.
            if (leftFreeTime < 0)
            {
                leftFreeTime = 0;
            }

            // An upper bound on the returned countdown.
            if (leftFreeTime > 86400)
            {
                leftFreeTime = 86400;
            }

            return leftFreeTime;
        }
    }

    /// <summary>
    /// Field initialiser, so the interval is read once when the singleton is built and not again.
    /// </summary>
    float freeCountResetTime = Common.GetStaticData(StaticDataEnum.LOTTERY_HERO_RESOURCE_DISCOUNT_TIME);
    public string FreeTimeStr
    {
        get
        {
            // Formats the truncated countdown through Util.ToTimeMinutes and appends a fixed
            // suffix.
            return Util.ToTimeMinutes((int)FreeTime) + "后免费";
        }
    }

    /// <summary>
    /// Output of CheckLotteryIsFree, read by the draw methods straight after calling it.
    /// </summary>
    bool isLotteryFree = false;

    /// <summary>
    /// Consumes a free draw when one is due. It writes the current server time in the same
    /// "yyyy-MM-dd HH:mm:ss" form that FreeTime parses back, then decrements the matching count.
    /// </summary>
    private void CheckLotteryIsFree()
    {
        // Cleared first so that a non-free result never carries over from an earlier draw.
        isLotteryFree = false;
        if (GetIsFree())
        {
            if (LotteryType == LotteryType.Normal || LotteryType == LotteryType.Weapon)
            {
                WebSaveInfo.LastFreeTime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
                WebSaveInfo.FreeCount--;

                // The local copy takes the server copy's values rather than doing its own
                // decrement, so both end up equal.
                UserSaveInfo.LastFreeTime = WebSaveInfo.LastFreeTime;
                UserSaveInfo.FreeCount = WebSaveInfo.FreeCount;
            }
            else
            {
                WebSaveInfo.LastSpecialFreeTime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
                WebSaveInfo.FreeCountSpecial--;

                UserSaveInfo.LastSpecialFreeTime = WebSaveInfo.LastSpecialFreeTime;
                UserSaveInfo.FreeCountSpecial = WebSaveInfo.FreeCountSpecial;
            }
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            isLotteryFree = true;
        }
    }

    /// <summary>
    /// 检查 是否有 折扣卡
    /// </summary>
    /// <returns></returns>
    public bool CheckLotteryIsDiscount()
    {
        // True while the server copy still has at least one discount use left.
        if (WebSaveInfo.DicountCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 使用折扣买物品
    /// </summary>
    public void UseLooteryDiscountBuyItem()
    {
        // Decrements the server copy, copies the result to the local copy and flags the save.
        WebSaveInfo.DicountCount--;
        UserSaveInfo.DicountCount = WebSaveInfo.DicountCount;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 获取 给玩家的物品 类型
    /// </summary>
    /// <returns></returns>
    public ItemType GetItemTypeByHudType()
    {
        // The currency item whose ID keys the deduct dictionary: Normal uses HeroToken, Special
        // uses HeroCard, and any other type uses WeaponCoin.
        ItemType _itemType = ItemType.None;
        if (LotteryType == LotteryType.Normal)
        {
            _itemType = ItemType.HeroToken;
        }
        else if (LotteryType == LotteryType.Special )
        {
            _itemType = ItemType.HeroCard;
        }
        else
        {
            _itemType = ItemType.WeaponCoin;
        }
        return _itemType;
    }
    
    /// <summary>
    /// 第一次抽
    /// </summary>
    /// <param name="_num"></param>
    private void useLottery_First(int _num)
    {
        // Handles the guided first draws: a single draw picks from the first- or second-draw table
        // and a ten-draw from the first-ten-draw tables, not from the pool counters.
        PG.PGDebug.LogError(string.Format("这是首抽,抽了{0}次", _num));
        // The shared buffers are emptied before reuse; lotterySuccess later reads itemRewards.
        gainItem.Clear();
        deductItem.Clear();
        itemRewards.Clear();
        ItemType _itemType = GetItemTypeByHudType();

        // A ten-draw charges ExpendNum, which still applies the 0.6 first-ten price because
        // TenFirstDrawLst is trimmed only further down. A Normal first ten-draw costs (int)(10 *
        // 0.6) = 6.
        if (_num > 1)
        {
            deductItem.Add((int)_itemType, ExpendNum);
        }
        else
        {
            // A single draw tries to use up a free draw before charging ExpendOneNum.
            CheckLotteryIsFree();
            if (!isLotteryFree)
            {
                deductItem.Add((int)_itemType, ExpendOneNum);
            }
        }

        // Counters are incremented before the pick, so GetLotteryItem_First sees the updated
        // accumulateNumber.
        if (_num == 1)
        {
            if (LotteryType == LotteryType.Normal)
            {
                WebSaveInfo.AccumulateNumber++;
                UserSaveInfo.AccumulateNumber++;
            }
            else
            {
                WebSaveInfo.AccumulateNumberSpecial++;
                UserSaveInfo.AccumulateNumberSpecial++;
            }

            // With two entries left in SingleFirstDrawLst the first-draw table is used, with one
            // entry the second. The head entry is removed straight after, which moves the next
            // single draw to the following stage.
            itemRewards.Add(GetLotteryItem_First(false));
            WebSaveInfo.SingleFirstDrawLst.RemoveAt(0);
            UserSaveInfo.SingleFirstDrawLst.RemoveAt(0);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
        else if (_num == 10)
        {
            // Each of the ten picks is preceded by an increment, so starting from 0 the tenth pick
            // sees 10 and uses the FOR10COUNT table.
            for (int i = 0; i < _num; i++)
            {
                if (LotteryType == LotteryType.Normal)
                {
                    WebSaveInfo.AccumulateNumber++;
                    UserSaveInfo.AccumulateNumber++;
                }
                else
                {
                    WebSaveInfo.AccumulateNumberSpecial++;
                    UserSaveInfo.AccumulateNumberSpecial++;
                }

                itemRewards.Add(GetLotteryItem_First(true));
            }
            // One first-ten entry is removed per ten-draw, on both copies.
            WebSaveInfo.TenFirstDrawLst.RemoveAt(0);
            UserSaveInfo.TenFirstDrawLst.RemoveAt(0);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }


        // Merges rewards by ItemID, summing Num: two rewards of the same item with Num 1 and 3
        // become one gain of 4.
        for (int i = 0; i < itemRewards.Count; i++)
        {
            if (gainItem.ContainsKey(itemRewards[i].ItemID))
            {
                gainItem[itemRewards[i].ItemID] += itemRewards[i].Num;
            }
            else
            {
                gainItem.Add(itemRewards[i].ItemID, itemRewards[i].Num);
            }
        }

        if (itemRewards.Count > 1)
        {
            // The shuffle only reorders the display list; gainItem was already built, so the
            // amounts granted do not change.
            itemRewards = randomList(itemRewards);
        }

        //计算出哪些英雄已经拥有,除去这些英雄加到fullHeroDict字典里
        for (int i = 0, len = itemRewards.Count; i < len; i++)
        {
            // Records each IsZhengKa reward the player does not yet own in fullHeroDict, mapping
            // ItemID to its index in the shuffled list. The first index wins when an item appears
            // twice.
            if (itemRewards[i].IsZhengKa(LotteryType))
            {
                // Weapon rewards map through fashion data and the others through the card table;
                // -1 marks an ID that was not found.
                int _suiPianId = -1;
                if (LotteryType == LotteryType.Weapon)
                {
                    _suiPianId = DataManager.GetFashionDataByItemId(itemRewards[i].ItemID).Id;
                }
                else
                {
                    _suiPianId = Ex.GetSuiPianIDByItemId(DataManager.CardData, itemRewards[i].ItemID);
                }
                // Rewards with no ID mapping are logged and left out of fullHeroDict.
                if (_suiPianId == -1)
                {
                    PG.PGDebug.LogError(string.Format("未获取到{0}的碎片ID", itemRewards[i].ItemID));
                    continue;
                }
                if (LotteryType == LotteryType.Weapon)
                {
                    // Owned weapons are detected by the WeaponsDic key and owned cards by the
                    // Cards key.
                    if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(_suiPianId))
                    {
                        continue;
                    }
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_suiPianId))
                    {
                        continue;
                    }
                }
                if (!fullHeroDict.ContainsKey(itemRewards[i].ItemID))
                {
                    fullHeroDict.Add(itemRewards[i].ItemID, i);
                }
            }
        }

        // Only Normal draws add to LotterySpecialCount and the ProxyNewYear count.
        if (LotteryType == LotteryType.Normal)
        {
            //武将抽卡
            saveLocalLotteryCount(_num);
        }

        //美和幻武不算
        if (LotteryType != LotteryType.Weapon)
        {
            // Non-weapon draws feed the seven-day and XiaKeZhaoMu statistics, and weapon draws the
            // weapon counters. recGetLotteryItem skips its own statistics for these draws.
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ZhaoMuCount, _num, true, false);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeZhaoMu, _num, 0, TaskAchieveType.Normal, false);
        }
        else
        {
            Singleton<ProxyNewYear>.instance.AddStaticLeiJi(NewYearCeleType.ZhaoMuWeaponCount, _num);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.ZhaoMuWeaponCount, _num, 0, TaskAchieveType.Normal, false, null, string.Empty);
        }
        // Sends the combined deduct and gain in a single exchange; lotterySuccess shows the
        // results once it succeeds.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, SourceUseChineseType.十连抽, deductItem, gainItem, 1f, false, new Callback(lotterySuccess), null, false, false, false, null, null );
    }
    /// <summary>
    /// 随机新列表包含原始列表
    /// </summary>
    /// <param name="_playerReawrds"></param>
    /// <returns></returns>
    private List<LotteryRewardsStruct> randomList(List<LotteryRewardsStruct> _playerReawrds)
    {
        // Takes a random remaining element each round until the input is empty, so every order is
        // possible. The caller's list is emptied and a new list is returned.
        List<LotteryRewardsStruct> _tmpRewards = new List<LotteryRewardsStruct>();
        while (_playerReawrds.Count > 0)
        {
            // UnityEngine.Random.Range with ints excludes the upper bound, so index stays within
            // the list.
            int index = UnityEngine.Random.Range(0, _playerReawrds.Count);
            _tmpRewards.Add(_playerReawrds[index]);
            _playerReawrds.RemoveAt(index);
        }
        return _tmpRewards;
    }

    /// <summary>
    /// Item ID to amount for the pending exchange, rebuilt on every draw.
    /// </summary>
    private Dictionary<int, int> gainItem = new Dictionary<int, int>();
    /// <summary>
    /// Item ID to cost for the pending exchange; it stays empty when a single draw is free.
    /// </summary>
    private Dictionary<int, int> deductItem = new Dictionary<int, int>();
    /// <summary>
    /// Rewards of the draw in progress; lotterySuccess hands this list to the animation panel.
    /// </summary>
    List<LotteryRewardsStruct> itemRewards = new List<LotteryRewardsStruct>();
    /// <summary>
    /// 使用招财令
    /// </summary>
    private void useLottery(int _num)
    {
        //首单或者首十
        if (_num == 1 && WebSaveInfo.SingleFirstDrawLst.Count == 1)
        {
            // A single draw with exactly one first-draw entry left is the second guided draw, so
            // it goes to useLottery_First.
            useLottery_First(1);
            return;
        }
        // Logs the lotteryNumber field from the reply, which can differ from _num for a routed
        // draw.
        PG.PGDebug.LogError("使用了" + lotteryNumber + "张招财令");
        gainItem.Clear();
        deductItem.Clear();
        itemRewards.Clear();
        // Unlike useLottery_First, this path empties fullHeroDict before filling it again.
        fullHeroDict.Clear();
        int _itemType = (int)GetItemTypeByHudType();

        // The same pricing rule as useLottery_First: a ten-draw pays ExpendNum, and a single draw
        // is free or pays ExpendOneNum.
        if (_num > 1)
        {
            deductItem.Add(_itemType, ExpendNum);
        }
        else
        {
            CheckLotteryIsFree();
            if (!isLotteryFree)
            {
                deductItem.Add(_itemType, ExpendOneNum);
            }
        }

        // Each draw first ages the counters on both copies and raises the accumulate count, then
        // picks; the pick therefore sees the post-increment count.
        for (; _num > 0; _num--)
        {
            // 更新玩家个人数据
            updatePlayerData(WebSaveInfo);
            // The local copy is updated second because createTrueItemPool reads counters through
            // PoolSaveData, which is that copy.
            updatePlayerData(UserSaveInfo);

            if (LotteryType == LotteryType.Normal)
            {
                // Counted one draw at a time, so a Normal ten-draw reaches saveLocalLotteryCount
                // ten times with 1.
                saveLocalLotteryCount(1);
            }

            //添加得到的物品到gaindItem;
            itemRewards.Add(GetLotteryItem());

            // Set on every iteration; the flag stays raised either way.
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }

        // The same ItemID aggregation as in useLottery_First.
        for (int i = 0; i < itemRewards.Count; i++)
        {
            if (gainItem.ContainsKey(itemRewards[i].ItemID))
            {
                gainItem[itemRewards[i].ItemID] += itemRewards[i].Num;
            }
            else
            {
                gainItem.Add(itemRewards[i].ItemID, itemRewards[i].Num);
            }
        }

        if (itemRewards.Count > 1)
        {
            itemRewards = randomList(itemRewards);
        }
        
        //计算出哪些英雄已经拥有,除去这些英雄加到fullHeroDict字典里
        for (int i = 0, len = itemRewards.Count; i < len; i++)
        {
            // The same ownership filter as in useLottery_First, filling fullHeroDict with unowned
            // IsZhengKa rewards.
            if (itemRewards[i].IsZhengKa(LotteryType))
            {
                int _suiPianId = -1;
                if (LotteryType == LotteryType.Weapon)
                {
                    _suiPianId = DataManager.GetFashionDataByItemId(itemRewards[i].ItemID).Id;
                }
                else
                {
                    _suiPianId = Ex.GetSuiPianIDByItemId(DataManager.CardData, itemRewards[i].ItemID);
                }
                if (_suiPianId == -1)
                {
                    PG.PGDebug.LogError(string.Format("未获取到{0}的碎片ID", itemRewards[i].ItemID));
                    continue;
                }
                if (LotteryType == LotteryType.Weapon)
                {
                    if(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(_suiPianId))
                    {
                        continue;
                    }
                }
                else
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_suiPianId))
                    {
                        continue;
                    }
                }
                
                if (!fullHeroDict.ContainsKey(itemRewards[i].ItemID))
                {
                    fullHeroDict.Add(itemRewards[i].ItemID, i);
                }
            }
        }
        // The shared list in Common is emptied before the exchange starts.
        Common.GetAllFullHeroStruct.Clear();
        // Exchange request; lotterySuccess runs when it succeeds.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, SourceUseChineseType.十连抽, deductItem, gainItem, 1f, false, new Callback(lotterySuccess), null);
    }

    /// <summary>
    /// Filled by the draw methods and read through FullHeroDict by other code, keyed by ItemID with
    /// the index in itemRewards as value.
    /// </summary>
    private Dictionary<int, int> fullHeroDict = new Dictionary<int, int>();

    /// <summary>
    /// 抽中了全英雄,或者需要屏蔽的武将ID
    /// </summary>
    public Dictionary<int, int> FullHeroDict
    {
        get { return fullHeroDict; }
    }

    /// <summary>
    /// Runs after a successful exchange. It reports the draw kind, uploads the save, swaps the wait
    /// panel for the result animation and refreshes the lottery UI.
    /// </summary>
    private void lotterySuccess()
    {

        // A one-reward draw reports "1","0" and any larger draw "0","1".
        if (itemRewards.Count == 1)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ShiLianChou_Use, "1", "0", string.Empty);
        }
        else
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ShiLianChou_Use, "0", "1", string.Empty);
        }

        ProxyUser.Instance.ReqUploadUserSave();

        closeWaitPanel();
        // The animation receives the shuffled itemRewards along with the current LotteryType.
        HudLotteryAnim animPanel = HudManager.Instance.OpenHud(HudType.HudLotteryAnim, false, null, true, string.Empty) as HudLotteryAnim;
        if (animPanel != null)
        {
            animPanel.SetData(itemRewards, LotteryType);
        }

        // Only activity pools with a known integral gain 10 points per reward, so a ten-draw adds
        // 100 locally before the refresh broadcast.
        if (activityId > 0 && inergralNum >= 0)
        {
            inergralNum = inergralNum + itemRewards.Count * 10;
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), -1);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_NEWLOTTERY_UI.ToString());
    }

    /// <summary>
    /// 更新玩家数据存储
    /// </summary>
    /// <param name="_info"></param>
    private void updatePlayerData(LotteryPoolSaveInfo _info)
    {
        // Raises the accumulate counter for the current type, then ages the counters of the
        // current pool's record.
        if (LotteryType == LotteryType.Normal)
        {
            _info.AccumulateNumber++;
        }
        else
        {
            _info.AccumulateNumberSpecial++;
        }

        // Finds the record for poolId and decrements every counter in both lists, with a floor of
        // 0: [3,1,0] becomes [2,0,0]. If no record matches, only the accumulate counter changes.
        for (int data = 0; data < _info.GetPoolDatas().Count; data++)
        {
            if (_info.GetPoolDatas()[data].PoolId == poolId)
            {
                for (int todataNum = 0; todataNum < _info.GetPoolDatas()[data].itemPoolDataNum.Count; todataNum++)
                {
                    _info.GetPoolDatas()[data].itemPoolDataNum[todataNum]--;
                    if (_info.GetPoolDatas()[data].itemPoolDataNum[todataNum] < 0)
                    {
                        _info.GetPoolDatas()[data].itemPoolDataNum[todataNum] = 0;
                    }
                }

                for (int forTendata = 0; forTendata < _info.GetPoolDatas()[data].itemPoolForTenDataNum.Count; forTendata++)
                {
                    _info.GetPoolDatas()[data].itemPoolForTenDataNum[forTendata]--;
                    if (_info.GetPoolDatas()[data].itemPoolForTenDataNum[forTendata] < 0)
                    {
                        _info.GetPoolDatas()[data].itemPoolForTenDataNum[forTendata] = 0;
                    }
                }
                // Pool records are unique per ID, so the search stops at the first match.
                break;
            }
        }
    }

    /// <summary>
    /// 第一次抽
    /// </summary>
    /// <param name="_isTen"></param>
    /// <returns></returns>
    private LotteryRewardsStruct GetLotteryItem_First(bool _isTen)
    {
        // Chooses a static table for the guided draws and picks from it with getLotteryItem;
        // server-sent items still take precedence there.
        Static2Data sdata;
        if (_isTen)
        {
            // accumulateNumber was already incremented by the caller, so a ten-draw starting from
            // 0 uses the FOR10COUNT table for its tenth pick only.
            if (accumulateNumber % 10 == 0 && accumulateNumber > 0)
            {
                PG.PGDebug.LogErrorFormat("使用奖池次数{0},当前使用的是第十次的卡池", accumulateNumber);
                if (LotteryType != LotteryType.Weapon)
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_HERO_FIRSTTENDRAWFOR10COUNT);
                }
                else
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_WEAPON_FIRSTTENDRAWFOR10COUNT);
                }
                    
            }
            else
            {
                PG.PGDebug.LogErrorFormat("使用奖池次数{0},当前使用的是非第十次的卡池", accumulateNumber);
                if (LotteryType != LotteryType.Weapon)
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_HERO_FIRSTTENDRAW);
                }
                else
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_WEAPON_FIRSTTENDRAW);
                }
                    
            }
        }
        else
        {
            // Two entries left means the very first single draw.
            if (WebSaveInfo.SingleFirstDrawLst.Count == 2)
            {
                sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_HERO_FIRSTDRAW);
            }
            else if (WebSaveInfo.SingleFirstDrawLst.Count == 1)
            {
                // Weapon saves reset by _ResetSaveInfo start with one entry, so their first single
                // draw takes this branch and uses the weapon first-draw table.
                if (LotteryType != LotteryType.Weapon)
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_HERO_SECONDDRAW);
                }
                else
                {
                    sdata = DataManager.GetStatic2DataByType(StaticDataEnum.LOTTERY_WEAPON_FIRSTDRAW);
                }
                    
            }
            else
            {
                // Any other count yields no table, and an empty reward struct is returned.
                PG.PGDebug.LogError("类型错误");
                sdata = null;
            }
        }

        if (sdata != null)
        {
            return getLotteryItem(sdata.ItemPoolList);
        }
        return new LotteryRewardsStruct();
    }

    /// <summary>
    /// 获得 结算物品
    /// </summary>
    /// <returns></returns>
    public LotteryRewardsStruct GetLotteryItem()
    {
        // Every tenth draw, while the count is above zero, picks from the tenth-draw list: a count
        // of 20 takes it, 21 does not. resetFor10 passes that choice on to resetNum.
        resetFor10 = false;
        if (accumulateNumber % 10 == 0 && accumulateNumber > 0)
        {
            PG.PGDebug.LogErrorFormat("使用奖池次数{0},当前使用的是第十次的卡池", accumulateNumber);
            resetFor10 = true;
            createTrueItemPool(true);
        }
        else
        {
            PG.PGDebug.LogErrorFormat("使用奖池次数{0},当前使用的是非第十次的卡池", accumulateNumber);
            resetFor10 = false;
            createTrueItemPool(false);
        }

        // getLotteryItem returns a queued server item first, whenever the queue has one.
        LotteryRewardsStruct lRS = getLotteryItem(trueItemPool);

        PG.PGDebug.LogError(string.Format("获得物品ID为{0},数量为{1}", lRS.ItemID, lRS.Num));

        // Restores the counters of the won group so that it must run down again before it is
        // eligible.
        resetNum(lRS);
        return lRS;
    }

    /// <summary>
    /// 减少动抽 增加 保底
    /// </summary>
    private void resetNum(LotteryRewardsStruct _reward)
    {
        // For every table entry whose GroupId matches the reward's GroupID, both copies' counters
        // at that index go back to the entry's Times. With Times 30, a won group's counters return
        // to 30.
        if (resetFor10)
        {
            for (int i = 0; i < LotteryData.ItemPoolFor10CountList.Count; i++)
            {
                if (_reward.GroupID == LotteryData.ItemPoolFor10CountList[i].GroupId)
                {
                    WebSaveData.itemPoolForTenDataNum[i] = LotteryData.ItemPoolFor10CountList[i].Times;
                    PoolSaveData.itemPoolForTenDataNum[i] = LotteryData.ItemPoolFor10CountList[i].Times;
                }
            }
        }
        else
        {
            for (int i = 0; i < LotteryData.ItemPoolList.Count; i++)
            {
                if (_reward.GroupID == LotteryData.ItemPoolList[i].GroupId)
                {
                    WebSaveData.itemPoolDataNum[i] = LotteryData.ItemPoolList[i].Times;
                    PoolSaveData.itemPoolDataNum[i] = LotteryData.ItemPoolList[i].Times;
                }
            }
        }
        // Both copies were changed, so the save is flagged.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// Set by GetLotteryItem and read by resetNum in the same call chain.
    /// </summary>
    private bool resetFor10 = false;

    //需要得到真实的数值
    private List<HeroLotteryStruct> trueItemPool = new List<HeroLotteryStruct>();
    /// <summary>
    /// 生成真实的数据池
    /// </summary>
    /// <param name="isFor10"></param>
    void createTrueItemPool(bool isFor10 = false)
    {
        // Rebuilt on every pick. An entry is eligible when its saved counter is 1 or less:
        // counters [5,1,0] admit only the second and third entries. With none eligible,
        // getLotteryItem returns an empty struct.
        trueItemPool.Clear();
        if (isFor10)
        {
            for (int i = 0; i < LotteryData.ItemPoolFor10CountList.Count; i++)
            {
                // Counters are read from the local copy through PoolSaveData, by the table's
                // index.
                if (PoolSaveData.itemPoolForTenDataNum[i] - 1 <= 0)
                {
                    
                    trueItemPool.Add(LotteryData.ItemPoolFor10CountList[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < LotteryData.ItemPoolList.Count; i++)
            {
                if (PoolSaveData.itemPoolDataNum[i] - 1 <= 0)
                {
                    trueItemPool.Add(LotteryData.ItemPoolList[i]);
                }
            }
        }
        // Builds a '#'-separated list of eligible item IDs for the log.
        string content = string.Empty;
        for (int i = 0; i < trueItemPool.Count; i++)
        {
            content += trueItemPool[i].ItemId.ToString();
            content += '#';
        }
        PG.PGDebug.LogError(string.Format("当前真实奖池数据为:{0}", content));
    }

    /// <summary>
    /// 获取玩家的历史卡池数据
    /// </summary>
    /// <param name="itemPoolID"></param>
    /// <returns></returns>
    private LotteryPoolSaveData getUserSaveDataById(int _poolId)
    {
        // A linear search of the local copy; it returns null and logs when no record matches.
        for (int i = 0; i < UserSaveInfo.GetPoolDatas().Count; i++)
        {
            if (_poolId == UserSaveInfo.GetPoolDatas()[i].PoolId)
            {
                return UserSaveInfo.GetPoolDatas()[i];
            }
        }
        // Logs the poolId field, not the _poolId argument.
        PG.PGDebug.LogError(string.Format("不存在该ID:{0}的奖池存档!", poolId));
        return null;
    }

    /// <summary>
    /// 获取玩家的历史卡池数据
    /// </summary>
    /// <param name="itemPoolID"></param>
    /// <returns></returns>
    private LotteryPoolSaveData getWebSaveDataById(int _poolId)
    {
        // The same search over the server copy.
        for (int i = 0; i < WebSaveInfo.GetPoolDatas().Count; i++)
        {
            if (_poolId == WebSaveInfo.GetPoolDatas()[i].PoolId)
            {
                return WebSaveInfo.GetPoolDatas()[i];
            }
        }
        PG.PGDebug.LogError("不存在该ID的奖池存档!");
        return null;
    }

    /// <summary>
    /// 获取物品
    /// </summary>
    /// <param name="_lotteryPool"></param>
    /// <returns></returns>
    private LotteryRewardsStruct getLotteryItem(List<HeroLotteryStruct> _lotteryPool) 
    {
        //服务器抽出的物品
        if (serverItems.Count > 0)
        {
            // Items drawn by the server are handed out in the order received, each replacing one
            // local pick until the queue is empty.
            return serverItems.Dequeue();
        }

        //权重和
        int _weightCount = 0;

        //放大的区间索引表
        List<int> _weightIndexLst = new List<int>();

        //计算总权重,以及放大区间
        for (int i = 0; i < _lotteryPool.Count; i++)
        {
            // An entry with weight 0 is logged; its bound equals the previous one, so it can never
            // be chosen.
            if (_lotteryPool[i].Weight == 0)
            {
                PG.PGDebug.LogWarning(string.Format("{0}物品的权重为0", _lotteryPool[i].ItemId));
            }
            // Running totals form the bounds: weights [5,0,15] give [5,5,20]. A roll of 3 picks
            // index 0 and a roll of 7 picks index 2.
            _weightCount += _lotteryPool[i].Weight;
            _weightIndexLst.Add(_weightCount);
        }

        // The roll is in [0, total), because the upper bound is excluded for ints.
        int _index = UnityEngine.Random.Range(0, _weightCount);
        for (int i = 0; i < _weightIndexLst.Count; i++)
        {
            if (_index < _weightIndexLst[i])
            {
                return Common.ConvertHeroLotteryStructToLotteryRewardsStruct(_lotteryPool[i]);
            }
        }
        // Reached only when the pool is empty or every weight is zero.
        return new LotteryRewardsStruct();
    }

    /// <summary>
    /// 创建 卡池保存数据
    /// </summary>
    /// <param name="_poolId"></param>
    /// <returns></returns>
    public LotteryPoolSaveData CreatePoolSaveData(int _poolId)
    {
        // Builds a record like saveLotteryData's, with counters at each entry's Times, but returns
        // it without storing it anywhere.
        LotteryPoolSaveData _data = new LotteryPoolSaveData();
        _data.PoolId = _poolId;

        for (int i = 0; i < LotteryData.ItemPoolList.Count; i++)
        {
            _data.itemPoolDataNum.Add(LotteryData.ItemPoolList[i].Times);
        }

        for (int j = 0; j < LotteryData.ItemPoolFor10CountList.Count; j++)
        {
            _data.itemPoolForTenDataNum.Add(LotteryData.ItemPoolFor10CountList[j].Times);
        }

        return _data;
    }

    /// <summary>
    /// 获取 卡池的ID
    /// </summary>
    /// <returns></returns>
    public int GetLotteryPoolId()
    {
        // The first group entry with a known type decides: EVERYDAY picks a random member of its
        // group and EVERYWEEK indexes by DayOfWeek, Sunday being 0. EVERYMONTH indexes by Day - 1,
        // so day 31 needs 31 entries.
        for (int i = 0; i < DataManager.InitItemPoolData.Count; i++)
        {
            if (DataManager.InitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYDAY)
            {
                poolId = DataManager.InitItemPoolData[i].PoolGroup[UnityEngine.Random.Range(0, DataManager.InitItemPoolData[i].PoolGroup.Count)];
                return poolId;
            }
            else if (DataManager.InitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYWEEK)
            {
                DateTime dateTime = ServerTime.Instance.GetTime(true);
                poolId = DataManager.InitItemPoolData[i].PoolGroup[(int)dateTime.DayOfWeek];
                return poolId;
            }
            else if (DataManager.InitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYMONTH)
            {
                DateTime dateTime = ServerTime.Instance.GetTime(true);
                poolId = DataManager.InitItemPoolData[i].PoolGroup[dateTime.Day - 1];
                return poolId;
            }
        }
        // No group of a known type was found.
        return -10000;
    }

    /// <summary>
    /// 获取武器 卡池的ID
    /// </summary>
    /// <returns></returns>
    public int GetWeaponLotteryPoolId()
    {
        // The same selection over the weapon group table, which also writes poolId as a side
        // effect.
        for (int i = 0; i < DataManager.WeaponInitItemPoolData.Count; i++)
        {
            if (DataManager.WeaponInitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYDAY)
            {
                poolId = DataManager.WeaponInitItemPoolData[i].PoolGroup[UnityEngine.Random.Range(0, DataManager.WeaponInitItemPoolData[i].PoolGroup.Count)];
                return poolId;
            }
            else if (DataManager.WeaponInitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYWEEK)
            {
                DateTime dateTime = ServerTime.Instance.GetTime(true);
                poolId = DataManager.WeaponInitItemPoolData[i].PoolGroup[(int)dateTime.DayOfWeek];
                return poolId;
            }
            else if (DataManager.WeaponInitItemPoolData[i].Type == LOTTERYGROUP_TYPE.EVERYMONTH)
            {
                DateTime dateTime = ServerTime.Instance.GetTime(true);
                poolId = DataManager.WeaponInitItemPoolData[i].PoolGroup[dateTime.Day - 1];
                return poolId;
            }
        }
        return -10000;
    }

    public void AddListener()
    {
        // Each handler registered here is removed by ReleaseListener with the same key, so the two
        // must be kept in pairs.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_OPEN_HUD.ToString(), recOpenHud);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_OPEN_WEAPON_HUD.ToString(), recOpenWeaponHud);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY.ToString(), recGetLotteryItem);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_RANKLIST.ToString(), OnRecLotteryRandList);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY_LOCAL.ToString(), recUseLotteryLocal);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_OPEN_HUD.ToString(), recOpenHud);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_OPEN_WEAPON_HUD.ToString(), recOpenWeaponHud);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY.ToString(), recGetLotteryItem);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_RANKLIST.ToString(), OnRecLotteryRandList);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY_LOCAL.ToString(), recUseLotteryLocal);
    }

    /// <summary>
    /// 首次抽卡 本地
    /// </summary>
    private void lotteryTen_Local()
    {
        // The guided first single draw goes through this request; its reply arrives at
        // recUseLotteryLocal.
        ReqUseLotteryLocal localLottery = new ReqUseLotteryLocal();
        localLottery.LotteryNumber = 1;
        localLottery.HttpRequest();
    }

    public void LotteryOne(LotteryType type)
    {
        // Set before any branch, so the request and its reply handler read the right save set.
        LotteryType = type;
        if (type == LotteryType.Normal)
        {
            // While more than one first-draw entry is left, the draw goes through the local
            // request.
            if (IsSingleFirst())
            {
                //第一次抽卡 本地发
                lotteryTen_Local();
            }
            else
            {
                ReqLottery(1);
            }
        }
        else if (type == LotteryType.Special)
        {
            ReqLottery(1);
        }
        else 
        {
            // Weapon single draws are sent with MustWebServer false; the other draws keep the
            // default true.
            ReqLottery(1,false);
        }
    }

    public void LotteryTen(LotteryType type)
    {
        // Sets the type, then requests ten draws; every branch sends the same request.
        LotteryType = type;
        if (type == LotteryType.Normal)
        {
            ReqLottery(10);
        }
        else if (type == LotteryType.Special)
        {
            ReqLottery(10);
        }
        else
        {
            ReqLottery(10);
        }
    }

    private void ReqLottery(int _num, bool mustServer = true)
    {
        // Normal and Weapon send an integral of 0, and Special sends 10 per draw.
        ReqUseLottery reqUseLotterys = new ReqUseLottery();
        reqUseLotterys.LotteryNumber = _num;
        reqUseLotterys.LotteryIntegral = LotteryType == LotteryType.Normal || LotteryType == LotteryType.Weapon? 0 : _num * 10;
        reqUseLotterys.ReqFailedCallback = lotteryFailed;
        reqUseLotterys.MustWebServer = mustServer;
        // Refreshes the serialized form inside the save info before the whole object is serialized
        // to JSON.
        WebSaveInfo.SerializedSaveInfo();
        reqUseLotterys.SaveInfo = Newtonsoft.Json.JsonConvert.SerializeObject(WebSaveInfo);
        // Stores the weapon points due, 10 per draw, for recGetLotteryItem to grant once the reply
        // arrives.
        WeaponLotteryIntegral = LotteryType == LotteryType.Weapon? _num * 10 : 0;
        reqUseLotterys.HttpRequest();
    }


    private void openWaitPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true, string.Empty);
    }

    private void closeWaitPanel()
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    private void lotteryFailed(int _failId)
    {
        // Re-shows the draw buttons, tells the player the request failed and closes the wait
        // panel.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_SHOW_BUTTONS.ToString());
        HudTips.Instance.PlayTip(string.Format("网络连接错误，请重试"));
        closeWaitPanel();
    }

    private RecLotteryRankList lotteryRankInfo;

    public RecLotteryRankList LotteryRankInfo
    {
        get { return lotteryRankInfo; }
    }

    public void OnRecLotteryRandList(RecWebBase _msg)
    {
        // A reply with a non-zero result is ignored and the previous ranking is kept.
        if (_msg != null && _msg.Result != 0)
        {
            return;
        }

        lotteryRankInfo = _msg as RecLotteryRankList;
        PG.PGDebug.LogError ("接收到排行榜数据：" + LotteryRankInfo.UserRank + "/" + LotteryRankInfo.RankList.Count);
    }

    /// <summary>
    /// Set by the open-panel replies; a value of 0 or below means the server gave no pool.
    /// </summary>
    public int webPoolId = 0;

    /// <summary>
    /// Integral total from recOpenHud, raised locally by lotterySuccess for activity pools.
    /// </summary>
    private int inergralNum = 0;
    /// <summary>
    /// 积分
    /// </summary>
    public int InergralNum
    {
        get { return inergralNum; }
    }

    /// <summary>
    /// 活动Id
    /// </summary>
    int activityId = -1000;
    /// <summary>
    /// Defaults to -1000, so the save-info reset checks return early until a reply sets a real ID.
    /// </summary>
    public int ActivityId
    {
        get { return activityId; }
    }

    //抽卡让利
    float tenDiscount = 0f;
    /// <summary>
    /// Read once at construction and used by TenLotteryDiscount whenever the server's value is 0 or
    /// -1.
    /// </summary>
    float _tenDiscout = Common.GetStaticData(StaticDataEnum.LOTTERY_HERO_DISCOUNT);

    public string StartTime;
    public string EndTime;
    private List<LotteryIntegralRewardItem> m_IntegralRewardsLst;

    public List<LotteryIntegralRewardItem> IntegralRewardsLst
    {
        get
        {
            // Created empty on first access when no reply has supplied a list yet.
            if (m_IntegralRewardsLst == null)
            {
                m_IntegralRewardsLst = new List<LotteryIntegralRewardItem>();
            }
            return m_IntegralRewardsLst;
        }
    }

    /// <summary>
    /// 收到打开抽卡面板的回调
    /// </summary>
    /// <param name="_msg"></param>
    private void recOpenHud(RecWebBase _msg)
    {
        // A reply with a non-zero result is ignored and no state changes.
        if (_msg != null && _msg.Result != 0)
        {
            return;
        }

        var msg = _msg as RecOpenLottery;
        // Must be set before ReqUpdateLotterySaveInfo, which compares it with the stored activity
        // ID.
        this.activityId = msg.ActivityId;
        ReqUpdateLotterySaveInfo();

        webPoolId = msg.PoolId;
        inergralNum = msg.GetIntegral;
        tenDiscount = msg.Discount;

        this.StartTime = msg.StartTime;
        this.EndTime = msg.EndTime;
        this.m_IntegralRewardsLst = msg.LotteryIntegralRewardItems;

        PG.PGDebug.LogError(string.Format("收到打开抽卡面板的回传信息了{0}/{1}/{2}", webPoolId, inergralNum, activityId));

        // When the server's pool differs from the saved one, the cached values are cleared and
        // both copies and poolId switch to the new pool.
        if (webPoolId > 0)
        {
            if (WebSaveInfo.PoolId != webPoolId)
            {
                //切换到另一个卡池了
                ClearData();
                WebSaveInfo.PoolId = webPoolId;
                UserSaveInfo.PoolId = webPoolId;
                poolId = webPoolId;
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }

            // An activity pool with a new, positive activity ID clears the claimed integral
            // rewards and drops the pool's saved counters, so init rebuilds them from the table.
            if (DataManager.CheckLotteryDrawIsActivityPool(DataManager.LotteryDrawDatas, webPoolId) && ActivityId > 0 && ActivityId != WebSaveInfo.ActitvityId)
            {
                //烽火戏诸侯 奖池同一天不是打开两次，而是第二活动开始时间与第一活动的开始时间重叠导致客户端不刷新
                _ResetIntegralRewardSaveInfo();
                resetActivityPool(activityId, webPoolId);
            }
        }
    }

    /// <summary>
    /// 收到打开抽卡面板的武器回调
    /// </summary>
    /// <param name="_msg"></param>
    private void recOpenWeaponHud(RecWebBase _msg)
    {
        if (_msg != null && _msg.Result != 0)
        {
            return;
        }

        // Mirrors recOpenHud for weapons but leaves inergralNum unchanged, so the log shows the
        // previous value.
        var msg = _msg as RecOpenWeapoLottery;
        this.activityId = msg.ActivityId;
        ReqUpdateWeaponLotterySaveInfo();

        webPoolId = msg.PoolId;
        tenDiscount = msg.Discount;

        this.StartTime = msg.StartTime;
        this.EndTime = msg.EndTime;

        PG.PGDebug.LogError(string.Format("收到打开抽卡面板的回传信息了{0}/{1}/{2}", webPoolId, inergralNum, activityId));

        if (webPoolId > 0)
        {
            if (WebSaveInfo.PoolId != webPoolId)
            {
                //切换到另一个卡池了
                ClearData();
                WebSaveInfo.PoolId = webPoolId;
                UserSaveInfo.PoolId = webPoolId;
                poolId = webPoolId;
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }

            if (DataManager.CheckLotteryDrawIsActivityPool(DataManager.LotteryDrawDatas, webPoolId) && ActivityId > 0 && ActivityId != WebSaveInfo.ActitvityId)
            {
                //烽火戏诸侯 奖池同一天不是打开两次，而是第二活动开始时间与第一活动的开始时间重叠导致客户端不刷新
                _ResetIntegralRewardSaveInfo();
                resetActivityPool(activityId, webPoolId);
            }
        }
    }


    /// <summary>
    /// 切换奖池时，重置抽卡奖池 积分
    /// </summary>
    private void _ResetIntegralRewardSaveInfo()
    {
        // Creates a missing list or empties an existing one, on both copies.
        if (WebSaveInfo.HasGotIntegralRewardIDLst == null)
        {
            WebSaveInfo.HasGotIntegralRewardIDLst = new List<int>();
        }
        else
        {
            WebSaveInfo.HasGotIntegralRewardIDLst.Clear();
        }

        if (UserSaveInfo.HasGotIntegralRewardIDLst == null)
        {
            UserSaveInfo.HasGotIntegralRewardIDLst = new List<int>();
        }
        else
        {
            UserSaveInfo.HasGotIntegralRewardIDLst.Clear();
        }

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 重置奖池
    /// </summary>
    /// <param name="_activityId"></param>
    /// <param name="_webPoolId"></param>
    private void resetActivityPool(int _activityId, int _webPoolId)
    {
        int _index = -1;
        // Finds the record's index in the server copy and removes that same index from the local
        // copy, which assumes both lists hold records in the same order.
        for (int i = 0, len = WebSaveInfo.poolDatas.Count; i < len; i++)
        {
            if (_webPoolId == WebSaveInfo.poolDatas[i].PoolId)
            {
                _index = i;
                break;
            }
        }

        if (_index != -1)
        {
            WebSaveInfo.poolDatas.RemoveAt(_index);
            // Each copy's serialized form is refreshed after its list changes.
            WebSaveInfo.SerializedSaveInfo();
            UserSaveInfo.poolDatas.RemoveAt(_index);
            UserSaveInfo.SerializedSaveInfo();
            saveActivityId(_activityId);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            PG.PGDebug.LogError("重置活动卡池成功!");
        }

        // The activity ID is stored whether or not a matching record was found.
        saveActivityId(_activityId);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 保存活动ID
    /// </summary>
    /// <param name="_activityId"></param>
    private void saveActivityId(int _activityId)
    {
        // Writes the same ID to both copies.
        WebSaveInfo.ActitvityId = _activityId;
        UserSaveInfo.ActitvityId = _activityId;
    }

    //是几张招财令
    int lotteryNumber = -1;

    //服务器抽出的物品，按抽的次序
    Queue<LotteryRewardsStruct> serverItems = new Queue<LotteryRewardsStruct>();


    /// <summary>
    /// 收到获取卡池的回调
    /// </summary>
    /// <param name="_msg"></param>
    private void recGetLotteryItem(RecWebBase _msg)
    {
        if (_msg != null && _msg.Result != 0)
        {
            return;
        }

        // Takes the draw count from the reply; recGetLotteryItem then routes on it.
        var msg = _msg as RecUseLottery;
        lotteryNumber = msg.LotteryNumber;
        // Replaces the queue with the reply's items, or with an empty one when the reply has none;
        // getLotteryItem consumes it.
        serverItems = new Queue<LotteryRewardsStruct>(msg.Items ?? new List<LotteryRewardsStruct>());
        // Weapon draws grant WeaponLotteryIntegral of item 7006 through a separate exchange with
        // nothing deducted and no callback.
        if(LotteryType == LotteryType.Weapon)
        {
            Dictionary<int, int> gainItem = new Dictionary<int, int>();
            Dictionary<int, int> deductItem = new Dictionary<int, int>();
            gainItem.Add(7006, WeaponLotteryIntegral);
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, SourceUseChineseType.十连抽, deductItem, gainItem, 1f, false, null);
        }

        //首抽和首十连的统计在useLottery_First中已计入
        bool firstDraw = lotteryNumber == 1 ? IsSingleFirst() || IsSingleTwo() : IsSingleTen();
        // firstDraw is captured before dispatch because the draw methods remove first-draw
        // entries, which changes what the IsSingle checks return. A single draw counts as first
        // when IsSingleFirst or IsSingleTwo holds, matching the routing in useLottery.
        if(lotteryNumber == 1)
        {
            if (IsSingleFirst())
            {
                useLottery_First(lotteryNumber);
            }
            else
            {
                useLottery(lotteryNumber);
            }
            PGCollectClient.Instance.DrawLottery(ProxyUser.Instance.RecLogin.UserInfo, LotteryType, lotteryNumber);
        }
        else if (lotteryNumber == 10)
        {
            if (IsSingleTen())
            {
                useLottery_First(lotteryNumber);
            }
            else
            {
                useLottery(lotteryNumber);
            }
            PGCollectClient.Instance.DrawLottery(ProxyUser.Instance.RecLogin.UserInfo, LotteryType, lotteryNumber);
        }
        else
        {
            // Counts other than 1 and 10 are logged and dropped without drawing.
            PG.PGDebug.LogError("数据异常");
            return;
        }
        // First draws return here because useLottery_First has already added their statistics.
        if (firstDraw)
        {
            return;
        }

        //注意：非武器活动抽卡需要加上7日庆典统计，避免后续新庆典项目调用时计入武器活动抽卡次数
        if (LotteryType != LotteryType.Weapon)
        {
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ZhaoMuCount, lotteryNumber, true, false);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeZhaoMu, lotteryNumber, 0, TaskAchieveType.Normal, false);
        }
        else
        {
            Singleton<ProxyNewYear>.instance.AddStaticLeiJi(NewYearCeleType.ZhaoMuWeaponCount, lotteryNumber);
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.ZhaoMuWeaponCount, lotteryNumber, 0, TaskAchieveType.Normal, false, null, string.Empty);
        }

    }

    /// <summary>
    /// 使用招财令收到的回调
    /// </summary>
    /// <param name="_msg"></param>
    private void recUseLotteryLocal(RecWebBase _msg)
    {
        if (_msg != null && _msg.Result != 0)
        {
            return;
        }

        // Both branches call useLottery_First with the reply's count.
        var msg = _msg as RecUseLotteryLocal;
        lotteryNumber = msg.LotteryNumber;
        if (lotteryNumber == 1)
        {
            useLottery_First(lotteryNumber);
        }
        else
        {
            //只有一抽，写此代码是想类似以前，同意调用使用招财令
            useLottery_First(lotteryNumber);
            return;
        }
    }

    /// <summary>
    /// 初次抽卡
    /// </summary>
    /// <returns></returns>
    public bool IsSingleFirst()
    {
        // More than one entry left means the very first single draw has not happened yet.
        return WebSaveInfo.SingleFirstDrawLst.Count > 1;
    }
    /// <summary>
    /// 用却一次抽卡
    /// </summary>
    /// <returns></returns>
    public bool IsSingleTwo()
    {
        // Exactly one entry left is the second guided single draw.
        return WebSaveInfo.SingleFirstDrawLst.Count == 1;
    }
    /// <summary>
    /// 是否第一次十连抽
    /// </summary>
    /// <returns></returns>
    public bool IsSingleTen()
    {
        // Any entry left means the first ten-draw is still pending; this also drives the 0.6 price
        // in TenLotteryDiscount.
        return WebSaveInfo.TenFirstDrawLst.Count > 0;
    }

    /// <summary>
    /// 活动是否开启
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    public bool LotteryCheckTime(string startTime, string endTime )
    {
        // A missing bound means closed. The bounds are strict, so a server time equal to the start
        // or the end returns false.
        if (string.IsNullOrEmpty(startTime) || string.IsNullOrEmpty(endTime))
        {
            return false;
        }

        // Convert.ToDateTime throws on a string it cannot read.
        DateTime start = Convert.ToDateTime(startTime);
        DateTime end = Convert.ToDateTime(endTime);
        DateTime Now = ServerTime.Instance.GetTime(true);

        if (Now < end && Now > start)
        {
            return true;
        }
        else
        {
            return false;

        }

    }

    /// <summary>
    /// 请求服务器检查橙色阵营的存档
    /// </summary>
    public void ReqUpdateLotterySaveInfo()
    {
        // Exits without login data or without an activity ID of 0 or above.
        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }

        if (activityId < 0)
        {
            return;
        }

        // The last activity ID seen, stored per login in PlayerPrefs with a default of 0.
        int _timeId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.LotteryID.ToString(), 0, false, WebServerMonitor.Instance.LoginData);

        // A new activity resets the Special save sets on both copies and stores its ID, so the
        // reset happens once per activity.
        if (activityId != _timeId)
        {
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolSpecialSaveInfos);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolSpecialSaveInfos);

            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.LotteryID.ToString(), activityId, false);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    /// <summary>
    /// 请求服务器检查存档
    /// </summary>
    public void ReqUpdateWeaponLotterySaveInfo()
    {
        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }

        if (activityId < 0)
        {
            return;
        }

        // The weapon counterpart stores its ID under a separate PlayerPrefs key.
        int _timeId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.WeaponLotteryID.ToString(), 0, false, WebServerMonitor.Instance.LoginData);

        if (activityId != _timeId)
        {
            // Resets the Weapon save sets on both copies.
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolWeaponSaveInfos);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolWeaponSaveInfos);

            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.WeaponLotteryID.ToString(), activityId, false);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    private void _ResetSaveInfo(LotteryPoolSaveInfo LoginData)
    {
        // A missing save set is skipped.
        if (LoginData == null)
        {
            return;
        }

        // The reset reads the LotteryType field. When it is Weapon, one first-draw entry is
        // seeded, so the next single draw is the guided weapon first draw; otherwise no guided
        // single draws remain.
        if (LotteryType == LotteryType.Weapon)
        {
            LoginData.SingleFirstDrawLst = new List<int> { 1 };
        }
        else
        {
            LoginData.SingleFirstDrawLst = new List<int>();
        }
        LoginData.TenFirstDrawLst = new List<int>();
        LoginData.poolDatas = new List<LotteryPoolSaveData>();
        // PoolId -1 and IsNeedRandom true make the next init pick a new pool.
        LoginData.PoolId = -1;
        LoginData.IsNeedRandom = true;
        LoginData.ActitvityId = -1;
        LoginData.AccumulateNumber = 0;
        LoginData.AccumulateNumberSpecial = 0;
        LoginData.FreeCount = 1;
        LoginData.FreeCountSpecial = 1;
        // An epoch timestamp makes FreeTime read 0 at once, so the restored free draw is usable
        // immediately.
        LoginData.LastFreeTime = "1970-01-01 00:00:00";
        LoginData.LastSpecialFreeTime = "1970-01-01 00:00:00";
        LoginData.DicountCount = 1;

        // The serialized form is emptied along with the fields.
        LoginData.SaveInfo = string.Empty;
    }


    /// <summary>
    /// Clears the cached discount and pool ID so the next reads reload them from the static data
    /// and the save.
    /// </summary>
    public void ClearData()
    {
        _oneDiscount = 0;
        poolId = -1;
    }
    #endregion

    
#region 抽奖实现部分
    private const int ONE = 1;
    private const int TEN = 10;

    /// <summary>
    /// These hold the same values as the literal weapon prices in ExpendOneNum and ExpendNum;
    /// changing the constants alone changes no price.
    /// </summary>
    private const int WEAPONSONCECOST = 150; //武器
    private const int WEAPONSCOST = 1500; //武器
    #endregion

    /// <summary>
    /// Written by ReqLottery and granted by recGetLotteryItem for weapon draws.
    /// </summary>
    public int WeaponLotteryIntegral = 0;
}

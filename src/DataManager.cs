/*
 * Lazily loads game configuration tables from CSV text and answers lookups over them, all through
 * one static class. Each table sits behind a private static field and a property whose getter
 * parses the table on first access and returns the cached list on later calls. Several getters
 * first look for downloaded text in CDNManager.Instance.TableDatasFromDownload and otherwise read
 * a bundled TextAsset under Resources/Data. Lookup and extension methods scan these lists, mostly
 * returning the first match or null, and some derived views (filtered lists and dictionaries) are
 * built once from a base table and cached in their own fields. Setters on some tables let callers
 * swap the cached list, ResetSkillData and ResetSkillCompData reinitialise loaded rows in place,
 * and ClearAllLotteryData drops three caches so they reload on next access.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public static class DataManager
{
    #region 随机名字素材库
    /// <summary>
    /// Cache for the name table; null means "not parsed yet", and the getter below fills it exactly
    /// once unless it stays null.
    /// </summary>
    private static IList<PlayerNameData> _playerNames;
    public static IList<PlayerNameData> PlayerNames
    {
        get
        {
            // Downloaded text wins over the bundled asset. The dictionary is keyed by the bare
            // table name, without folder or extension, so the same string serves both as the
            // download key and as the last part of the Resources path.
            if (null == _playerNames)
            {
                string filePath = "PlayerNameData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    // Resources.Load returns null when no asset exists at the path, so a missing
                    // Data/PlayerNameData asset surfaces here as a NullReferenceException when
                    // .text is read.
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                // Analyse parses text that has already been read, unlike LoadAndAnalyse elsewhere,
                // which is given only the table name and does its own reading inside CSVTools.
                _playerNames = CSVTools.Analyse<PlayerNameData>(fileContent);
            }
            return _playerNames;
        }
    }
    #endregion
    #region 召唤角色抽取概率表
    private static IList<SummonCharacterdata> _summonCharacterdata;
    public static IList<SummonCharacterdata> SummonCharacterdata
    {
        get
        {
            if (null == _summonCharacterdata)
            {
                // Only the table name is passed; where the text comes from is decided inside
                // CSVTools, not by the CDN check used by some other getters in this class.
                _summonCharacterdata = CSVTools.LoadAndAnalyse<SummonCharacterdata>("SummonCharacterdata");
            }
            return _summonCharacterdata;
        }
    }

    /// <summary>
    /// Linear scan that returns the first row whose Id matches, or null when none does; each call
    /// walks the list again, so callers in hot paths pay O(n) per lookup.
    /// </summary>
    public static SummonCharacterdata GetObject(this IList<SummonCharacterdata> lst, int id)
    {
        foreach (var item in lst)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    #endregion
    #region 强化属性基础表
    private static IList<AffixData> _affixData;
    public static IList<AffixData> AffixData
    {
        get
        {
            if (null == _affixData)
            {
                _affixData = CSVTools.LoadAndAnalyse<AffixData>("AffixData");
            }
            return _affixData;
        }
    }

    /// <summary>
    /// Same first-match-by-Id scan as the other GetObject overloads; overload resolution picks this
    /// one because the receiver is an IList of AffixData.
    /// </summary>
    public static AffixData GetObject(this IList<AffixData> lst, int id)
    {
        foreach (var item in lst)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    #endregion
    #region 强化属性组
    private static IList<AffixGroupData> _affixGroupData;
    public static IList<AffixGroupData> AffixGroupData
    {
        get
        {
            if (null == _affixGroupData)
            {
                _affixGroupData = CSVTools.LoadAndAnalyse<AffixGroupData>("AffixGroupData");
            }
            return _affixGroupData;
        }
    }

    /// <summary>
    /// First AffixGroupData with the given Id, or null; the list passed in need not be the cached
    /// table, any list of these rows works.
    /// </summary>
    public static AffixGroupData GetObject(this IList<AffixGroupData> lst, int id)
    {
        foreach (var item in lst)
        {
            if (item.Id == id)
            {
                return item;
            }
        }
        return null;
    }
    #endregion
    #region 世界BOOS次数与花费
    private static IList<WorldBossChallengeCostData> _worldBossChallengeCostData = null;
    /// <summary>
    /// Cached challenge-cost table; the lookup below falls back to its last row, so row order in
    /// the CSV matters for this table.
    /// </summary>
    public static IList<WorldBossChallengeCostData> WorldBossChallengeCostData
    {
        get
        {
            if (_worldBossChallengeCostData == null && _worldBossChallengeCostData == null)
            {
                _worldBossChallengeCostData = CSVTools.LoadAndAnalyse<WorldBossChallengeCostData>("WorldBossChallengeCostData");
            }
            return _worldBossChallengeCostData;
        }
    }

    /// <summary>
    /// Finds the row for a challenge count Num; an unlisted count falls back to the last row. For
    /// example, if rows cover Num 1 to 5 with 5 last, a request for 8 returns the Num 5 row. An
    /// empty list makes lst[lst.Count - 1] throw ArgumentOutOfRangeException.
    /// </summary>
    public static WorldBossChallengeCostData GetObject(this IList<WorldBossChallengeCostData> lst, int num)
    {
        foreach (var item in lst)
        {
            if (item.Num == num)
            {
                return item;
            }
        }
        return lst[lst.Count - 1];
    }
    #endregion
    #region 随机名字
    /// <summary>
    /// Builds a name from two independently chosen rows: the first part (Name) of one row and the
    /// second part (Name2) of another, so the pair need not come from the same row.
    /// UnityEngine.Random.Range with int arguments excludes the upper bound, so indexes run from 0
    /// to Count - 1; with an empty table both indexes are 0 and indexing throws.
    /// </summary>
    public static string RandomPlayerName()
    {
        int index1 = UnityEngine.Random.Range(0, PlayerNames.Count);
        int index2 = UnityEngine.Random.Range(0, PlayerNames.Count);

        return PlayerNames[index1].Name + PlayerNames[index2].Name2;
    }
    #endregion
    #region 充值档位
    private static IList<BuyData> _buyData = null;
    public static IList<BuyData> BuyData
    {
        get
        {
            // Cached list of purchase tiers; GetBuyDataByID filters it further by platform.
            if (null == _buyData)
            {
                _buyData = CSVTools.LoadAndAnalyse<BuyData>("BuyData");
            }
            return _buyData;
        }
    }
    #endregion

    #region 礼包档位
    private static IList<GiftBagData> _giftBagData = null;
    public static IList<GiftBagData> GiftBagData
    {
        get
        {
            if (null == _giftBagData)
            {
                _giftBagData = CSVTools.LoadAndAnalyse<GiftBagData>("GiftBagData");
            }
            return _giftBagData;
        }
    }
    #endregion
    /// <summary>
    /// Maps a purchase tier to its gift bag by matching GiftBagData.BuyId against the tier's Id; a
    /// null tier or no match gives null, and only the first matching gift is returned.
    /// </summary>
    public static GiftBagData GetGiftBagData(BuyData payItem)
    {
        if (payItem == null)
        {
            return null;
        }
        for (int i = 0, max = GiftBagData.Count; i < max; i++)
        {
            if (GiftBagData[i].BuyId == payItem.Id)
            {
                return GiftBagData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every gift bag of the given type, optionally keeping only bags whose rewards
    /// include a character fragment, and optionally dropping bags whose first reward the player
    /// already owns as a card.
    /// </summary>
    public static List<GiftBagData> GetGiftBagData(GiftBagType giftBagType, bool onlyContainChar = false, bool onlyNoZhaoMu = false)
    {
        List<GiftBagData> resultLst = new List<GiftBagData>();
        // Kept index-aligned with resultLst: entry i holds the parsed rewards of gift i, which the
        // onlyNoZhaoMu pass relies on when it reads rewardItemsLst[i][0].
        List<List<Vector2>> rewardItemsLst = new List<List<Vector2>>();
        for (int i = 0, max = GiftBagData.Count; i < max; i++)
        {
            if (GiftBagData[i].GiftBagType == giftBagType)
            {
                // Rewards are parsed from the Reward string with '|' between entries and ';'
                // inside an entry; each Vector2 carries the item id in x.
                List<Vector2> rewardItems = Common.GetRewardItemsByStr(GiftBagData[i].Reward, '|', ';');
                if (onlyContainChar)
                {
                    // A bag with no parsable rewards cannot contain a character fragment, so it is
                    // skipped when onlyContainChar is set.
                    if (rewardItems == null || rewardItems.Count == 0)
                    {
                        continue;
                    }
                    for (int j = 0; j < rewardItems.Count; j++)
                    {
                        // The first fragment found is enough; break stops the scan so a bag with
                        // several fragments is added only once.
                        if (Common.GetItemType((int)rewardItems[j].x) == ItemType.CharacterFlagment)
                        {
                            rewardItemsLst.Add(rewardItems);
                            resultLst.Add(GiftBagData[i]);
                            break;
                        }
                    }
                }
                else
                {
                    // Without the fragment filter every bag of the type is kept, together with its
                    // parsed rewards, to keep both lists aligned.
                    rewardItemsLst.Add(rewardItems);
                    resultLst.Add(GiftBagData[i]);
                }
            }
        }
        // Second pass over the already-filtered bags; it builds a new list rather than removing in
        // place, so indexes into rewardItemsLst stay valid during the loop.
        if (onlyNoZhaoMu)
        {
            List<GiftBagData> lst = new List<GiftBagData>();
            for (int i = 0; i < resultLst.Count; i++)
            {
                // With no login record every bag passes this filter, because the ownership test
                // below cannot be made.
                if (ProxyUser.Instance.RecLogin != null)
                {
                    // Only the first reward of a bag is checked: its id, taken from x, is looked
                    // up in the user's Cards; a stored count above zero means the card is owned
                    // and the bag is dropped.
                    if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((int)rewardItemsLst[i][0].x))
                    {
                        if ((int)ProxyUser.Instance.RecLogin.UserInfo.Cards[(int)rewardItemsLst[i][0].x] > 0)
                            continue;
                    }
                }
                lst.Add(resultLst[i]);
            }
            resultLst = lst;
        }
        return resultLst;
    }

    #region 抽奖数据
    private static IList<LotteryData> _lotteryData = null;
    public static IList<LotteryData> LotteryData
    {
        get
        {
            if (null == _lotteryData)
            {
                _lotteryData = CSVTools.LoadAndAnalyse<LotteryData>("LotteryData");
            }
            return _lotteryData;
        }
    }

    /// <summary>
    /// Every LotteryData row sharing the lottery id, in table order; an unknown id gives an empty
    /// list rather than null.
    /// </summary>
    public static List<LotteryData> GetLotteryData(int lotteryId)
    {
        List<LotteryData> resultLst = new List<LotteryData>();
        foreach (var item in LotteryData)
        {
            if (item.LotteryId == lotteryId)
            {
                resultLst.Add(item);
            }
        }
        return resultLst;
    }
    #endregion

    #region VIP礼包
    private static IList<VipRefreshData> _vipRefreshData = null;
    public static IList<VipRefreshData> VipRefreshData
    {
        get
        {
            if (null == _vipRefreshData)
            {
                _vipRefreshData = CSVTools.LoadAndAnalyse<VipRefreshData>("VipRefreshData");
            }
            return _vipRefreshData;
        }
    }

    /// <summary>
    /// Indexes the rows of one refresh type by VipLv. Dictionary.Add throws ArgumentException if
    /// two rows of the same type share a VipLv, so the table must keep VIP levels unique per type.
    /// </summary>
    public static Dictionary<int, VipRefreshData> GetVipRefreshData(VipRefreshType vipRefreshType)
    {
        Dictionary<int, VipRefreshData> result = new Dictionary<int, VipRefreshData>();
        foreach (var item in VipRefreshData)
        {
            if (item.VipRefreshType == vipRefreshType)
            {
                result.Add(item.VipLv, item);
            }
        }
        return result;
    }
    #endregion

    #region 系统表
    private static IList<SystemData> _systemData = null;
    public static IList<SystemData> SystemData
    {
        get
        {
            if (null == _systemData)
            {
                _systemData = CSVTools.LoadAndAnalyse<SystemData>("SystemData");
            }
            return _systemData;
        }
    }

    /// <summary>
    /// First SystemData row whose SystemType equals the argument, or null when the table has no row
    /// for it.
    /// </summary>
    public static SystemData GetSystemData(SystemType systemType)
    {
        foreach (var item in SystemData)
        {
            if (item.SystemType == systemType)
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    #region 引导表
    private static IList<GuideData> _guideData = null;
    public static IList<GuideData> GuideData
    {
        get
        {
            if (null == _guideData)
            {
                _guideData = CSVTools.LoadAndAnalyse<GuideData>("GuideData");
            }
            return _guideData;
        }
    }

    /// <summary>
    /// All steps belonging to one guide id, in the order they appear in the table; the caller
    /// receives a fresh list each time.
    /// </summary>
    public static List<GuideData> GetGuideDatasByGuideId(int guideId)
    {
        List<GuideData> resultLst = new List<GuideData>();
        foreach (var item in GuideData)
        {
            if (item.GuideId == guideId)
            {
                resultLst.Add(item);
            }
        }
        return resultLst;
    }
    #endregion

    #region 数数表
    private static IList<TalkingData> _talkingData = null;
    public static IList<TalkingData> TalkingData
    {
        get
        {
            if (null == _talkingData)
            {
                _talkingData = CSVTools.LoadAndAnalyse<TalkingData>("TalkingData");
            }
            return _talkingData;
        }
    }

    /// <summary>
    /// Matches on the enum member's name: type.ToString() gives the identifier, so the table's
    /// EventName must spell it exactly, case included.
    /// </summary>
    public static TalkingData GetTalkingData(TalkingDataEvent type)
    {
        foreach (var item in TalkingData)
        {
            if (item.EventName == type.ToString())
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    #region 每日任务
    private static IList<DailyTaskData> _dailyTaskData = null;
    public static IList<DailyTaskData> DailyTaskData
    {
        get
        {
            if (null == _dailyTaskData)
            {
                _dailyTaskData = CSVTools.LoadAndAnalyse<DailyTaskData>("DailyTaskData");
            }
            return _dailyTaskData;
        }
    }

    /// <summary>
    /// First daily task with this Id, or null; the overload below returns every row with the Id, so
    /// Ids may repeat in this table.
    /// </summary>
    public static DailyTaskData GetOneDailyTaskData(int id)
    {
        foreach (var item in DailyTaskData)
        {
            if (item.Id == id)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Returns all rows sharing the Id in table order; an unknown Id yields an empty list.
    /// </summary>
    public static List<DailyTaskData> GetDailyTaskDataById(int id)
    {
        List<DailyTaskData> result = new List<global::DailyTaskData>();
        foreach (var item in DailyTaskData)
        {
            if (item.Id == id)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Narrows rows by Id, TaskAchieveType and AchieveValue2, then by AchieveValue1 unless param1
    /// is -1, which acts as a wildcard, then by an exact AdditionalKey match. With the defaults, a
    /// row only matches when its AdditionalKey equals the empty string. Returns the first such row
    /// or null.
    /// </summary>
    public static DailyTaskData GetDailyTaskDataById(int id, TaskAchieveType type, int param2, int param1 = -1, string additionalKey = "")
    {
        DailyTaskData result = null;
        foreach (var item in DailyTaskData)
        {
            if (item.Id == id && item.TaskAchieveType == type && item.AchieveValue2 == param2)
            {
                if (item.AchieveValue1 == param1 || param1 == -1)
                {
                    if (item.AdditionalKey.Equals(additionalKey))
                    {
                        return item;
                    }
                }
            }
        }
        return result;
    }

    private static IList<DailyTaskAchieveValueData> _dailyTaskAchieveValueData = null;
    public static IList<DailyTaskAchieveValueData> DailyTaskAchieveValueData
    {
        get
        {
            if (null == _dailyTaskAchieveValueData)
            {
                _dailyTaskAchieveValueData = CSVTools.LoadAndAnalyse<DailyTaskAchieveValueData>("DailyTaskAchieveValueData");
            }
            return _dailyTaskAchieveValueData;
        }
    }
    #endregion

    #region 饰品数据
    private static IList<AccessoryData> _accessoryData = null;
    public static IList<AccessoryData> AccessoryData
    {
        get
        {
            if (_accessoryData == null)
            {
                _accessoryData = CSVTools.LoadAndAnalyse<AccessoryData>("AccessoryData");
            }
            return _accessoryData;
        }
    }

    /// <summary>
    /// Index-based first match on Id; reading AccessoryData on each pass goes through the property,
    /// which after the first load just returns the cached list.
    /// </summary>
    public static AccessoryData GetAccessoryDataById(int _id)
    {
        for (int i = 0; i < AccessoryData.Count; i++)
        {
            if (AccessoryData[i].Id == _id)
            {
                return AccessoryData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Translates an inventory item id into an accessory id through ProxyAccessoryUser, then reuses
    /// the Id lookup, so an unmapped item yields whatever id the proxy returns and usually null
    /// here.
    /// </summary>
    public static AccessoryData GetAccessoryDataByItemID(int itemID)
    {
        var accId = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByItemId(itemID);
        return GetAccessoryDataById(accId);
    }

    /// <summary>
    /// First accessory belonging to the given suit and slot type; the table is expected to hold one
    /// accessory per suit and slot pair, and later duplicates are never reached.
    /// </summary>
    public static AccessoryData GetAccessoryDataByType(SuitType _type, AccessoryType _accType)
    {
        for (int i = 0; i < AccessoryData.Count; i++)
        {
            if (AccessoryData[i].SuitType == _type && AccessoryData[i].AccessoryType == _accType)
            {
                return AccessoryData[i];
            }
        }
        return null;
    }
    #endregion

    #region 饰品碎片数据
    private static IList<AccessoryFragmentData> _AccessoryFragmentData = null;
    public static IList<AccessoryFragmentData> AccessoryFragmentData
    {
        get
        {
            if (_AccessoryFragmentData == null)
            {
                _AccessoryFragmentData = CSVTools.LoadAndAnalyse<AccessoryFragmentData>("AccessoryFragmentData");
            }
            return _AccessoryFragmentData;
        }
    }

    /// <summary>
    /// Matches on ItemId, not on the fragment row's own Id, so callers pass the inventory item id
    /// of the fragment.
    /// </summary>
    public static AccessoryFragmentData GetAccessoryFragmentDatayId(int _id)
    {
        for (int i = 0; i < AccessoryFragmentData.Count; i++)
        {
            if (AccessoryFragmentData[i].ItemId == _id)
            {
                return AccessoryFragmentData[i];
            }
        }
        return null;
    }
    #endregion

    #region 饰品升级数据
    private static IList<AccessoryRefiningData> _accessoryUpgradeData = null;
    public static IList<AccessoryRefiningData> AccessoryUpgradeData
    {
        get
        {
            if (_accessoryUpgradeData == null)
            {
                _accessoryUpgradeData = CSVTools.LoadAndAnalyse<AccessoryRefiningData>("AccessoryRefiningData");
            }
            return _accessoryUpgradeData;
        }
    }
    /// <summary>
    /// Thin wrapper that routes level lookups through the dictionary cache further down instead of
    /// scanning the list.
    /// </summary>
    public static AccessoryRefiningData GetAccessoryUpgradeDataByLevel(int _level)
    {
        return GetAccessoryUpgradeDataByLevelFromDic(_level);
    }
    #endregion

    #region 饰品进阶数据
    private static IList<AccessroyRevolution> _AccessroyRevolution = null;
    public static IList<AccessroyRevolution> AccessroyRevolution
    {
        get
        {
            if (_AccessroyRevolution == null)
            {
                _AccessroyRevolution = CSVTools.LoadAndAnalyse<AccessroyRevolution>("AccessroyRevolution");
            }
            return _AccessroyRevolution;
        }
    }

    /// <summary>
    /// Scans the whole table without stopping, so when several rows share an AssociatedID the last
    /// one in table order is returned; null when none match.
    /// </summary>
    public static AccessroyRevolution GetAccessroyRevolutionByAssociatedId(int _id)
    {
        AccessroyRevolution result = null;
        if (AccessroyRevolution != null)
        {
            for (int i = 0; i < AccessroyRevolution.Count; i++)
            {
                if (AccessroyRevolution[i].AssociatedID == _id)
                {
                    result = AccessroyRevolution[i];
                }
            }
        }
        return result;
    }
    #endregion

    #region 饰品升级优化
    /// <summary>
    /// Level-to-row index over the refining table, built on first lookup and then reused for all
    /// later lookups.
    /// </summary>
    private static Dictionary<int, AccessoryRefiningData> _accessoryRefiningDataCacheDic = null;

    /// <summary>
    /// Builds the index on first call from AccessoryUpgradeData, keyed by RefiningLevel;
    /// Dictionary.Add throws if two rows share a level. TryGetValue leaves data null for an unknown
    /// level, so a missing level returns null instead of throwing.
    /// </summary>
    public static AccessoryRefiningData GetAccessoryUpgradeDataByLevelFromDic(int _level)
    {
        if (_accessoryRefiningDataCacheDic == null)
        {
            _accessoryRefiningDataCacheDic = new Dictionary<int, AccessoryRefiningData>();
            for (int i = 0; i < AccessoryUpgradeData.Count; i++)
            {
                _accessoryRefiningDataCacheDic.Add(AccessoryUpgradeData[i].RefiningLevel, AccessoryUpgradeData[i]);
            }
        }
        AccessoryRefiningData data = null;
        _accessoryRefiningDataCacheDic.TryGetValue(_level, out data);
        return data;
    }
    #endregion

    #region 饰品套装数据
    private static IList<SuitData> _suitData = null;
    public static IList<SuitData> SuitData
    {
        get
        {
            if (_suitData == null)
            {
                _suitData = CSVTools.LoadAndAnalyse<SuitData>("SuitData");
            }
            return _suitData;
        }
    }
    /// <summary>
    /// First suit row with the given Id, or null when absent.
    /// </summary>
    public static SuitData GetSuitDataById(int _id)
    {
        for (int i = 0; i < SuitData.Count; i++)
        {
            if (SuitData[i].Id == _id)
            {
                return SuitData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Picks the set-bonus row for a suit and an equipped-piece count. Counts below 2 return the
    /// first row of that suit. Larger counts are rounded down to an even number before matching
    /// SuitNamber, so 5 pieces look up the 4-piece row and 7 look up 6; null when no row has that
    /// even count.
    /// </summary>
    public static SuitData GetSuitDataByTypeAndNum(SuitType _type, int _num)
    {
        if (_num < 2)
        {
            for (int i = 0; i < SuitData.Count; i++)
            {
                if (SuitData[i].SuitType == _type)
                {
                    return SuitData[i];
                }
            }
        }
        else
        {
            // Subtracting the remainder of division by 2 rounds down to the nearest even count,
            // e.g. 5 - 1 = 4, while 6 stays 6.
            _num -= _num % 2;
            for (int i = 0; i < SuitData.Count; i++)
            {
                if (SuitData[i].SuitType == _type && SuitData[i].SuitNamber == _num)
                {
                    return SuitData[i];
                }
            }
        }
        return null;
    }
    #endregion

    #region 功法数据
    private static IList<MartialData> _martialData = null;
    public static IList<MartialData> MartialData
    {
        get
        {
            if (_martialData == null)
            {
                _martialData = CSVTools.LoadAndAnalyse<MartialData>("MartialData");
            }
            return _martialData;
        }
    }
    /// <summary>
    /// First row with the given grade and type; the type defaults to MartialType.JingLian, so
    /// callers that omit it only ever search that type.
    /// </summary>
    public static MartialData GetMartialDataByLevel(int _level, MartialType _type = MartialType.JingLian)
    {
        for (int i = 0; i < MartialData.Count; i++)
        {
            if (MartialData[i].MartislGrade == _level && MartialData[i].MartialType == _type)
            {
                return MartialData[i];
            }
        }
        return null;
    }
    public static MartialData GetMartialDataById(int _id)
    {
        for (int i = 0; i < MartialData.Count; i++)
        {
            if (MartialData[i].Id == _id)
            {
                return MartialData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Every row of one type, in table order; empty when the type has no rows.
    /// </summary>
    public static List<MartialData> GetMartialDataByType(MartialType _type)
    {
        List<MartialData> result = new List<MartialData>();
        for (int i = 0; i < MartialData.Count; i++)
        {
            if (MartialData[i].MartialType == _type)
            {
                result.Add(MartialData[i]);
            }
        }
        return result;
    }
    #endregion

    #region 饰品觉醒数据
    private static IList<AccessoryAwakeData> _accessoryAwakeData = null;
    public static IList<AccessoryAwakeData> AccessoryAwakeData
    {
        get
        {
            if (_accessoryAwakeData == null)
            {
                _accessoryAwakeData = CSVTools.LoadAndAnalyse<AccessoryAwakeData>("AccessoryAwakeData");
            }
            return _accessoryAwakeData;
        }
    }
    /// <summary>
    /// First awakening row for a star grade, or null; star grades are matched exactly, so a grade
    /// past the table's last row returns null.
    /// </summary>
    public static AccessoryAwakeData GetAccessoryAwakeDataByStar(int _StarGrade)
    {
        for (int i = 0; i < AccessoryAwakeData.Count; i++)
        {
            if (AccessoryAwakeData[i].StarGrade == _StarGrade)
            {
                return AccessoryAwakeData[i];
            }
        }
        return null;
    }

    public static AccessoryAwakeData GetAccessoryAwakeDataById(int _id)
    {
        for (int i = 0; i < AccessoryAwakeData.Count; i++)
        {
            if (AccessoryAwakeData[i].Id == _id)
            {
                return AccessoryAwakeData[i];
            }
        }
        return null;
    }
    #endregion

    #region 街道皮肤数据
    private static IList<StreetData> _streetDatas = null;
    public static IList<StreetData> StreetDatas
    {
        get
        {
            if (null == _streetDatas)
            {
                _streetDatas = CSVTools.LoadAndAnalyse<StreetData>("StreetData");
            }
            return _streetDatas;
        }
    }

    /// <summary>
    /// A second street table kept separately from StreetDatas; both load lazily and independently.
    /// </summary>
    private static IList<StaticStreetData> _staticStreetData = null;
    public static IList<StaticStreetData> StaticStreetData
    {
        get
        {
            if (null == _staticStreetData)
            {
                _staticStreetData = CSVTools.LoadAndAnalyse<StaticStreetData>("StaticStreetData");
            }
            return _staticStreetData;
        }
    }
    #endregion

    /// <summary>
    /// The same purchase Id can appear once per platform, so the row must match both Id and
    /// MobileType. When PGIAPManager.sharedInstance is null the platform defaults to 1. Returns
    /// null if no row fits both.
    /// </summary>
    public static BuyData GetBuyDataByID(int id)
    {
        int mobileType = 1;
        if (PGIAPManager.sharedInstance != null)
        {
            mobileType = (int)PGIAPManager.sharedInstance.MobileType;
        }
        BuyData bd = null;
        foreach (var buyData in BuyData)
        {
            if (buyData.MobileType == mobileType && buyData.Id == id)
            {
                bd = buyData;
                break;
            }
        }
        return bd;
    }

    #region AI表
    /// <summary>
    /// Maps state Id to state row for one AI. When several rows of the AI share a state Id,
    /// ContainsKey keeps the first and ignores the rest, so no exception is thrown on duplicates.
    /// </summary>
    public static Dictionary<int, AIStateData> GetAIStateDatas(int aiId)
    {
        Dictionary<int, AIStateData> aiDic = new Dictionary<int, AIStateData>();
        for (int i = 0; i < AIStateData.Count; i++)
        {
            if (AIStateData[i].AIId == aiId)
            {
                if (!aiDic.ContainsKey(AIStateData[i].Id))
                {
                    aiDic.Add(AIStateData[i].Id, AIStateData[i]);
                }
            }
        }
        return aiDic;
    }

    /// <summary>
    /// Unlike GetAIStateDatas, this keeps every row for the AI, duplicates included, in table
    /// order.
    /// </summary>
    public static List<AIStateData> GetAIStateDataLst(int aiId)
    {
        List<AIStateData> result = new List<AIStateData>();
        for (int i = 0; i < AIStateData.Count; i++)
        {
            if (AIStateData[i].AIId == aiId)
            {
                result.Add(AIStateData[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Largest AIId in the state table; starting at 0 means an empty table, or one with only
    /// non-positive ids, returns 0.
    /// </summary>
    public static int GetMaxAIId()
    {
        int maxId = 0;
        foreach (AIStateData item in AIStateData)
        {
            if (item.AIId > maxId)
            {
                maxId = item.AIId;
            }
        }
        return maxId;
    }

    /// <summary>
    /// Largest state Id across all AIs, 0 for an empty table; a caller can add one to get an unused
    /// state id.
    /// </summary>
    public static int GetMaxStateId()
    {
        int maxStateId = 0;
        foreach (AIStateData item in AIStateData)
        {
            if (item.Id > maxStateId)
            {
                maxStateId = item.Id;
            }
        }
        return maxStateId;
    }

    /// <summary>
    /// Largest spawner Id in CharacterSpawnerData, or 0 when the table is empty.
    /// </summary>
    public static int GetMaxSpawnerId()
    {
        int maxSpawnerId = 0;
        foreach (var item in CharacterSpawnerData)
        {
            if (item.Id > maxSpawnerId)
            {
                maxSpawnerId = item.Id;
            }
        }
        return maxSpawnerId;
    }
    #endregion

    #region 技能表
    private static IList<SkillData> _skillData = null;
    public static IList<SkillData> SkillData
    {
        get
        {
            if (null == _skillData)
            {
                _skillData = CSVTools.LoadAndAnalyse<SkillData>("SkillData");
            }
            return _skillData;
        }
        // Replaces the cached list outright; assigning null makes the next read parse the CSV
        // again.
        set
        {
            _skillData = value;
        }
    }

    /// <summary>
    /// Reloads the skill table and pushes new values into the already-loaded row objects, so
    /// references held elsewhere see the new data. It reads the field, not the property, so the
    /// table must have been loaded before this is called or the first indexing throws.
    /// </summary>
    public static void ResetSkillData()
    {
        UpdateDataLst<SkillData>(_skillData, "SkillData");
    }
    #endregion

    #region AI自定义变量表
    private static IList<AISelfDefineVariable> _aiSelfDefineVar = null;

    public static IList<AISelfDefineVariable> AISelfDefineVar
    {
        get
        {
            if (null == _aiSelfDefineVar)
            {
                _aiSelfDefineVar = CSVTools.LoadAndAnalyse<AISelfDefineVariable>("AISelfDefineVariable");
            }
            return _aiSelfDefineVar;
        }
        set
        {
            _aiSelfDefineVar = value;
        }
    }

    /// <summary>
    /// One more than the largest UniqueId currently in the variable table, so an empty table yields
    /// 1 and ids 3, 7, 5 yield 8. The result is not reserved, so two calls before adding a row
    /// return the same id.
    /// </summary>
    public static int GetUniqueVarId()
    {
        int uniqueId = 0;
        for (int i = 0; i < AISelfDefineVar.Count; i++)
        {
            if (uniqueId < AISelfDefineVar[i].UniqueId)
            {
                uniqueId = AISelfDefineVar[i].UniqueId;
            }
        }
        return ++uniqueId;
    }

    /// <summary>
    /// All self-defined variables attached to one AI, matched on AIID, in table order.
    /// </summary>
    public static List<AISelfDefineVariable> GetAIVarsByAIID(int aiid)
    {
        List<AISelfDefineVariable> varLst = new List<AISelfDefineVariable>();
        for (int i = 0; i < AISelfDefineVar.Count; i++)
        {
            if (AISelfDefineVar[i].AIID == aiid)
            {
                varLst.Add(AISelfDefineVar[i]);
            }
        }
        return varLst;
    }
    #endregion

    #region AI状态转变表
    private static IList<AIStateData> _aiStateData = null;

    public static IList<AIStateData> AIStateData
    {
        get
        {
            if (null == _aiStateData)
            {
                _aiStateData = CSVTools.LoadAndAnalyse<AIStateData>("AIStateData");
            }
            return _aiStateData;
        }
        set
        {
            _aiStateData = value;
        }
    }
    #endregion

    #region 技能组件表
    private static IList<SkillCompData> _skillCompData = null;
    public static IList<SkillCompData> SkillCompData
    {
        get
        {
            if (null == _skillCompData)
            {
                _skillCompData = CSVTools.LoadAndAnalyse<SkillCompData>("SkillCompData");
            }
            return _skillCompData;
        }
        set
        {
            _skillCompData = value;
        }
    }

    /// <summary>
    /// Parses a fresh copy of the table, then for each new row index i feeds that row's ToString()
    /// text into the old object at the same index through Init. Rows are paired by position, not by
    /// id, so the old and new files must list rows in the same order, and the old list must be at
    /// least as long as the new one.
    /// </summary>
    public static void UpdateDataLst<T>(IList<T> oldDataLst, string fileName) where T : IClassInit<T>, new()
    {
        IList<T> newDataLst = CSVTools.LoadAndAnalyse<T>(fileName);
        for (int i = 0, cnt = newDataLst.Count; i < cnt; i++)
        {
            T data = oldDataLst[i];
            data.Init(newDataLst[i].ToString());
        }
    }

    /// <summary>
    /// After the in-place reload, every component also drops its cached parameters via
    /// ResetCacheParam, so values derived from the old row text are recomputed from the new text.
    /// </summary>
    public static void ResetSkillCompData()
    {
        UpdateDataLst<SkillCompData>(_skillCompData, "SkillCompData");
        for (int i = 0, cnt = SkillCompData.Count; i < cnt; i++)
        {
            SkillCompData[i].ResetCacheParam();
        }
    }
    #endregion

    #region 角色表
    private static IList<CharacterData> _characterData = null;
    public static IList<CharacterData> CharacterData
    {
        get
        {
            if (_characterData == null)
            {
                _characterData = CSVTools.LoadAndAnalyse<CharacterData>("CharacterData");
            }
            return _characterData;
        }
        set { _characterData = value; }
    }

    /// <summary>
    /// Extension lookup on the character table by Id: first match or null. It is named Object, so
    /// calls read CharacterData.Object(id).
    /// </summary>
    public static CharacterData Object(this IList<CharacterData> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].Id == _id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region 角色品质表
    private static IList<CharacterQualityData> _characterQualityData = null;
    public static IList<CharacterQualityData> CharacterQualityData
    {
        get
        {
            if (null == _characterQualityData)
            {
                _characterQualityData = CSVTools.LoadAndAnalyse<CharacterQualityData>("CharacterQualityData");
            }
            return _characterQualityData;
        }
    }
    #endregion

    #region POM强化表
    private static IList<EquipData> _equipData = null;
    public static IList<EquipData> EquipData
    {
        get
        {
            if (null == _equipData)
            {
                _equipData = CSVTools.LoadAndAnalyse<EquipData>("EquipData");
            }
            return _equipData;
        }
    }

    /// <summary>
    /// All equipment rows of one EquipType, in table order; a new list per call.
    /// </summary>
    public static List<EquipData> GetEquipDatasFromType(EquipType equipType)
    {
        List<EquipData> result = new List<EquipData>();
        foreach (var item in EquipData)
        {
            if (item.EquipType == equipType)
            {
                result.Add(item);
            }
        }
        return result;
    }
    #endregion

    #region POM基础突破表
    private static IList<EquipUpgradeData> _equipUpgradeData = null;
    public static IList<EquipUpgradeData> EquipUpgradeData
    {
        get
        {
            if (null == _equipUpgradeData)
            {
                _equipUpgradeData = CSVTools.LoadAndAnalyse<EquipUpgradeData>("EquipUpgradeData");
            }
            return _equipUpgradeData;
        }
    }

    /// <summary>
    /// Takes the Id of the last row as the maximum level, so it depends on the table being sorted
    /// by level; an empty table makes the index -1 and the access throws.
    /// </summary>
    public static int GetMaxEquipLevel()
    {
        return DataManager.EquipUpgradeData[DataManager.EquipUpgradeData.Count - 1].Id;
    }
    #endregion

    #region 场景角色ID表
    private static IList<SceneCharacterData> _sceneCharacterData = null;
    public static IList<SceneCharacterData> SceneCharacterData
    {
        get
        {
            if (null == _sceneCharacterData)
            {
                _sceneCharacterData = CSVTools.LoadAndAnalyse<SceneCharacterData>("SceneCharacterData");
            }
            return _sceneCharacterData;
        }
        set
        {
            _sceneCharacterData = value;
        }
    }
    #endregion

    #region PlotDialog表数据
    private static CsvData<PlotDialogData> _plotDialogData = null;
    public static CsvData<PlotDialogData> PlotDialogData
    {
        get
        {
            if (_plotDialogData == null)
            {
                // Plot tables use CsvData rather than CSVTools and read only the bundled asset
                // under Resources/Data; downloaded table text is never consulted for them.
                _plotDialogData = new CsvData<PlotDialogData>(Resources.Load<TextAsset>("Data/" + "PlotDialogData").text);
            }
            return _plotDialogData;
        }
    }
    #endregion

    #region PlotStory表数据
    private static CsvData<PlotStoryData> _plotStoryData = null;
    public static CsvData<PlotStoryData> PlotStoryData
    {
        get
        {
            if (null == _plotStoryData)
            {
                _plotStoryData = new CsvData<PlotStoryData>(Resources.Load<TextAsset>("Data/" + "PlotStoryData").text);
            }
            return _plotStoryData;
        }
    }
    #endregion

    #region PlotStringData表数据
    private static CsvData<PlotDirectorData> _plotDirectorData = null;
    public static CsvData<PlotDirectorData> PlotDirectorData
    {
        get
        {
            if (null == _plotDirectorData)
            {
                _plotDirectorData = new CsvData<PlotDirectorData>(Resources.Load<TextAsset>("Data/" + "PlotDirectorData").text);
            }
            return _plotDirectorData;
        }
        set
        {
            _plotDirectorData = value;
        }
    }
    #endregion


    /// <summary>
    /// Gathers the rows of one plot from the table selected by plotType; null entries in Objects
    /// are skipped, and a plotType other than the three handled gives an empty list.
    /// </summary>
    public static List<PlotDataBase> GetPlotData(int plotId, PlotType plotType)
    {
        List<PlotDataBase> result = new List<PlotDataBase>();
        if (plotType == PlotType.PlotDialog)
        {
            foreach (var item in PlotDialogData.Objects)
            {
                if (item != null && item.PlotId == plotId)
                {
                    result.Add(item);
                }
            }
        }
        else if (plotType == PlotType.PlotDirector)
        {
            foreach (var item in PlotDirectorData.Objects)
            {
                if (item != null && item.PlotId == plotId)
                {
                    result.Add(item);
                }
            }
        }
        else if (plotType == PlotType.PlotStory)
        {
            foreach (var item in PlotStoryData.Objects)
            {
                if (item != null && item.PlotId == plotId)
                {
                    result.Add(item);
                }
            }
        }
        return result;
    }

    #region 关卡表
    private static IList<NewLevelData> _newLevelData = null;
    public static IList<NewLevelData> NewLevelData
    {
        get
        {
            if (_newLevelData == null)
            {
                _newLevelData = CSVTools.LoadAndAnalyse<NewLevelData>("NewLevelData");
            }
            return _newLevelData;
        }
        set
        {
            _newLevelData = value;
        }
    }
    #endregion

    #region 掉落奖励 关卡列表
    /// <summary>
    /// Reverse index from an item id to the levels that can drop it, built once from NewLevelData
    /// and then cached.
    /// </summary>
    private static IDictionary<int, IList<NewLevelData>> levelItemDropMap;
    public static IDictionary<int, IList<NewLevelData>> LevelItemDropMap
    {
        get
        {
            // Built on first access only; NewLevelData has a setter, but replacing that list does
            // not rebuild this map.
            if (levelItemDropMap == null)
            {
                levelItemDropMap = new Dictionary<int, IList<NewLevelData>>();
                foreach (var item in NewLevelData)
                {
                    //固定掉落解析
                    string rewardStr = item.RewardItems;
                    // Fixed rewards are parsed with '|' between entries and ';' inside an entry;
                    // each parsed id is cast to int to become a dictionary key.
                    NewItemStruct[] newItemStruct = SplitUtils.Instance.ParseToNewItemStructArr(rewardStr, '|', ';');
                    if (newItemStruct != null && newItemStruct.Length != 0)
                    {
                        for (int j = 0; j < newItemStruct.Length; j++)
                        {
                            if (!levelItemDropMap.ContainsKey((int)newItemStruct[j].id))
                            {
                                levelItemDropMap[(int)newItemStruct[j].id] = new List<NewLevelData>();
                            }
                            // Contains keeps a level from being listed twice for the same item,
                            // e.g. when an item appears twice in its fixed rewards or in both the
                            // fixed and maybe-drop lists.
                            if (!levelItemDropMap[(int)newItemStruct[j].id].Contains(item))
                            {
                                levelItemDropMap[(int)newItemStruct[j].id].Add(item);
                            }
                        }
                    }
                    //可能掉落
                    string[] rewards = Util.GetStringArrayFromString(item.MaybeDropItems, '|');
                    if (rewards != null && rewards.Length != 0)
                    {
                        for (int j = 0; j < rewards.Length; j++)
                        {
                            // Each maybe-drop entry is a ';'-separated number list whose first
                            // value is the item id; entries with fewer than two numbers are
                            // skipped.
                            int[] points = Util.GetIntArrayFromString(rewards[j], ';');
                            if (points == null || points.Length < 2)
                                continue;
                            int id = points[0];
                            if (!levelItemDropMap.ContainsKey(id))
                            {
                                levelItemDropMap[id] = new List<NewLevelData>();
                            }
                            if (!levelItemDropMap[id].Contains(item))
                            {
                                levelItemDropMap[id].Add(item);
                            }
                        }
                    }
                }
            }
            return levelItemDropMap;
        }
    }
    #endregion

    #region 静态数据表
    private static IList<StaticData> _staticData = null;
    public static IList<StaticData> StaticData
    {
        get
        {
            if (_staticData == null)
            {
                _staticData = CSVTools.LoadAndAnalyse<StaticData>("StaticData");
            }
            return _staticData;
        }
        set
        {
            _staticData = value;
        }
    }
    #endregion

    #region 武器数据
    private static CsvData<WeaponData> _weaponData = null;
    public static CsvData<WeaponData> WeaponData
    {
        get
        {
            if (_weaponData == null)
            {
                string filePath = "WeaponData";
                string fileContent = null;
                // Weapon and skin tables check downloaded text first, like the name table, but
                // wrap the text in CsvData so lookups go through GetObject and Objects.
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/WeaponData").text;
                }
                _weaponData = new CsvData<WeaponData>(fileContent);
            }
            return _weaponData;
        }
        set { _weaponData = value; }
    }
    #endregion

    #region 皮肤数据
    private static CsvData<SkinData> _skinData = null;
    public static CsvData<SkinData> SkinData
    {
        get
        {
            if (_skinData == null)
            {
                string filePath = "SkinData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/SkinData").text;
                }
                _skinData = new CsvData<SkinData>(fileContent);
            }
            return _skinData;
        }
        set { _skinData = value; }
    }
    #endregion

    #region 角色皮肤武器综合数据
    /// <summary>
    /// Joins the character's name and the skin's name with splitChar, e.g. names "A" and "B" with
    /// "·" give "A·B". A skin id with no row, or a skin whose character is missing, leads to a
    /// NullReferenceException.
    /// </summary>
    public static string GetCombineSkinName(int skinID, string splitChar = "")
    {
        SkinData skinData = SkinData.GetObject(skinID);
        CharacterData charData = DataManager.CharacterData.GetObject(skinData.CharacterId);
        return string.Format("{0}{1}{2}", charData.Name, splitChar, skinData.Name);
    }

    /// <summary>
    /// Looks up the character, then delegates; an unknown character id yields null through the
    /// CharacterData overload.
    /// </summary>
    public static SkinData GetDefaultSkinData(int charID)
    {
        CharacterData charaterData = CharacterData.GetObject(charID);
        return GetDefaultSkinData(charaterData);
    }

    /// <summary>
    /// The default skin comes from the character row's DefaultSkin field; a null character returns
    /// null before any skin lookup.
    /// </summary>
    public static SkinData GetDefaultSkinData(CharacterData charData)
    {
        if (charData == null)
        {
            return null;
        }
        return SkinData.GetObject(charData.DefaultSkin);
    }

    /// <summary>
    /// A non-zero skin id is resolved directly and the character is not consulted; only skin id 0
    /// means "use the character's default".
    /// </summary>
    public static SkinData GetSkinDataByID(int charID, int skinID)
    {
        if (skinID != 0)
        {
            return SkinData.GetObject(skinID);
        }
        CharacterData charaterData = CharacterData.GetObject(charID);
        return GetSkinDataByID(charaterData, skinID);
    }

    /// <summary>
    /// Resolves skin id 0 to the character's DefaultSkin. If that field is also 0, no skin is
    /// configured and null is returned instead of looking up id 0.
    /// </summary>
    public static SkinData GetSkinDataByID(CharacterData charData, int skinID)
    {
        if (skinID == 0 && charData == null)
        {
            return null;
        }

        int id = skinID;
        if (id == 0)
        {
            id = charData.DefaultSkin;
        }

        if (id == 0)
        {
            return null;
        }
        return SkinData.GetObject(id);
    }

    /// <summary>
    /// The scene character's SkinID selects the source: -1 uses the skin the player currently wears
    /// for this card, 0 uses the character's default, a positive id uses that skin and falls back
    /// to the default when it has no row, and anything below -1 is logged as a configuration error
    /// and returns null.
    /// </summary>
    public static SkinData GetSkinDataFromSceneCharacter(SceneCharacterData scd)
    {
        int skinID = scd.SkinID;
        int cardID = scd.CharacterId;
        if (skinID == -1)
        {
            // The worn skin comes from ProxyUser.GetCurrectFashionId for the card and the Skin
            // item type, so the result follows the player's own choice.
            return SkinData.GetObject(ProxyUser.Instance.GetCurrectFashionId(cardID, ItemType.Skin));
        }
        else if (skinID == 0)
        {
            return GetDefaultSkinData(cardID);
        }
        else if (skinID > 0)
        {
            SkinData sd = GetSkinDataByID(cardID, skinID);
            if (sd == null)
            {
                sd = GetDefaultSkinData(cardID);
            }
            return sd;
        }
        else
        {
            Debug.LogError(string.Format("该角色皮肤配置错误:sceneCharID:{0}", scd.Id));
            return null;
        }
    }

    /// <summary>
    /// Resolves the scene character row first; an unknown scene id returns null before any skin
    /// logic runs.
    /// </summary>
    public static SkinData GetSkinDataFromSceneCharacter(int sceneCharID)
    {
        SceneCharacterData scd = SceneCharacterData.GetObject(sceneCharID);
        if (scd == null)
        {
            return null;
        }
        return GetSkinDataFromSceneCharacter(scd);
    }

    /// <summary>
    /// First skin row belonging to the card's character, which is not necessarily the default skin;
    /// an empty skin table returns null.
    /// </summary>
    public static SkinData GetCardSkinDataByCardId(int cardId)
    {
        List<SkinData> skinDataLst = SkinData.Objects;
        if (skinDataLst == null || skinDataLst.Count == 0)
        {
            return null;
        }
        for (int i = 0, max = skinDataLst.Count; i < max; i++)
        {
            if (skinDataLst[i].CharacterId == cardId)
            {
                return skinDataLst[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An explicit non-zero skin id takes priority when it resolves; otherwise the scene
    /// character's own configuration decides, including the -1 and 0 rules.
    /// </summary>
    public static SkinData GetSkinDataFromSceneCharacter(int skinID, int sceneCharID)
    {
        SkinData sd = null;
        if (skinID != 0)
        {
            sd = SkinData.GetObject(skinID);
            if (sd != null)
            {
                return sd;
            }
        }

        return GetSkinDataFromSceneCharacter(sceneCharID);
    }

    /// <summary>
    /// Same priority as the id-based overload, but skips looking up the scene character row because
    /// the caller already has it.
    /// </summary>
    public static SkinData GetSkinDataFromSceneCharacter(int skinID, SceneCharacterData scd)
    {
        SkinData sd = null;
        if (skinID != 0)
        {
            sd = SkinData.GetObject(skinID);
            if (sd != null)
            {
                return sd;
            }
        }
        return GetSkinDataFromSceneCharacter(scd);
    }

    /// <summary>
    /// Fashion items are either weapons or skins; any other item type has no fashion data and gives
    /// null.
    /// </summary>
    public static FashionData GetFashionDataByFashionId(ItemType itemType, int id)
    {
        if (itemType == ItemType.Weapon)
        {
            return WeaponData.GetObject(id);
        }
        else if (itemType == ItemType.Skin)
        {
            return SkinData.GetObject(id);
        }
        return null;
    }

    /// <summary>
    /// Searches weapons before skins, so if both tables use the same ItemId the weapon is returned.
    /// </summary>
    public static FashionData GetFashionDataByItemId(int itemId)
    {
        foreach (WeaponData wd in WeaponData.Objects)
        {
            if (wd.ItemId == itemId)
            {
                return wd;
            }
        }
        foreach (SkinData sd in SkinData.Objects)
        {
            if (sd.ItemId == itemId)
            {
                return sd;
            }
        }
        return null;
    }

    /// <summary>
    /// Only weapons have fragments here: the item is matched against WeaponFragmentId, and skins
    /// are not searched.
    /// </summary>
    public static FashionData GetFashionDataByFragItemId(int itemId)
    {
        foreach (WeaponData wd in WeaponData.Objects)
        {
            if (wd.WeaponFragmentId == itemId)
            {
                return wd;
            }
        }
        return null;
    }

    /// <summary>
    /// Copies every weapon or every skin into a new list typed as the shared base FashionData;
    /// other item types give an empty list.
    /// </summary>
    public static List<FashionData> GetFashionDatas(ItemType itemType)
    {
        List<FashionData> fashionDataLst = new List<FashionData>();
        if (itemType == ItemType.Weapon)
        {
            for (int i = 0; i < WeaponData.Objects.Count; i++)
            {
                fashionDataLst.Add(WeaponData.Objects[i]);
            }
        }
        else if (itemType == ItemType.Skin)
        {
            for (int i = 0; i < SkinData.Objects.Count; i++)
            {
                fashionDataLst.Add(SkinData.Objects[i]);
            }
        }
        return fashionDataLst;
    }
    #endregion

    #region 角色品质相关数据
    /// <summary>
    /// First quality row whose CharacterQuality equals the argument, or null.
    /// </summary>
    public static CharacterQualityData GetCharQualityData(CharQuality charQuality)
    {
        for (int i = 0, max = DataManager.CharacterQualityData.Count; i < max; i++)
        {
            if (DataManager.CharacterQualityData[i].CharacterQuality == charQuality)
            {
                return DataManager.CharacterQualityData[i];
            }
        }
        return null;
    }
    #endregion

    #region 关卡相关数据
    /// <summary>
    /// Highest level Id within one level system. If the system has no levels, the starting value
    /// -90000 is returned unchanged, so callers can tell that case apart from a real id.
    /// </summary>
    public static int GetMaxLevelId(LevelSystemType levelSystemType)
    {
        int maxLevel = -90000;
        foreach (var item in NewLevelData)
        {
            if (item.LevelSystemType == levelSystemType
                && item.Id > maxLevel)
            {
                maxLevel = item.Id;
            }
        }
        return maxLevel;
    }

    /// <summary>
    /// All levels of one system that belong to one chapter, in table order; a fresh list per call.
    /// </summary>
    public static List<NewLevelData> GetLevelDatasByChapter(LevelSystemType type, int chapterId)
    {
        List<NewLevelData> retLst = new List<NewLevelData>();
        foreach (var item in NewLevelData)
        {
            if (item.LevelSystemType == type
                 && item.ChapterId == chapterId)
            {
                retLst.Add(item);
            }
        }
        return retLst;
    }
    #endregion

    #region 角色生成表
    private static IList<CharacterSpawnerData> _characterSpawnerData = null;
    public static IList<CharacterSpawnerData> CharacterSpawnerData
    {
        get
        {
            if (_characterSpawnerData == null)
            {
                _characterSpawnerData = CSVTools.LoadAndAnalyse<CharacterSpawnerData>("CharacterSpawnerData");
            }
            return _characterSpawnerData;
        }
        set
        {
            _characterSpawnerData = value;
        }
    }
    #endregion

    /// <summary>
    /// A scene character is identified by character id, type and level together; level defaults to
    /// 1, so callers that omit it only ever get level-1 rows.
    /// </summary>
    public static SceneCharacterData GetSceneCharacterData(int characterID, CharacterType characterType, int level = 1)
    {
        foreach (var item in SceneCharacterData)
        {
            if (item.CharacterId == characterID &&
                item.CharacterType == characterType &&
                item.Level == level)
            {
                return item;
            }
        }
        return null;
    }

    #region 用户等级
    private static IList<UserLevelData> _userLevelData = null;
    public static IList<UserLevelData> UserLevelData
    {
        get
        {
            if (null == _userLevelData)
            {
                _userLevelData = CSVTools.LoadAndAnalyse<UserLevelData>("UserLevelData");
            }
            return _userLevelData;
        }
    }
    #endregion

    #region 外侧表
    private static IList<CostData> _costData = null;
    public static IList<CostData> CostData
    {
        get
        {
            if (_costData == null)
            {
                _costData = CSVTools.LoadAndAnalyse<CostData>("CostData");
            }
            return _costData;
        }
    }
    #endregion

    #region 服务器列表
    private static IList<NetworkData> _networkData = null;
    public static IList<NetworkData> NetworkData
    {
        get
        {
            if (_networkData == null)
            {
                _networkData = CSVTools.LoadAndAnalyse<NetworkData>("NetworkData");
            }
            return _networkData;
        }
    }
    #endregion

    #region 积分赛活动奖励
    private static IList<PVPAwardsData> _PVPAwardsData = null;
    public static IList<PVPAwardsData> PVPAwardsData
    {
        get
        {
            if (_PVPAwardsData == null)
            {
                _PVPAwardsData = CSVTools.LoadAndAnalyse<PVPAwardsData>("PVPAwardsData");
            }
            return _PVPAwardsData;
        }
    }
    #endregion

    #region 积分赛结算奖励
    private static IList<IntegralDuanWeiAwardsData> _IntegralDuanWeiAwardsData = null;
    public static IList<IntegralDuanWeiAwardsData> IntegralDuanWeiAwardsData
    {
        get
        {
            if (_IntegralDuanWeiAwardsData == null)
            {
                _IntegralDuanWeiAwardsData = CSVTools.LoadAndAnalyse<IntegralDuanWeiAwardsData>("IntegralDuanWeiAwardsData");
            }
            return _IntegralDuanWeiAwardsData;
        }
    }
    #endregion

    #region 道具详细信息表
    private static IList<NewItemData> _NewItemData = null;
    public static IList<NewItemData> NewItemData
    {
        get
        {
            if (_NewItemData == null)
            {
                _NewItemData = CSVTools.LoadAndAnalyse<NewItemData>("NewItemData");
            }
            return _NewItemData;
        }
    }

    /// <summary>
    /// Extension lookup by Id on the item table, first match or null, exposed as Get.
    /// </summary>
    public static NewItemData Get(this IList<NewItemData> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].Id == _id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region 情报分享表 
    private static IList<InformationShare> _InformationShare = null;
    public static IList<InformationShare> InformationShare
    {
        get
        {
            if (_InformationShare == null)
            {
                _InformationShare = CSVTools.LoadAndAnalyse<InformationShare>("InformationShare");
            }
            return _InformationShare;
        }
    }
    #endregion

    #region 体力包表
    private static IList<StorageData> _StorageData = null;
    public static IList<StorageData> StorageData
    {
        get
        {
            if (_StorageData == null)
            {
                _StorageData = CSVTools.LoadAndAnalyse<StorageData>("StorageData");
            }
            return _StorageData;
        }
    }
    #endregion

    #region 奖励表
    private static IList<AwardData> _AwardData = null;
    public static IList<AwardData> AwardData
    {
        get
        {
            if (_AwardData == null)
            {
                _AwardData = CSVTools.LoadAndAnalyse<AwardData>("AwardData");
            }
            return _AwardData;
        }
    }

    private static IList<AwardOnlyShowData> _AwardOnlyShowData = null;
    public static IList<AwardOnlyShowData> AwardOnlyShowData
    {
        get
        {
            if (_AwardOnlyShowData == null)
            {
                #region 读取文件
                string filePath = "AwardOnlyShowData";
                string fileContent = null;
                // Downloaded text overrides the bundled asset for this table too; the text is then
                // parsed by CSVTools.Analyse.
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _AwardOnlyShowData = CSVTools.Analyse<AwardOnlyShowData>(fileContent);
            }
            return _AwardOnlyShowData;
        }
        // The setter allows replacing the cached list; assigning null makes the next read load it
        // again.
        set
        {
            _AwardOnlyShowData = value;
        }
    }
    #endregion

    #region 战力榜奖励
    private static IList<ZhanLiRankAwardData> _ZhanLiRankAwardData = null;
    public static IList<ZhanLiRankAwardData> ZhanLiRankAwardData
    {
        get
        {
            if (_ZhanLiRankAwardData == null)
            {
                _ZhanLiRankAwardData = CSVTools.LoadAndAnalyse<ZhanLiRankAwardData>("ZhanLiRankAwardData");
            }
            return _ZhanLiRankAwardData;
        }
    }
    #endregion

    #region 卡牌表
    private static IList<CardData> _CardData = null;
    public static IList<CardData> CardData
    {
        get
        {
            if (_CardData == null)
            {
                string filePath = "CardData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    // Unlike the other tables with a download check, the fallback here is
                    // CDNManager.LoadDataStr with a ".csv" name, not Resources.Load.
                    fileContent = CDNManager.LoadDataStr(filePath + ".csv");
                }
                _CardData = CSVTools.Analyse<CardData>(fileContent);
            }
            return _CardData;
        }
    }
    #endregion

    #region 被动技能表
    private static IList<PassiveSkillData> _passiveSkillData = null;
    public static IList<PassiveSkillData> PassiveSkillData
    {
        get
        {
            if (_passiveSkillData == null)
            {
                _passiveSkillData = CSVTools.LoadAndAnalyse<PassiveSkillData>("PassiveSkillData");
            }
            return _passiveSkillData;
        }
    }
    #endregion

    #region 卡牌升星材料表
    private static IList<CardStarLevelData> _cardStarLevelData = null;
    public static IList<CardStarLevelData> CardStarLevelData
    {
        get
        {
            if (_cardStarLevelData == null)
            {
                _cardStarLevelData = CSVTools.LoadAndAnalyse<CardStarLevelData>("CardStarLevelData");
            }
            return _cardStarLevelData;
        }
    }

    /// <summary>
    /// A star-up material row is keyed by card grade and star together; the first row with both
    /// values matching is returned, or null.
    /// </summary>
    public static CardStarLevelData GetCardStarLevelData(CARD_LEVEL cardLevel, int star)
    {
        foreach (var item in CardStarLevelData)
        {
            if (item.Level == cardLevel && item.Star == star)
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    #region 商店表
    private static IList<ShopData> _ShopData = null;
    public static IList<ShopData> ShopData
    {
        get
        {
            if (_ShopData == null)
            {
                _ShopData = CSVTools.LoadAndAnalyse<ShopData>("ShopData");
            }
            return _ShopData;
        }
    }
    #endregion

    #region 排行榜表
    private static IList<RankAwardData> _RankAwardData = null;
    public static IList<RankAwardData> RankAwardData
    {
        get
        {
            if (_RankAwardData == null)
            {
                _RankAwardData = CSVTools.LoadAndAnalyse<RankAwardData>("RankAwardData");
            }
            return _RankAwardData;
        }
    }
    #endregion

    #region 头像框表
    private static IList<IdentityFrame> _IdentityFrame = null;
    public static IList<IdentityFrame> IdentityFrame
    {
        get
        {
            if (_IdentityFrame == null)
            {
                _IdentityFrame = CSVTools.LoadAndAnalyse<IdentityFrame>("IdentityFrame");
            }
            return _IdentityFrame;
        }
    }

    /// <summary>
    /// Frames are looked up by the inventory ItemId, not by the frame row's Id.
    /// </summary>
    public static IdentityFrame GetIdentityFrameByItemId(int _id)
    {
        for (int i = 0, max = DataManager.IdentityFrame.Count; i < max; i++)
        {
            if (DataManager.IdentityFrame[i].ItemId == _id)
            {
                return DataManager.IdentityFrame[i];
            }
        }
        return null;
    }
    #endregion

    #region 头像表
    private static IList<IdentityIcon> _IdentityIcon = null;
    public static IList<IdentityIcon> IdentityIcon
    {
        get
        {
            if (_IdentityIcon == null)
            {
                _IdentityIcon = CSVTools.LoadAndAnalyse<IdentityIcon>("IdentityIcon");
            }
            return _IdentityIcon;
        }
    }
    #endregion

    #region Pvp机器人
    private static IList<PvpRobotAIData> _pvpRobotAIData = null;
    public static IList<PvpRobotAIData> PvpRobotAIData
    {
        get
        {
            if (_pvpRobotAIData == null)
            {
                _pvpRobotAIData = CSVTools.LoadAndAnalyse<PvpRobotAIData>("PvpRobotAIData");
            }
            return _pvpRobotAIData;
        }
    }

    /// <summary>
    /// A test override comes first: when ConfigManager has both TestPvpRobots and TestPvpRobotsAI,
    /// a card id found at position i in the first array returns the AI id at position i in the
    /// second. Otherwise the player's points pick a PVP tier, that tier's robot row supplies one AI
    /// id per card grade, and the card's Level picks which one. A grade other than S, A, B or C
    /// returns 0.
    /// </summary>
    public static int GetRobotAIId(int point, int cardId)
    {
        if (ConfigManager.Instance.TestPvpRobots != null && ConfigManager.Instance.TestPvpRobots.Length > 0)
        {
            if (ConfigManager.Instance.TestPvpRobotsAI != null && ConfigManager.Instance.TestPvpRobotsAI.Length > 0)
            {
                for (int i = 0; i < ConfigManager.Instance.TestPvpRobots.Length; i++)
                {
                    if (ConfigManager.Instance.TestPvpRobots[i] == cardId)
                    {
                        return ConfigManager.Instance.TestPvpRobotsAI[i];
                    }
                }
            }
        }
        // The PVP tier for these points is looked up in ParagraphData; its Id doubles as the key
        // into PvpRobotAIData, so the two tables must share ids. No tier or no robot row leads to
        // a NullReferenceException.
        int id = GetParagraphData(PARAGRAPH_TYPE.PVP, point).Id;
        PvpRobotAIData pvpRobotAIData = PvpRobotAIData.GetObject(id);
        CARD_LEVEL level = (CARD_LEVEL)CardData.GetObject(cardId).Level;
        int aiId = 0;
        if (level == CARD_LEVEL.S)
        {
            aiId = pvpRobotAIData.S_AI;
        }
        else if (level == CARD_LEVEL.A)
        {
            aiId = pvpRobotAIData.A_AI;
        }
        else if (level == CARD_LEVEL.B)
        {
            aiId = pvpRobotAIData.B_AI;
        }
        else if (level == CARD_LEVEL.C)
        {
            aiId = pvpRobotAIData.C_AI;
        }
        return aiId;
    }
    #endregion

    #region 探险表
    private static IList<CaveRushData> _CaveRushData = null;
    public static IList<CaveRushData> CaveRushData
    {
        get
        {
            if (_CaveRushData == null)
            {
                _CaveRushData = CSVTools.LoadAndAnalyse<CaveRushData>("CaveRushData");
            }
            return _CaveRushData;
        }
    }
    #endregion

    #region 探险关卡表
    private static IList<CaveRushLevelData> _CaveRushLevelData = null;
    public static IList<CaveRushLevelData> CaveRushLevelData
    {
        get
        {
            if (_CaveRushLevelData == null)
            {
                _CaveRushLevelData = CSVTools.LoadAndAnalyse<CaveRushLevelData>("CaveRushLevelData");
            }
            return _CaveRushLevelData;
        }
    }
    #endregion

    #region 探险层数奖励配置表
    private static IList<CaveFloorRewardsData> _CaveFloorData = null;
    public static IList<CaveFloorRewardsData> CaveFloorData
    {
        get
        {
            if (_CaveFloorData == null)
            {
                _CaveFloorData = CSVTools.LoadAndAnalyse<CaveFloorRewardsData>("CaveFloorRewardsData");
            }
            return _CaveFloorData;
        }
    }
    #endregion

    #region 其他所有的奖励配置
    private static IList<RewardsData> _RewardsData = null;

    public static IList<RewardsData> RewardsData
    {
        get
        {
            if (_RewardsData == null)
            {
                #region 读取文件
                string filePath = "RewardsData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _RewardsData = CSVTools.Analyse<RewardsData>(fileContent);
            }
            return _RewardsData;
        }
    }
    #endregion

    #region 广播表
    private static IList<BroadcastData> _BroadcastData = null;
    public static IList<BroadcastData> BroadcastData
    {
        get
        {
            if (_BroadcastData == null)
            {
                _BroadcastData = CSVTools.LoadAndAnalyse<BroadcastData>("BroadcastData");
            }
            return _BroadcastData;
        }
    }
    #endregion

    #region 新手充值表
    private static IList<XinShouChongZhiData> _XinShouChongZhiData = null;
    public static IList<XinShouChongZhiData> XinShouChongZhiData
    {
        get
        {
            if (_XinShouChongZhiData == null)
            {
                _XinShouChongZhiData = CSVTools.LoadAndAnalyse<XinShouChongZhiData>("XinShouChongZhiData");
            }
            return _XinShouChongZhiData;
        }
    }
    #endregion

    #region 好感度表
    private static IList<LoveData> _loveData = null;
    public static IList<LoveData> LoveData
    {
        get
        {
            if (_loveData == null)
            {
                _loveData = CSVTools.LoadAndAnalyse<LoveData>("LoveData");
            }
            return _loveData;
        }
    }
    #endregion

    #region 亲密度表
    private static IList<HappinessData> _happinessData = null;
    public static IList<HappinessData> HappinessData
    {
        get
        {
            if (_happinessData == null)
            {
                _happinessData = CSVTools.LoadAndAnalyse<HappinessData>("HappinessData");
            }
            return _happinessData;
        }
    }
    #endregion

    #region 喜爱度表
    private static IList<LikingLvData> _likingLvData = null;
    public static IList<LikingLvData> LikingLvData
    {
        get
        {
            if (_likingLvData == null)
            {
                _likingLvData = CSVTools.LoadAndAnalyse<LikingLvData>("LikingLvData");
            }
            return _likingLvData;
        }
    }

    /// <summary>
    /// Walks the rows in order and keeps the last one whose MinLikingValue is at or below the
    /// liking, which assumes rows sorted by ascending threshold. With thresholds 0, 50, 100 and
    /// liking 70, the 50 row is returned; a liking below every threshold returns null.
    /// </summary>
    public static LikingLvData GetLikingLvData(int liking)
    {
        LikingLvData likingLvData = null;
        foreach (var item in LikingLvData)
        {
            if (liking >= item.MinLikingValue)
            {
                likingLvData = item;
            }
        }
        return likingLvData;
    }
    #endregion

    #region 角色亲密度相关数据
    /// <summary>
    /// All happiness rows of one love id, in table order; the other happiness helpers build on this
    /// list.
    /// </summary>
    public static List<HappinessData> GetHappinessDatas(int loveId)
    {
        List<HappinessData> retLst = new List<HappinessData>();
        foreach (var item in HappinessData)
        {
            if (item.LoveId == loveId)
            {
                retLst.Add(item);
            }
        }
        return retLst;
    }

    /// <summary>
    /// The largest MinHappiness threshold for the love id; 0 when the love id has no rows.
    /// </summary>
    public static int GetMaxHappiness(int loveId)
    {
        List<HappinessData> happinessData = GetHappinessDatas(loveId);
        int tempHappiness = 0;
        for (int i = 0; i < happinessData.Count; i++)
        {
            if (happinessData[i].MinHappiness > tempHappiness)
            {
                tempHappiness = happinessData[i].MinHappiness;
            }
        }
        return tempHappiness;
    }

    /// <summary>
    /// Keeps the type of the last row whose MinHappiness the value reaches. With thresholds 0, 30,
    /// 80 and happiness 50, the 30 row's type wins; if no threshold is reached, the result stays
    /// HappinessType.Calm.
    /// </summary>
    public static HappinessType GetHappinessType(int loveId, int happiness)
    {
        List<HappinessData> happinessData = GetHappinessDatas(loveId);
        HappinessType type = HappinessType.Calm;
        for (int i = 0; i < happinessData.Count; i++)
        {
            if ((happiness) >= happinessData[i].MinHappiness)
            {
                type = happinessData[i].HappinessType;
            }
        }
        return type;
    }

    /// <summary>
    /// Same walk as GetHappinessType but returns the whole row, and null instead of a default when
    /// no threshold is reached.
    /// </summary>
    public static HappinessData GetHappinessData(int loveId, int happiness)
    {
        List<HappinessData> happinessData = GetHappinessDatas(loveId);
        HappinessData type = null;
        for (int i = 0; i < happinessData.Count; i++)
        {
            if ((happiness) >= happinessData[i].MinHappiness)
            {
                type = happinessData[i];
            }
        }
        return type;
    }

    /// <summary>
    /// 通过HappinessType来获取对应最小happiness的data
    /// </summary>
    /// <returns></returns>
    public static HappinessData GetHappinessDataByHappinessType(int loveId, HappinessType happinessType)
    {
        // Compares enum values by their integer order and keeps the last row whose type is at or
        // below the requested one; when none qualifies, it falls back to the first row for the
        // love id.
        List<HappinessData> happinessData = GetHappinessDatas(loveId);
        HappinessData type = null;
        for (int i = 0; i < happinessData.Count; i++)
        {
            if ((int)happinessType >= (int)happinessData[i].HappinessType)
            {
                type = happinessData[i];
            }
        }
        if (type == null)
        {
            type = GetMinHappinessData(loveId);
        }
        return type;
    }

    /// <summary>
    /// The first row in table order stands for the lowest level, so this relies on rows being
    /// listed from low to high happiness.
    /// </summary>
    public static HappinessData GetMinHappinessData(int loveId)
    {
        List<HappinessData> happinessData = GetHappinessDatas(loveId);
        if (happinessData != null && happinessData.Count > 0)
        {
            return happinessData[0];
        }
        return null;
    }
    #endregion

    #region 段位表
    private static IList<ParagraphData> _ParagraphData = null;
    public static IList<ParagraphData> ParagraphData
    {
        get
        {
            if (_ParagraphData == null)
            {
                _ParagraphData = CSVTools.LoadAndAnalyse<ParagraphData>("ParagraphData");
            }
            return _ParagraphData;
        }
        // Replacing the list here does not refresh the cached PVP and points sub-lists built
        // further down, since those are filled only once.
        set
        {
            _ParagraphData = value;
        }
    }

    /// <summary>
    /// Scans tiers of one type in table order. A point below a two-value tier's lower bound
    /// remembers that tier and keeps going; a point inside the inclusive bounds takes that tier and
    /// stops; a one-value tier is taken as soon as the point reaches its bound. With tiers [0,99],
    /// [100,199], [200] and point 150, the second tier is returned; a point of 250 reaches the
    /// [200] tier.
    /// </summary>
    public static ParagraphData GetParagraphData(PARAGRAPH_TYPE type, int point)
    {
        ParagraphData paragraphData = null;
        foreach (var item in ParagraphData)
        {
            if (item.ParagraphType == (int)type)
            {
                int[] arr = item.ScoresArr;
                if (arr.Length >= 2)
                {
                    if (point < arr[0])
                    {
                        paragraphData = item;
                    }
                    else if (point >= arr[0] && point <= arr[1])
                    {
                        paragraphData = item;
                        break;
                    }
                }
                else if (point >= arr[0])
                {
                    paragraphData = item;
                    break;
                }
            }
        }
        return paragraphData;
    }

    /// <summary>
    /// Returns a cached filtered list for PVP or INTEGRAL; any other type gives null. Callers
    /// receive the cached list itself, so changes they make to it affect later calls.
    /// </summary>
    public static List<ParagraphData> GetParagraphDatasByType(PARAGRAPH_TYPE type)
    {
        if (type == PARAGRAPH_TYPE.PVP)
        {
            return Paragraph_PVP;
        }
        else if (type == PARAGRAPH_TYPE.INTEGRAL)
        {
            return Paragraph_JiFeng;
        }
        return null;
    }

    /// <summary>
    /// Rows with ParagraphType 1, collected once on first access; this is the list returned for
    /// PARAGRAPH_TYPE.INTEGRAL.
    /// </summary>
    private static List<ParagraphData> _Paragraph_JiFeng = null;
    private static List<ParagraphData> Paragraph_JiFeng
    {
        get
        {
            if (_Paragraph_JiFeng == null)
            {
                _Paragraph_JiFeng = new List<ParagraphData>();
                for (int i = 0; i < ParagraphData.Count; i++)
                {
                    if (ParagraphData[i].ParagraphType == 1)
                    {
                        _Paragraph_JiFeng.Add(ParagraphData[i]);
                    }
                }
            }
            return _Paragraph_JiFeng;
        }
    }

    /// <summary>
    /// Rows with ParagraphType 2, collected once on first access; this is the list returned for
    /// PARAGRAPH_TYPE.PVP.
    /// </summary>
    private static List<ParagraphData> _Paragraph_PVP = null;
    private static List<ParagraphData> Paragraph_PVP
    {
        get
        {
            if (_Paragraph_PVP == null)
            {
                _Paragraph_PVP = new List<ParagraphData>();
                for (int i = 0; i < ParagraphData.Count; i++)
                {
                    if (ParagraphData[i].ParagraphType == 2)
                    {
                        _Paragraph_PVP.Add(ParagraphData[i]);
                    }
                }
            }
            return _Paragraph_PVP;
        }
    }
    #endregion

    #region 积分赛攻防表
    private static IList<JiFenShaiMyAttackRateData> _jiFenShaiMyAttackRateData = null;
    public static IList<JiFenShaiMyAttackRateData> JiFenShaiMyAttackRateData
    {
        get
        {
            if (_jiFenShaiMyAttackRateData == null)
            {
                _jiFenShaiMyAttackRateData = CSVTools.LoadAndAnalyse<JiFenShaiMyAttackRateData>("JiFenShaiMyAttackRateData");
            }
            return _jiFenShaiMyAttackRateData;
        }
    }

    /// <summary>
    /// Uses the ratio of the two combat-power values to pick a row whose FCRate range contains it,
    /// then turns that row's AttackRate into the multiplier. An AttackRate of -2 returns the ratio
    /// itself, -1 returns a random value between the row's bounds, and any other value is returned
    /// as is. If no row matches, the result is 1.
    /// </summary>
    public static float GetJiFenShaiAttackRate(int myCPPoint, int theirCPPoint)
    {
        // Float division: with theirCPPoint 0 the ratio becomes positive infinity, or NaN when
        // both are 0, so only an open-ended upper row can match and NaN matches nothing.
        float v = (float)myCPPoint / theirCPPoint;
        float attackRatio = 1;
        float attackRate = 1;
        float min = 0;
        float max = 0;
        foreach (var item in JiFenShaiMyAttackRateData)
        {
            // FCRate holds two ';'-separated bounds, read as arr[0] and arr[1]; -1 in either slot
            // means that side is unbounded.
            float[] arr = Util.GetFloatArrayFromString(item.FCRate, ';');
            if (arr[0] != -1 && arr[1] != -1)
            {
                // Closed ranges exclude the lower bound and include the upper one: with "1;1.5", a
                // ratio of 1.2 matches, 1.0 does not, and 1.5 does.
                if (v > arr[0] && v <= arr[1])
                {
                    attackRatio = item.AttackRate;
                    min = arr[0];
                    max = arr[1];
                    break;
                }
            }
            else if (arr[0] == -1)
            {
                // A row with no lower bound matches any ratio up to its upper bound, e.g. "-1;0.5"
                // matches 0.3 and 0.5.
                if (v <= arr[1])
                {
                    attackRatio = item.AttackRate;
                    break;
                }
            }
            else if (arr[1] == -1)
            {
                // A row with no upper bound matches any ratio strictly above its lower bound, e.g.
                // "2;-1" matches 2.5 but not 2.
                if (v > arr[0])
                {
                    attackRatio = item.AttackRate;
                    break;
                }
            }
        }
        // Only closed ranges record min and max; for open-ended rows both stay 0, so a -1 rate on
        // such a row yields Random.Range(0, 0), which is 0.
        if (attackRatio == -2)
        {
            attackRate = v;
        }
        else if (attackRatio == -1)
        {
            attackRate = UnityEngine.Random.Range(min, max);
        }
        else
        {
            attackRate = attackRatio;
        }
        return attackRate;
    }

    /// <summary>
    /// Identical range selection to the attack rate method, but reads each row's HealthRate; the
    /// same -2 and -1 rules apply to the chosen value.
    /// </summary>
    public static float GetJiFenShaiHealthRate(int myCPPoint, int theirCPPoint)
    {
        float v = (float)myCPPoint / theirCPPoint;
        float attackRatio = 1;
        float attackRate = 1;
        float min = 0;
        float max = 0;
        foreach (var item in JiFenShaiMyAttackRateData)
        {
            float[] arr = Util.GetFloatArrayFromString(item.FCRate, ';');
            if (arr[0] != -1 && arr[1] != -1)
            {
                if (v > arr[0] && v <= arr[1])
                {
                    attackRatio = item.HealthRate;
                    min = arr[0];
                    max = arr[1];
                    break;
                }
            }
            else if (arr[0] == -1)
            {
                if (v <= arr[1])
                {
                    attackRatio = item.HealthRate;
                    break;
                }
            }
            else if (arr[1] == -1)
            {
                if (v > arr[0])
                {
                    attackRatio = item.HealthRate;
                    break;
                }
            }
        }
        if (attackRatio == -2)
        {
            attackRate = v;
        }
        else if (attackRatio == -1)
        {
            attackRate = UnityEngine.Random.Range(min, max);
        }
        else
        {
            attackRate = attackRatio;
        }
        return attackRate;
    }
    #endregion

    #region 每日登录
    private static IList<WeekLoginAwardData> _weekLoginAwardData = null;
    public static IList<WeekLoginAwardData> WeekLoginAwardData
    {
        get
        {
            if (_weekLoginAwardData == null)
            {
                _weekLoginAwardData = CSVTools.LoadAndAnalyse<WeekLoginAwardData>("WeekLoginAwardData");
            }
            return _weekLoginAwardData;
        }
    }

    /// <summary>
    /// Login award rows of the looping kind, filtered once from WeekLoginAwardData and then cached.
    /// </summary>
    private static IList<WeekLoginAwardData> _weekLoopLoginAwardData = null;
    public static IList<WeekLoginAwardData> WeekLoopLoginAwardData
    {
        get
        {
            if (_weekLoopLoginAwardData == null)
            {
                _weekLoopLoginAwardData = new List<WeekLoginAwardData>();
                for (int i = 0; i < WeekLoginAwardData.Count; i++)
                {
                    if (WeekLoginAwardData[i].LoginAwardType == (int)DailyAwardType.LoopLogin)
                    {
                        _weekLoopLoginAwardData.Add(WeekLoginAwardData[i]);
                    }
                }
            }
            return _weekLoopLoginAwardData;
        }
    }

    /// <summary>
    /// Login award rows of the non-looping kind, cached the same way as the looping list.
    /// </summary>
    private static IList<WeekLoginAwardData> _weekNoLoopLoginAwardData = null;
    public static IList<WeekLoginAwardData> WeekNoLoopLoginAwardData
    {
        get
        {
            if (_weekNoLoopLoginAwardData == null)
            {
                _weekNoLoopLoginAwardData = new List<WeekLoginAwardData>();
                for (int i = 0; i < WeekLoginAwardData.Count; i++)
                {
                    if (WeekLoginAwardData[i].LoginAwardType == (int)DailyAwardType.NoLoopLogin)
                    {
                        _weekNoLoopLoginAwardData.Add(WeekLoginAwardData[i]);
                    }
                }
            }
            return _weekNoLoopLoginAwardData;
        }
    }

    /// <summary>
    /// Matches day number and award kind together; the enum is cast to int because LoginAwardType
    /// is stored as an int.
    /// </summary>
    public static WeekLoginAwardData GetWeekLoginAwardData(int dayth, DailyAwardType type)
    {
        foreach (var item in WeekLoginAwardData)
        {
            if (item.Dayth == dayth && item.LoginAwardType == (int)type)
            {
                return item;
            }
        }
        return null;
    }


    #endregion

    #region 物品数据
    public static NewItemData GetItemInfo(int id)
    {
        return NewItemData.GetObject(id);
    }
    #endregion

    public static CardData GetCardInfo(int id)
    {
        return CardData.GetObject(id);
    }

    /// <summary>
    /// Looks in AwardData first and only falls back to AwardOnlyShowData when no row there has the
    /// id, so an id in both tables resolves to AwardData.
    /// </summary>
    public static AwardData GetAwardInfo(int id)
    {
        AwardData ad = AwardData.GetObject(id);
        if (ad == null)
        {
            ad = AwardOnlyShowData.GetObject(id);
        }
        return ad;
    }

    /// <summary>
    /// Award rows with AwardType 1, split out once from PVPAwardsData and cached.
    /// </summary>
    private static List<PVPAwardsData> _PVPDailyAward = null;
    public static List<PVPAwardsData> PVPDailyAward
    {
        get
        {
            if (_PVPDailyAward == null)
            {
                _PVPDailyAward = new List<PVPAwardsData>();
                for (int i = 0; i < PVPAwardsData.Count; i++)
                {
                    if (PVPAwardsData[i].AwardType == 1)
                    {
                        _PVPDailyAward.Add(PVPAwardsData[i]);
                    }
                }
            }
            return _PVPDailyAward;
        }
    }

    /// <summary>
    /// Award rows with AwardType 2, split out once from PVPAwardsData and cached.
    /// </summary>
    private static List<PVPAwardsData> _PVPWeekAward = null;
    public static List<PVPAwardsData> PVPWeekAward
    {
        get
        {
            if (_PVPWeekAward == null)
            {
                _PVPWeekAward = new List<PVPAwardsData>();
                for (int i = 0; i < PVPAwardsData.Count; i++)
                {
                    if (PVPAwardsData[i].AwardType == 2)
                    {
                        _PVPWeekAward.Add(PVPAwardsData[i]);
                    }
                }
            }
            return _PVPWeekAward;
        }
    }

    #region 积分商店
    /// <summary>
    /// Shop rows with ShopType 1, filtered once; the cached list is handed to callers directly.
    /// </summary>
    private static List<ShopData> _JiFengShopData = null;
    public static List<ShopData> JiFengShopData
    {
        get
        {
            if (_JiFengShopData == null)
            {
                _JiFengShopData = new List<ShopData>();
                for (int i = 0; i < ShopData.Count; i++)
                {
                    if (ShopData[i].ShopType == 1)
                    {
                        _JiFengShopData.Add(ShopData[i]);
                    }
                }
            }
            return _JiFengShopData;
        }
    }
    #endregion

    #region 玩家开始数据
    private static CsvData<UserInitData> _userInitData = null;
    public static CsvData<UserInitData> UserInitData
    {
        get
        {
            if (_userInitData == null)
            {
                string content = null;
                // The bundled text is AES-decrypted first when ConfigManager asks for it; in both
                // paths every '|' is then replaced with a double quote before parsing, so the file
                // must use '|' where the CSV needs quotes.
                if (ConfigManager.Instance.isNeedDecrypt)
                {
                    content = EncryptUtils.AESDecrypt(Resources.Load<TextAsset>("Data/UserInitData").text).Replace("|", "\"");
                }
                else
                {
                    content = Resources.Load<TextAsset>("Data/UserInitData").text.Replace("|", "\"");

                }
                _userInitData = new CsvData<UserInitData>(content, "Id", 3, 3, false);
            }
            return _userInitData;
        }
        set { _userInitData = value; }
    }
    #endregion

    #region PlayerPrefs枚举类表
    private static IList<PlayerPrefsEnumData> _PlayerPrefsEnumData = null;
    public static IList<PlayerPrefsEnumData> PlayerPrefsEnumData
    {
        get
        {
            if (_PlayerPrefsEnumData == null)
            {
                _PlayerPrefsEnumData = CSVTools.LoadAndAnalyse<PlayerPrefsEnumData>("PlayerPrefsEnumData");
            }
            return _PlayerPrefsEnumData;
        }
    }

    /// <summary>
    /// The table row's Id is the enum's integer value, so each PlayerPrefsEnum member maps to the
    /// row with the same number.
    /// </summary>
    public static PlayerPrefsEnumData GetPlayerPrefsEnumDataByType(PlayerPrefsEnum type)
    {
        foreach (var item in PlayerPrefsEnumData)
        {
            if (item.Id == (int)type)
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    private static IList<WuGongData> _wuGongData = null;
    public static IList<WuGongData> WuGongData
    {
        get
        {
            if (_wuGongData == null)
            {
                _wuGongData = CSVTools.LoadAndAnalyse<WuGongData>("WuGongData");
            }
            return _wuGongData;
        }
    }

    /// <summary>
    /// The first row of a WuGong group is the one whose Id is a whole multiple of 100: Id - Id /
    /// 100 * 100 is Id % 100 for non-negative ids, so 1200 qualifies and 1203 does not.
    /// </summary>
    public static WuGongData GetMinWuGongDataByItemId(int itemId)
    {
        for (int i = 0; i < WuGongData.Count; i++)
        {
            if (WuGongData[i].ItemId == itemId && WuGongData[i].Id - (WuGongData[i].Id / 100 * 100) == 0)
            {
                return WuGongData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Groups rows by Id rounded down to a multiple of 100 with integer division, e.g. 1203 and
    /// 1250 both go under key 1200, in table order.
    /// </summary>
    private static Dictionary<int, List<WuGongData>> _wuGongDataDict = null;
    public static Dictionary<int, List<WuGongData>> WuGongDataDict
    {
        get
        {
            if (_wuGongDataDict == null)
            {
                _wuGongDataDict = new Dictionary<int, List<WuGongData>>();
                for (int i = 0; i < WuGongData.Count; i++)
                {
                    int key = WuGongData[i].Id / 100 * 100;
                    if (!_wuGongDataDict.ContainsKey(key))
                    {
                        _wuGongDataDict.Add(key, new List<global::WuGongData>());
                    }
                    _wuGongDataDict[key].Add(WuGongData[i]);
                }
            }
            return _wuGongDataDict;
        }
    }

    private static IList<WuGongUpgradeData> _wuGongUpgradeData = null;
    public static IList<WuGongUpgradeData> WuGongUpgradeData
    {
        get
        {
            if (_wuGongUpgradeData == null)
            {
                _wuGongUpgradeData = CSVTools.LoadAndAnalyse<WuGongUpgradeData>("WuGongUpgradeData");
            }
            return _wuGongUpgradeData;
        }
    }

    /// <summary>
    /// The next step shares the Id's hundreds group (Id / 100) and has Step one higher. When no
    /// such row exists, the current row is returned, so callers can detect the top step by
    /// comparing references.
    /// </summary>
    public static WuGongData GetNextStepWuGongData(WuGongData curWuGongData)
    {
        WuGongData result = curWuGongData;
        foreach (WuGongData data in WuGongData)
        {
            if (curWuGongData.Id / 100 == data.Id / 100 && curWuGongData.Step == data.Step - 1)
            {
                result = data;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// The next level is the row whose Id is one more than the current Id; when none exists the
    /// current row comes back unchanged.
    /// </summary>
    public static WuGongUpgradeData GetNextLvWuGongData(WuGongUpgradeData curData)
    {
        WuGongUpgradeData result = curData;
        for (int i = 0; i < WuGongUpgradeData.Count; i++)
        {
            if (result.Id == WuGongUpgradeData[i].Id - 1)
            {
                result = WuGongUpgradeData[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the row of the same hundreds group flagged IsMax, or null when the group has no such
    /// row.
    /// </summary>
    public static WuGongData GetMaxStepWuGongData(int curWuGongId)
    {
        foreach (var item in WuGongData)
        {
            if (curWuGongId / 100 == item.Id / 100 && item.IsMax)
            {
                return item;
            }
        }
        return null;
    }

    private static IList<HunShiData> _hunShiData = null;
    public static IList<HunShiData> HunShiData
    {
        get
        {
            if (_hunShiData == null)
            {
                _hunShiData = CSVTools.LoadAndAnalyse<HunShiData>("HunShiData");
            }
            return _hunShiData;
        }
    }

    /// <summary>
    /// Finds the next level of the same stone type by matching Level + 1; a null input, an unknown
    /// type or the highest level all return null.
    /// </summary>
    public static HunShiData GetNextHunShiData(HunShiData hunShiData)
    {
        if (hunShiData == null)
        {
            return null;
        }
        List<HunShiData> hunShiDatas = GetHunShiDataByHunShiType((HunShiType)hunShiData.HunShiType);
        if (hunShiDatas == null || hunShiDatas.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < hunShiDatas.Count; i++)
        {
            if (hunShiData.Level + 1 == hunShiDatas[i].Level)
            {
                return hunShiDatas[i];
            }
        }
        return null;
    }

    public static HunShiData GetHunShiDataByItemId(int itemId)
    {
        for (int i = 0; i < HunShiData.Count; i++)
        {
            if (HunShiData[i].ItemId == itemId)
            {
                return HunShiData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据魂石类型得到同一种魂石的数据
    /// </summary>
    /// <returns>要保证返回顺序按照魂石从低到高的顺序</returns>
    public static List<HunShiData> GetHunShiDataByHunShiType(HunShiType type)
    {
        // Rows come back in table order, so the low-to-high order stated above holds only as long
        // as the table lists each type's rows that way.
        List<HunShiData> result = new List<HunShiData>();
        foreach (var item in HunShiData)
        {
            if (item.HunShiType == (int)type)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Walks one type's rows in order and keeps the last whose Exp the stone has reached, stopping
    /// at the first row that needs more. With Exp thresholds 0, 100, 300 and 150 experience, the
    /// 100 row is returned; if even the first threshold is too high, null.
    /// </summary>
    public static HunShiData GetHunShiDataByHunShiInfo(HunShiInfo info)
    {
        HunShiData result = null;
        if (info == null)
        {
            return result;
        }
        List<HunShiData> tempHunShiDatas = GetHunShiDataByHunShiType(info.Type);
        for (int i = 0; i < tempHunShiDatas.Count; i++)
        {
            if (tempHunShiDatas[i].Exp <= info.Exp)
            {
                result = tempHunShiDatas[i];
            }
            else
            {
                return result;
            }
        }
        return result;
    }

    public static HunShiData GetHunShiDataByHunShiInfo(UnequipedHunshiInfo info)
    {
        if (info == null)
        {
            return null;
        }
        return GetHunShiDataByTypeAndExp(info.Type, info.Exp);
    }

    /// <summary>
    /// Same Exp walk over the full table: rows of other types are skipped without ending the scan,
    /// but the first row of this type that needs more Exp ends it.
    /// </summary>
    public static HunShiData GetHunShiDataByTypeAndExp(HunShiType type, int exp)
    {
        HunShiData result = null;
        foreach (var item in HunShiData)
        {
            if (item.HunShiType == (int)type)
            {
                if (item.Exp <= exp)
                {
                    result = item;
                }
                else
                {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Highest Level among rows of the type; because it starts at 1, a type with no rows also
    /// reports 1.
    /// </summary>
    public static int GetHunShiMaxLevelByType(HunShiType hunShiType)
    {
        int result = 1;
        for (int i = 0; i < HunShiData.Count; i++)
        {
            if (HunShiData[i].HunShiType == (int)hunShiType)
            {
                if (result < HunShiData[i].Level)
                {
                    result = HunShiData[i].Level;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Scans the whole table, so if several rows share type and level the last one's ItemId wins; 0
    /// when none match.
    /// </summary>
    public static int GetItemIdByHunShiData(HunShiType type, int level)
    {
        int itemId = 0;
        for (int i = 0; i < HunShiData.Count; i++)
        {
            if (HunShiData[i].HunShiType == (int)type && HunShiData[i].Level == level)
            {
                itemId = HunShiData[i].ItemId;
            }
        }
        return itemId;
    }

    #region 镶嵌相关
    private static IList<XiangQianData> _xiangQianData = null;
    public static IList<XiangQianData> XiangQianData
    {
        get
        {
            if (_xiangQianData == null)
            {
                _xiangQianData = CSVTools.LoadAndAnalyse<XiangQianData>("XiangQianData");
            }
            return _xiangQianData;
        }
    }

    /// <summary>
    /// True when at least one of the six holes differs from the others, false when all six hold the
    /// same stone type or the row is null.
    /// </summary>
    public static bool XiangQianDifference(XiangQianData data)
    {
        if (data == null)
        {
            return false;
        }
        if (data.Hole0 == data.Hole1 && data.Hole1 == data.Hole2 && data.Hole2 == data.Hole3 && data.Hole3 == data.Hole4 && data.Hole4 == data.Hole5)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Shared buffer reused by every call: it is cleared at the start, so a list returned earlier
    /// changes under a caller that still holds it.
    /// </summary>
    private static List<HunShiType> _hunShiTypes = new List<HunShiType>();
    public static List<HunShiType> GetHunShiTypes(SystemType systemType, int smallSystemType)
    {
        // Every matching row adds its six holes, so two rows for the same system pair produce
        // twelve entries.
        _hunShiTypes.Clear();
        for (int i = 0; i < XiangQianData.Count; i++)
        {
            if (XiangQianData[i].SystemType == systemType && XiangQianData[i].SmallSystemType == smallSystemType)
            {
                _hunShiTypes.Add(XiangQianData[i].Hole0);
                _hunShiTypes.Add(XiangQianData[i].Hole1);
                _hunShiTypes.Add(XiangQianData[i].Hole2);
                _hunShiTypes.Add(XiangQianData[i].Hole3);
                _hunShiTypes.Add(XiangQianData[i].Hole4);
                _hunShiTypes.Add(XiangQianData[i].Hole5);
            }
        }
        return _hunShiTypes;
    }

    /// <summary>
    /// Returns the hole at index 0 to 5 of the first matching row. An index outside that range
    /// falls through the switch, so the scan moves on to later rows and ends with HunShiType.None.
    /// </summary>
    public static HunShiType GetHunShiTypeByXiangQian(SystemType systemType, int smallSystemType, int index)
    {
        HunShiType result = HunShiType.None;
        for (int i = 0; i < XiangQianData.Count; i++)
        {
            if (XiangQianData[i].SystemType == systemType && XiangQianData[i].SmallSystemType == smallSystemType)
            {
                switch (index)
                {
                    case 0:
                        return XiangQianData[i].Hole0;
                    case 1:
                        return XiangQianData[i].Hole1;
                    case 2:
                        return XiangQianData[i].Hole2;
                    case 3:
                        return XiangQianData[i].Hole3;
                    case 4:
                        return XiangQianData[i].Hole4;
                    case 5:
                        return XiangQianData[i].Hole5;
                }
            }
        }
        return result;
    }

    public static XiangQianData GetXiangQianDataBySystemType(SystemType systemType, int smallSystemType)
    {
        for (int i = 0; i < XiangQianData.Count; i++)
        {
            if (XiangQianData[i].SystemType == systemType && XiangQianData[i].SmallSystemType == smallSystemType)
            {
                return XiangQianData[i];
            }
        }
        return null;
    }
    #endregion

    #region 加载界面随机tips
    private static IList<LoadingSceneTipsData> _loadingSceneTipsData = null;
    public static IList<LoadingSceneTipsData> LoadingSceneTipsData
    {
        get
        {
            if (_loadingSceneTipsData == null)
            {
                _loadingSceneTipsData = CSVTools.LoadAndAnalyse<LoadingSceneTipsData>("LoadingSceneTipsData");
            }
            return _loadingSceneTipsData;
        }
    }

    public static List<LoadingSceneTipsData> GetLoadingSceneTipsData(int cardId)
    {
        List<LoadingSceneTipsData> result = new List<LoadingSceneTipsData>();
        foreach (var item in LoadingSceneTipsData)
        {
            if (item.CardId == cardId)
            {
                result.Add(item);
            }
        }
        return result;
    }
    #endregion

    #region 千道签到
    //总表
    private static IList<QianDaoData> _qianDaoData = null;
    public static IList<QianDaoData> QianDaoData
    {
        get
        {
            if (_qianDaoData == null)
            {
                _qianDaoData = CSVTools.LoadAndAnalyse<QianDaoData>("QianDaoData");
            }
            return _qianDaoData;
        }
    }
    #endregion
    #region VIP表
    private static IList<VipData> _vipData = null;
    public static IList<VipData> VipData
    {
        get
        {
            if (_vipData == null)
            {
                _vipData = CSVTools.LoadAndAnalyse<VipData>("VipData");
            }
            return _vipData;
        }
    }

    #endregion
    #region VIP特权解锁表
    private static IList<VipOpenData> _vipOpenData = null;
    public static IList<VipOpenData> VipOpenData
    {
        get
        {
            if (_vipOpenData == null)
            {
                _vipOpenData = CSVTools.LoadAndAnalyse<VipOpenData>("VipOpenData");
            }
            return _vipOpenData;
        }
    }

    #endregion
    #region 首冲每日赠送
    private static IList<FirstChargeData> _firstChargeData = null;
    public static IList<FirstChargeData> FirstChargeData
    {
        get
        {
            if (_firstChargeData == null)
            {
                _firstChargeData = CSVTools.LoadAndAnalyse<FirstChargeData>("FirstChargeData");
            }
            return _firstChargeData;
        }
    }
    #endregion
    #region 羁绊表
    private static IList<CharacterBandData> _characterBundData = null;
    /// <summary>
    /// 羁绊表
    /// </summary>
    public static IList<CharacterBandData> CharacterBundData
    {
        // Rows keep the table's order; GetBundDatasByBundType below re-sorts its own copies.
        get
        {
            if (_characterBundData == null)
            {
                _characterBundData = CSVTools.LoadAndAnalyse<CharacterBandData>("CharacterBandData");
            }
            return _characterBundData;
        }
    }
    public static CharacterBandData GetBundDataById(int _id)
    {
        for (int i = 0; i < CharacterBundData.Count; i++)
        {
            if (CharacterBundData[i].ID == _id)
            {
                return CharacterBundData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a sorted list of one bond type. While the list has at most two items, the new item is
    /// appended and List.Sort orders them using the item type's own comparison. From the third
    /// insert on, a binary search by Sequence finds the first position holding a larger Sequence,
    /// so items with equal Sequence stay in table order.
    /// </summary>
    public static List<CharacterBandData> GetBundDatasByBundType(int _bundType)
    {
        List<CharacterBandData> resultLst = new List<CharacterBandData>();

        for (int i = 0; i < CharacterBundData.Count; i++)
        {
            if (CharacterBundData[i].BandType == _bundType)
            {
                int mid, low, high;
                if (resultLst.Count > 2)
                {
                    low = 0;
                    high = resultLst.Count - 1;
                    mid = -1;
                    while (low <= high)
                    {
                        // Items with Sequence not greater than the new one push low past mid, so
                        // low ends at the first strictly greater item; e.g. Sequences 1, 3, 5 and
                        // a new 3 give index 2.
                        mid = (low + high) / 2;
                        if (resultLst[mid].Sequence.CompareTo(CharacterBundData[i].Sequence) > 0)
                        {
                            high = mid - 1;
                        }
                        else
                        {
                            low = mid + 1;
                        }
                    }
                    resultLst.Insert(low, CharacterBundData[i]);
                }
                else
                {
                    resultLst.Add(CharacterBundData[i]);
                    resultLst.Sort();
                }
            }
        }

        return resultLst;
    }
    #endregion
    #region 角色羁绊类型表
    private static IList<CharacterBandTypeData> _characterBundTypeData = null;
    /// <summary>
    /// 角色羁绊类型表
    /// </summary>
    public static IList<CharacterBandTypeData> CharacterBundTypeData
    {
        get
        {
            if (_characterBundTypeData == null)
            {
                _characterBundTypeData = CSVTools.LoadAndAnalyse<CharacterBandTypeData>("CharacterBandTypeData");
            }
            return _characterBundTypeData;
        }
    }
    /// <summary>
    /// Map from each bond type Id to its sorted bond list, built once on first access;
    /// Dictionary.Add throws if two type rows share an Id.
    /// </summary>
    private static Dictionary<int, List<CharacterBandData>> idDatasDict = null;
    public static Dictionary<int, List<CharacterBandData>> XyIdDatasDict
    {
        get
        {
            if (idDatasDict == null)
            {
                idDatasDict = new Dictionary<int, List<CharacterBandData>>();
                for (int i = 0; i < CharacterBundTypeData.Count; i++)
                {
                    idDatasDict.Add(CharacterBundTypeData[i].Id, GetBundDatasByBundType(CharacterBundTypeData[i].Id));
                }
            }
            return idDatasDict;
        }
    }
    #endregion

    #region shake基础表
    private static IList<ShakeBaseOutData> _shakeBaseOutData = null;
    public static IList<ShakeBaseOutData> ShakeBaseOutData
    {
        get
        {
            if (_shakeBaseOutData == null)
            {
                _shakeBaseOutData = CSVTools.LoadAndAnalyse<ShakeBaseOutData>("ShakeBaseOutData");
            }
            return _shakeBaseOutData;
        }
    }

    /// <summary>
    /// Only the tree level is matched; _characterLevel is accepted but not read. The Count check
    /// goes through the property, which loads the table before the backing field is indexed. When
    /// no row has the tree level, 404 is returned.
    /// </summary>
    public static int GetShakeBaseOutPut(int _characterLevel = 0, int _treeLevel = 0)
    {
        for (int i = 0; i < DataManager.ShakeBaseOutData.Count; i++)
        {
            if (_treeLevel == DataManager._shakeBaseOutData[i].TreeLevel)
            {
                return DataManager._shakeBaseOutData[i].BaseOutPut;
            }
        }
        return 404;
    }
    #endregion

    #region shake消息表
    private static IList<ShakeCostRangeData> _shakeCostRangeData = null;
    public static IList<ShakeCostRangeData> ShakeCostRangeData
    {
        get
        {
            if (_shakeCostRangeData == null)
            {
                _shakeCostRangeData = CSVTools.LoadAndAnalyse<ShakeCostRangeData>("ShakeCostRangeData");
            }
            return _shakeCostRangeData;
        }
    }

    /// <summary>
    /// Price of one shake given how many were done. The count is clamped to 0 through MaxShakeNum,
    /// then the first row whose range end arr[1] covers it sets the price: arr[2] plus (count -
    /// arr[0]) times RangeAddCost. With a row [1, 10, 20] and RangeAddCost 5, count 4 costs 20 + 3
    /// * 5 = 35. Int32.MaxValue is returned when no row covers the count.
    /// </summary>
    public static int GetShakeOnceExpend(int _shakeCount)
    {
        _shakeCount = Mathf.Clamp(_shakeCount, 0, MaxShakeNum);
        for (int i = 0; i < DataManager.ShakeCostRangeData.Count; i++)
        {
            if (_shakeCount <= DataManager.ShakeCostRangeData[i].CostRangeArr[1])
            {
                int nowCost = DataManager.ShakeCostRangeData[i].CostRangeArr[2];
                nowCost += (_shakeCount - DataManager.ShakeCostRangeData[i].CostRangeArr[0]) * DataManager.ShakeCostRangeData[i].RangeAddCost;
                return nowCost;
            }
        }
        return Int32.MaxValue;
    }

    /// <summary>
    /// Sums ten single prices for consecutive counts, e.g. counts 4 to 13, so a batch that crosses
    /// a range boundary is priced per row.
    /// </summary>
    public static int GetShakeTenExpend(int _shakeCount)
    {
        int spendGold = 0;
        for (int i = 0; i < 10; i++)
        {
            spendGold += GetShakeOnceExpend(_shakeCount);
            _shakeCount++;
        }
        return spendGold;
    }

    private static int _maxShakeNum = 0;
    /// <summary>
    /// Taken from the range end of the last cost row. Zero doubles as "not computed", so a real
    /// value of 0 would be re-read on every access.
    /// </summary>
    public static int MaxShakeNum
    {
        get
        {
            if (_maxShakeNum == 0)
            {
                int[] arr = DataManager.ShakeCostRangeData[DataManager.ShakeCostRangeData.Count - 1].CostRangeArr;
                _maxShakeNum = arr[1];
            }
            return _maxShakeNum;
        }
    }
    #endregion

    #region shake等级奖励表
    private static IList<ShakeLevelRewardsData> _shakeLevelRewardData = null;
    public static IList<ShakeLevelRewardsData> ShakeLevelRewardData
    {
        get
        {
            if (_shakeLevelRewardData == null)
            {
                _shakeLevelRewardData = CSVTools.LoadAndAnalyse<ShakeLevelRewardsData>("ShakeLevelRewardsData");
            }
            return _shakeLevelRewardData;
        }
    }

    private static int _maxShakeLevel = 0;
    /// <summary>
    /// Largest ShakeLevel in the reward table, starting from the first row. Reading row 0 throws on
    /// an empty table, and a computed 0 is treated as "not computed" and searched again on the next
    /// access.
    /// </summary>
    public static int MaxShakeLevel
    {
        get
        {
            if (_maxShakeLevel == 0)
            {
                _maxShakeLevel = DataManager.ShakeLevelRewardData[0].ShakeLevel;
                for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
                {
                    if (_maxShakeLevel < DataManager.ShakeLevelRewardData[i].ShakeLevel)
                    {
                        _maxShakeLevel = DataManager.ShakeLevelRewardData[i].ShakeLevel;
                    }
                }
            }
            return _maxShakeLevel;
        }
    }

    private static int _sumTreeExp = 0;
    /// <summary>
    /// Total UpgradeExp across all levels. It only accumulates while the cached total is 0, so a
    /// table whose total is 0 is summed again on each access.
    /// </summary>
    public static int SumTreeExp
    {
        get
        {
            if (_sumTreeExp == 0)
            {
                for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
                {
                    _sumTreeExp += ShakeLevelRewardData[i].UpgradeExp;
                }
            }
            return _sumTreeExp;
        }
    }

    /// <summary>
    /// Maps a reward row ID to the tree level it needs; -1 means no row has that ID.
    /// </summary>
    public static int GetNeedShakeLevelById(int _id)
    {
        for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (_id == DataManager.ShakeLevelRewardData[i].ID)
            {
                return DataManager.ShakeLevelRewardData[i].ShakeLevel;
            }
        }
        return -1;
    }

    public static ShakeLevelRewardsData GetShakeTreeLevelRewardByID(int _id)
    {
        for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (_id == DataManager.ShakeLevelRewardData[i].ID)
            {
                return DataManager.ShakeLevelRewardData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Delegates the decision to the row for the current tree level; an unknown level means no
    /// upgrade.
    /// </summary>
    public static bool CanUpgradeShake(int _treeLevel, int _characterLevel, int _curTreeExp)
    {
        for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (_treeLevel == DataManager.ShakeLevelRewardData[i].ShakeLevel)
            {
                return DataManager.ShakeLevelRewardData[i].CanUpgrade(_characterLevel, _curTreeExp, _treeLevel);
            }
        }
        return false;
    }

    /// <summary>
    /// Falls back to the last row's UpgradeExp when the level has no row, so levels past the table
    /// reuse the final requirement.
    /// </summary>
    public static int GetShakeUpgradeExp(int _treeLevel)
    {
        for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (_treeLevel == DataManager.ShakeLevelRewardData[i].ShakeLevel)
            {
                return DataManager.ShakeLevelRewardData[i].UpgradeExp;
            }
        }
        return DataManager.ShakeLevelRewardData[DataManager.ShakeLevelRewardData.Count - 1].UpgradeExp;
    }

    /// <summary>
    /// Returns float.MaxValue for an unknown level, so any comparison of a real character level
    /// against it fails.
    /// </summary>
    public static float GetShakeNeedCharacterLevel(int _treeLevel)
    {
        for (int i = 0; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (_treeLevel == DataManager.ShakeLevelRewardData[i].ShakeLevel)
            {
                return DataManager.ShakeLevelRewardData[i].CharacterLevel;
            }
        }
        return float.MaxValue;
    }

    #endregion

    #region shake时间奖励时间表
    private static IList<ShakeTimeRewardsData> _shakeTimeRewardData = null;
    public static IList<ShakeTimeRewardsData> ShakeTimeRewardData
    {
        get
        {
            if (_shakeTimeRewardData == null)
            {
                _shakeTimeRewardData = CSVTools.LoadAndAnalyse<ShakeTimeRewardsData>("ShakeTimeRewardsData");
            }
            return _shakeTimeRewardData;
        }
    }

    private static int _shakeTimeMaxValue = 0;
    /// <summary>
    /// The last row's ShakeNumber is taken as the maximum, so the table must end with its largest
    /// value; 0 doubles as "not computed".
    /// </summary>
    public static int ShakeTimeMaxValue
    {
        get
        {
            if (_shakeTimeMaxValue == 0)
            {
                _shakeTimeMaxValue = DataManager.ShakeTimeRewardData[DataManager.ShakeTimeRewardData.Count - 1].ShakeNumber;
            }
            return _shakeTimeMaxValue;
        }
    }
    #endregion

    #region 皇室决斗buff表
    private static IList<RoyalDuelBuffData> _royalDuelBuffData = null;
    public static IList<RoyalDuelBuffData> RoyalDuelBuffData
    {
        get
        {
            if (_royalDuelBuffData == null)
            {
                _royalDuelBuffData = CSVTools.LoadAndAnalyse<RoyalDuelBuffData>("RoyalDuelBuffData");
            }
            return _royalDuelBuffData;
        }
    }

    /// <summary>
    /// Scans the full table without breaking, so the last row with this Id wins when Ids repeat;
    /// null if none match.
    /// </summary>
    public static RoyalDuelBuffData GetRoyalDuelBuffDataById(int _id)
    {
        RoyalDuelBuffData tempData = null;
        for (int i = 0; i < DataManager.RoyalDuelBuffData.Count; i++)
        {
            if (DataManager.RoyalDuelBuffData[i].Id == _id)
            {
                tempData = DataManager.RoyalDuelBuffData[i];
            }
        }

        return tempData;
    }

    /// <summary>
    /// Same last-match rule as the Id lookup, applied to GroupID, so a group with several rows
    /// resolves to the last one listed.
    /// </summary>
    public static RoyalDuelBuffData GetRoyalDuelBuffDataByGroupId(int _id)
    {
        RoyalDuelBuffData tempData = null;
        for (int i = 0; i < DataManager.RoyalDuelBuffData.Count; i++)
        {
            if (DataManager.RoyalDuelBuffData[i].GroupID == _id)
            {
                tempData = DataManager.RoyalDuelBuffData[i];
            }
        }

        return tempData;
    }

    #endregion

    #region 皇室决斗成就表
    private static IList<RoyalDuelAchievementData> _royalDuelAchievementData = null;
    public static IList<RoyalDuelAchievementData> RoyalDuelAchievementData
    {
        get
        {
            if (_royalDuelAchievementData == null)
            {
                _royalDuelAchievementData = CSVTools.LoadAndAnalyse<RoyalDuelAchievementData>("RoyalDuelAchievementData");
            }
            return _royalDuelAchievementData;
        }
    }
    #endregion

    #region 皇室决斗成功分组
    private static IList<RoyalDuelGroupData> _royalDuelGroupData = null;
    public static IList<RoyalDuelGroupData> RoyalDuelGroupData
    {
        get
        {
            if (_royalDuelGroupData == null)
            {
                _royalDuelGroupData = CSVTools.LoadAndAnalyse<RoyalDuelGroupData>("RoyalDuelGroupData");
            }
            return _royalDuelGroupData;
        }
    }
    #endregion

    #region 皇室决斗排行榜奖励表
    private static IList<RoyalDuelRankAwardData> _royalDuelRankAwardData = null;
    public static IList<RoyalDuelRankAwardData> RoyalDuelRankAwardData
    {
        get
        {
            if (_royalDuelRankAwardData == null)
            {
                #region 读取文件
                string filePath = "RoyalDuelRankAwardData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _royalDuelRankAwardData = CSVTools.Analyse<RoyalDuelRankAwardData>(fileContent);
            }
            return _royalDuelRankAwardData;
        }
    }

    /// <summary>
    /// RankRange is either "a;b" meaning a &lt;= rank &lt; b, or a single lower bound meaning rank
    /// &gt;= a. The whole table is scanned and the last matching row wins. With "1;10", rank 5
    /// matches and rank 10 does not. int.Parse throws FormatException on text that is not a number.
    /// </summary>
    public static RoyalDuelRankAwardData GetRoyalDuelYesterDayRewards(int rank)
    {
        RoyalDuelRankAwardData _royalDuelRankAwardData = null;
        for (int i = 0; i < DataManager.RoyalDuelRankAwardData.Count; i++)
        {
            if (DataManager.RoyalDuelRankAwardData[i].RankRange.Split(';').Length == 2)
            {
                if (rank >= int.Parse(DataManager.RoyalDuelRankAwardData[i].RankRange.Split(';')[0]) && rank < int.Parse(DataManager.RoyalDuelRankAwardData[i].RankRange.Split(';')[1]))
                {
                    _royalDuelRankAwardData = DataManager.RoyalDuelRankAwardData[i];
                }
            }
            else
            {
                if (rank >= int.Parse(DataManager.RoyalDuelRankAwardData[i].RankRange.Split(';')[0]))
                {
                    _royalDuelRankAwardData = DataManager.RoyalDuelRankAwardData[i];
                }
            }
        }

        return _royalDuelRankAwardData;
    }

    #endregion

    #region 皇室决斗商城表
    private static IList<RoyalDuelShopData> _royalDuelShopData = null;
    public static IList<RoyalDuelShopData> RoyalDuelShopData
    {
        get
        {
            if (_royalDuelShopData == null)
            {
                #region 读取文件
                string filePath = "RoyalDuelShopData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _royalDuelShopData = CSVTools.Analyse<RoyalDuelShopData>(fileContent);
            }
            return _royalDuelShopData;
        }
    }

    /// <summary>
    /// Id lookup exposed as Get for the shop table: first match or null.
    /// </summary>
    public static RoyalDuelShopData Get(this IList<RoyalDuelShopData> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].Id == _id)
            {
                return _lst[i];
            }
        }
        return null;
    }

    private static IList<RoyalDuelShopItemGroupData> _royalDuelShopGroupData = null;
    public static IList<RoyalDuelShopItemGroupData> RoyalDuelShopGroupData
    {
        get
        {
            if (_royalDuelShopGroupData == null)
            {
                #region 读取文件
                string filePath = "RoyalDuelShopItemGroupData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _royalDuelShopGroupData = CSVTools.Analyse<RoyalDuelShopItemGroupData>(fileContent);
            }
            return _royalDuelShopGroupData;
        }
    }
    #endregion

    #region 皇室决斗层数数据表
    private static IList<RoyalDuelLayerData> _royalDuelLayerData = null;
    public static IList<RoyalDuelLayerData> RoyalDuelLayerData
    {
        get
        {
            if (_royalDuelLayerData == null)
            {
                _royalDuelLayerData = CSVTools.LoadAndAnalyse<RoyalDuelLayerData>("RoyalDuelLayerData");
            }
            return _royalDuelLayerData;
        }
    }
    #endregion

    #region 皇室决斗事件选择表
    private static IList<RoyalDuelEventsChoose> _royalDuelEventsChoose = null;
    public static IList<RoyalDuelEventsChoose> RoyalDuelEventsChoose
    {
        get
        {
            if (_royalDuelEventsChoose == null)
            {
                _royalDuelEventsChoose = CSVTools.LoadAndAnalyse<RoyalDuelEventsChoose>("RoyalDuelEventsChoose");
            }
            return _royalDuelEventsChoose;
        }
    }

    /// <summary>
    /// First event choice with this Id, or null.
    /// </summary>
    public static RoyalDuelEventsChoose Get(this IList<RoyalDuelEventsChoose> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].Id == _id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region 皇室决斗事件内容表
    private static IList<RoyalDuelEventsEnd> _royalDuelEventsEnd = null;
    public static IList<RoyalDuelEventsEnd> RoyalDuelEventsEnd
    {
        get
        {
            if (_royalDuelEventsEnd == null)
            {
                _royalDuelEventsEnd = CSVTools.LoadAndAnalyse<RoyalDuelEventsEnd>("RoyalDuelEventsEnd");
            }
            return _royalDuelEventsEnd;
        }
    }

    /// <summary>
    /// First event result row with this Id, or null.
    /// </summary>
    public static RoyalDuelEventsEnd Get(this IList<RoyalDuelEventsEnd> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].Id == _id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region 武器打磨表
    private static IList<WeaponPolishingData> _weaponPolishingData = null;
    public static IList<WeaponPolishingData> WeaponPolishingData
    {
        get
        {
            if (_weaponPolishingData == null)
            {
                _weaponPolishingData = CSVTools.LoadAndAnalyse<WeaponPolishingData>("WeaponPolishingData");
            }
            return _weaponPolishingData;
        }
    }

    /// <summary>
    /// Level must match exactly, while the quality is tested as a substring of the WeaponQuality
    /// text, so type 2 matches a field reading "1;2;3".
    /// </summary>
    public static WeaponPolishingData GetWeaponPolishingDataByLevelAndQulity(int _level, int _type)
    {
        for (int i = 0, max = DataManager.WeaponPolishingData.Count; i < max; i++)
        {
            if (DataManager.WeaponPolishingData[i].PolishingLevel == _level && DataManager.WeaponPolishingData[i].WeaponQuality.Contains(_type.ToString()))
            {
                return DataManager.WeaponPolishingData[i];
            }
        }
        return null;
    }
    #endregion

    #region 属性综合表
    public static IList<AttributeData> _attributeData = null;
    public static IList<AttributeData> AttributeData
    {
        get
        {
            if (_attributeData == null)
            {
                _attributeData = CSVTools.LoadAndAnalyse<AttributeData>("AttributeData");
            }
            return _attributeData;
        }

    }
    #endregion

    #region 属性分类表
    public static IList<AttrModRelation> _attrModRelation = null;
    public static IList<AttrModRelation> AttrModRelation
    {
        get
        {
            if (_attrModRelation == null)
            {
                _attrModRelation = CSVTools.LoadAndAnalyse<AttrModRelation>("AttrModRelation");
            }
            return _attrModRelation;
        }

    }
    #endregion

    #region 本地化
    private static IList<LocalizationData> _LocalizationData = null;
    public static IList<LocalizationData> LocalizationData
    {
        get
        {
            if (_LocalizationData == null)
            {
                _LocalizationData = CSVTools.LoadAndAnalyse<LocalizationData>("LocalizationData");
            }
            return _LocalizationData;
        }
    }

    /// <summary>
    /// Ordinal string comparison, case-sensitive; it returns the whole row, not just the text, and
    /// null for an unknown key.
    /// </summary>
    public static LocalizationData GetLocalizationValueByKey(string key)
    {
        for (int i = 0, max = DataManager.LocalizationData.Count; i < max; i++)
        {
            if (string.Equals(DataManager.LocalizationData[i].Key, key))
            {
                return DataManager.LocalizationData[i];
            }
        }
        return null;
    }
    #endregion

    #region 武器商店
    private static IList<WeaponStoreData> _WeaponStoreData = null;
    public static IList<WeaponStoreData> WeaponStoreData
    {
        get
        {
            if (_WeaponStoreData == null)
            {
                #region 读取文件
                string filePath = "WeaponStoreData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _WeaponStoreData = CSVTools.Analyse<WeaponStoreData>(fileContent);
            }
            return _WeaponStoreData;
        }
    }

    private static IList<WeaponStoreItemData> _WeaponStoreItemData = null;
    public static IList<WeaponStoreItemData> WeaponStoreItemData
    {
        get
        {
            if (_WeaponStoreItemData == null)
            {
                #region 读取文件
                string filePath = "WeaponStoreItemData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _WeaponStoreItemData = CSVTools.Analyse<WeaponStoreItemData>(fileContent);
            }
            return _WeaponStoreItemData;
        }
    }
    #endregion

    #region 武器专属之魂表
    public static IList<WeaponSoul> _WeaponSoul = null;
    public static IList<WeaponSoul> WeaponSoul
    {
        get
        {
            if (_WeaponSoul == null)
            {
                _WeaponSoul = CSVTools.LoadAndAnalyse<WeaponSoul>("WeaponSoul");
            }
            return _WeaponSoul;
        }
    }
    #endregion

    #region 武器锻造成长表
    private static IList<WeaponForgingData> _WeaponForgingData = null;
    public static IList<WeaponForgingData> WeaponForgingData
    {
        get
        {
            if (null == _WeaponForgingData)
            {
                _WeaponForgingData = CSVTools.LoadAndAnalyse<WeaponForgingData>("WeaponForgingData");
            }

            return _WeaponForgingData;
        }
    }

    /// <summary>
    /// Forging levels are matched exactly on ExclusiveLevel; null when the table has no such level.
    /// </summary>
    public static WeaponForgingData GetWeaponForgingDataByLevel(int _level)
    {
        for (int i = 0; i < WeaponForgingData.Count; i++)
        {
            if (WeaponForgingData[i].ExclusiveLevel == _level)
            {
                return WeaponForgingData[i];
            }
        }
        return null;
    }
    #endregion

    #region 选择礼包物品表
    private static IList<SelectGiftData> _giftData = null;
    public static IList<SelectGiftData> GiftData
    {
        get
        {
            if (null == _giftData)
            {
                _giftData = CSVTools.LoadAndAnalyse<SelectGiftData>("SelectGiftData");
            }

            return _giftData;
        }
    }

    /// <summary>
    /// First selectable gift row with this Id, or null.
    /// </summary>
    public static SelectGiftData GetSelectGiftData(int _giftId)
    {
        for (int i = 0; i < GiftData.Count; i++)
        {
            if (_giftId == GiftData[i].Id)
            {
                return GiftData[i];
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Drops three download-aware caches together so their next access reads the downloaded text
    /// again, or the bundled asset if none is available. Lists already handed out stay as they
    /// were.
    /// </summary>
    public static void ClearAllLotteryData()
    {
        _static2Data = null;
        _lotteryDrawData = null;
        _initItemPoolData = null;
    }

    /// <summary>
    /// Reports the IsActivity flag of the pool with this ID; an unknown ID counts as not an
    /// activity pool.
    /// </summary>
    public static bool CheckLotteryDrawIsActivityPool(this IList<LotteryDrawData> _lst, int _id)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].ID == _id)
            {
                return _lst[i].IsActivity;
            }
        }
        return false;
    }

    #region 奖池表
    private static IList<LotteryDrawData> _lotteryDrawData = null;
    public static IList<LotteryDrawData> LotteryDrawDatas
    {
        get
        {
            if (null == _lotteryDrawData)
            {
                #region 读取文件
                string filePath = "LotteryDrawData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _lotteryDrawData = CSVTools.Analyse<LotteryDrawData>(fileContent);
            }
            return _lotteryDrawData;
        }
    }

    /// <summary>
    /// First pool with the given ID in whichever list is passed, or null.
    /// </summary>
    public static LotteryDrawData GetData(this IList<LotteryDrawData> _lst, int _poolId)
    {
        for (int i = 0; i < _lst.Count; i++)
        {
            if (_lst[i].ID == _poolId)
            {
                return _lst[i];
            }
        }
        return null;
    }

    public static LotteryDrawData GetLotteryDataById(int _id)
    {
        for (int i = 0; i < DataManager.LotteryDrawDatas.Count; i++)
        {
            if (DataManager.LotteryDrawDatas[i].ID == _id)
            {
                return DataManager.LotteryDrawDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The local list has the same name as the property, so the table is reached through the
    /// DataManager prefix; without it the loop would read the new, empty local list.
    /// </summary>
    public static List<LotteryDrawData> GetLotteryDatasByType(LOTTERYDRAW_TYPE _type)
    {
        List<LotteryDrawData> LotteryDrawDatas = new List<global::LotteryDrawData>();
        for (int i = 0; i < DataManager.LotteryDrawDatas.Count; i++)
        {
            if (DataManager.LotteryDrawDatas[i].Type == _type)
            {
                LotteryDrawDatas.Add(DataManager.LotteryDrawDatas[i]);
            }
        }
        return LotteryDrawDatas;
    }
    #endregion

    #region 重置用奖池表
    private static IList<InitItemPoolData> _initItemPoolData = null;
    public static IList<InitItemPoolData> InitItemPoolData
    {
        get
        {
            if (null == _initItemPoolData)
            {
                #region 读取文件
                string filePath = "InitItemPoolData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _initItemPoolData = CSVTools.Analyse<InitItemPoolData>(fileContent);
            }
            return _initItemPoolData;
        }
    }

    private static IList<WeaponInitItemPoolData> _WeaponInitItemPoolData = null;
    public static IList<WeaponInitItemPoolData> WeaponInitItemPoolData
    {
        get
        {
            if (null == _WeaponInitItemPoolData)
            {
                #region 读取文件
                string filePath = "WeaponInitItemPoolData";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _WeaponInitItemPoolData = CSVTools.Analyse<WeaponInitItemPoolData>(fileContent);
            }
            return _WeaponInitItemPoolData;
        }
    }
    #endregion

    #region 静态数据
    private static IList<Static2Data> _static2Data = null;
    public static IList<Static2Data> Static2Data
    {
        get
        {
            if (null == _static2Data)
            {
                #region 读取文件
                string filePath = "Static2Data";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _static2Data = CSVTools.Analyse<Static2Data>(fileContent);
            }
            return _static2Data;
        }
    }

    /// <summary>
    /// First Static2Data row for the enum value, or null; this table is also cleared by
    /// ClearAllLotteryData.
    /// </summary>
    public static Static2Data GetStatic2DataByType(StaticDataEnum _type)
    {
        for (int i = 0; i < Static2Data.Count; i++)
        {
            if (Static2Data[i].StaticDataEnum == _type)
            {
                return Static2Data[i];
            }
        }
        return null;
    }
    #endregion

    #region 七日活动页签及任务
    private static IList<SevenDaysActivty> _SevenDaysActivty = null;
    public static IList<SevenDaysActivty> SevenDaysActivty
    {
        get
        {
            if (_SevenDaysActivty == null)
            {
                _SevenDaysActivty = CSVTools.LoadAndAnalyse<SevenDaysActivty>("SevenDaysActivty");
            }
            return _SevenDaysActivty;
        }
    }

    private static IList<SevenDaysActivtyReward> _SevenDaysActivtyReward = null;
    public static IList<SevenDaysActivtyReward> SevenDaysActivtyReward
    {
        get
        {
            if (_SevenDaysActivtyReward == null)
            {
                _SevenDaysActivtyReward = CSVTools.LoadAndAnalyse<SevenDaysActivtyReward>("SevenDaysActivtyReward");
            }
            return _SevenDaysActivtyReward;
        }
    }

    /// <summary>
    /// All tasks shown on one day, matched on Days, in table order; an empty list when the day has
    /// none.
    /// </summary>
    public static IList<SevenDaysActivty> GetSevenDaysActivtyByDayth(int dayth)
    {
        IList<SevenDaysActivty> _lst = new List<SevenDaysActivty>();
        for (int i = 0, max = SevenDaysActivty.Count; i < max; i++)
        {
            if (SevenDaysActivty[i].Days == dayth)
            {
                _lst.Add(SevenDaysActivty[i]);
            }
        }
        return _lst;
    }

    /// <summary>
    /// First seven-day task with this Id, or null.
    /// </summary>
    public static SevenDaysActivty GetObject(this IList<SevenDaysActivty> _lst, int id)
    {
        for (int i = 0, max = _lst.Count; i < max; i++)
        {
            if (_lst[i].Id == id)
            {
                return _lst[i];
            }
        }
        return null;
    }

    /// <summary>
    /// First seven-day reward row with this Id, or null.
    /// </summary>
    public static SevenDaysActivtyReward GetObject(this IList<SevenDaysActivtyReward> _lst, int id)
    {
        for (int i = 0, max = _lst.Count; i < max; i++)
        {
            if (_lst[i].Id == id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region 新年七日活动页签及任务
    private static IList<NewYearSevenDayMissons> _NewYearSevenDayMissons = null;
    public static IList<NewYearSevenDayMissons> NewYearSevenDayMissons
    {
        get
        {
            if (_NewYearSevenDayMissons == null)
            {
                _NewYearSevenDayMissons = CSVTools.LoadAndAnalyse<NewYearSevenDayMissons>("NewYearSevenDayMissons");
            }
            return _NewYearSevenDayMissons;
        }
    }

    /// <summary>
    /// All new-year tasks shown on one day, matched on Days, in table order.
    /// </summary>
    public static IList<NewYearSevenDayMissons> GetNewYearActivtyByDayth(int dayth)
    {
        IList<NewYearSevenDayMissons> _lst = new List<NewYearSevenDayMissons>();
        for (int i = 0, max = NewYearSevenDayMissons.Count; i < max; i++)
        {
            if (NewYearSevenDayMissons[i].Days == dayth)
            {
                _lst.Add(NewYearSevenDayMissons[i]);
            }
        }
        return _lst;
    }


    private static IList<NewYearSevenDayTotalReward> _NewYearSevenDayTotalReward = null;
    public static IList<NewYearSevenDayTotalReward> NewYearSevenDayTotalReward
    {
        get
        {
            if (_NewYearSevenDayTotalReward == null)
            {
                _NewYearSevenDayTotalReward = CSVTools.LoadAndAnalyse<NewYearSevenDayTotalReward>("NewYearSevenDayTotalReward");
            }

            return _NewYearSevenDayTotalReward;
        }
    }

    public static IList<NewYearSevenDayMissons> GetNewYearSevenActivtyByDayth(int dayth)
    {
        IList<NewYearSevenDayMissons> _lst = new List<NewYearSevenDayMissons>();
        for (int i = 0, max = NewYearSevenDayMissons.Count; i < max; i++)
        {
            if (NewYearSevenDayMissons[i].Days == dayth)
            {
                _lst.Add(NewYearSevenDayMissons[i]);
            }
        }
        return _lst;
    }

    /// <summary>
    /// First new-year task with this Id, or null.
    /// </summary>
    public static NewYearSevenDayMissons GetObject(this IList<NewYearSevenDayMissons> _lst, int id)
    {
        for (int i = 0, max = _lst.Count; i < max; i++)
        {
            if (_lst[i].Id == id)
            {
                return _lst[i];
            }
        }
        return null;
    }
    #endregion

    #region Vip2折购买表
    private static IList<NewYearSevenDayStore> _NewYearSevenDayStore = null;
    public static IList<NewYearSevenDayStore> NewYearSevenDayStore
    {
        get
        {
            if (_NewYearSevenDayStore == null)
            {
                #region 读取文件
                string filePath = "NewYearSevenDayStore";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _NewYearSevenDayStore = CSVTools.Analyse<NewYearSevenDayStore>(fileContent);
            }
            return _NewYearSevenDayStore;
        }
    }

    private static IList<NewYearSevenDayStoreItem> _NewYearSevenDayStoreItem = null;
    public static IList<NewYearSevenDayStoreItem> NewYearSevenDayStoreItem
    {
        get
        {
            if (_NewYearSevenDayStoreItem == null)
            {
                #region 读取文件
                string filePath = "NewYearSevenDayStoreItem";
                string fileContent = null;
                if (CDNManager.Instance.TableDatasFromDownload.ContainsKey(filePath))
                {
                    fileContent = CDNManager.Instance.TableDatasFromDownload[filePath];
                }
                else
                {
                    fileContent = Resources.Load<TextAsset>("Data/" + filePath).text;
                }
                #endregion
                _NewYearSevenDayStoreItem = CSVTools.Analyse<NewYearSevenDayStoreItem>(fileContent);
            }
            return _NewYearSevenDayStoreItem;
        }
    }

    #endregion

    #region 受击受力判定配置表

    private static IList<ActionBeHitSiftData> _actionBeHitSiftData = null;

    public static IList<ActionBeHitSiftData> ActionBeHitSiftData
    {
        get
        {
            if (_actionBeHitSiftData == null)
            {
                _actionBeHitSiftData = CSVTools.LoadAndAnalyse<ActionBeHitSiftData>("ActionBeHitSiftData");
            }
            return _actionBeHitSiftData;
        }
    }

    #endregion

    public static void LoadData()
    {

    }
}

/*
 * Static helpers and shared state for a layered cave exploration mode. They convert the battle
 * lineup between live hero objects and save records, roll what lies behind each door from
 * per-layer config strings, set up the chest layer and boss HP when advancing, build enemy stats
 * for thieves, bosses and ranked-list opponents, and scale reward counts. Most methods read or
 * write the CaveRushInfo at ProxyUser.Instance.RecLogin.UserInfo, directly or through a parameter.
 * Some static fields are filled by one call and read by another, so UpdateCurLevelMaxLayer should
 * run before GoToNextLayer, UpdateFloorRewardDataByLevelID before GetNextFloorData, and
 * CaveRushPreLoad before CaveRushPreLoadRelease.
 */
using System.Collections.Generic;
using PG;
using Broadcast;
using UnityEngine;

public class CaveRushUtils
{
    public static int m_EscortCostGold = 100;
    public static float m_EscortRewardsDiscount = 0.8f;
    public static float m_DeadRewardsDiscount = 0.4f;

    /// <summary>
    /// User-facing message templates. Callers fill the {n} placeholders with string.Format, and
    /// bracketed colour tags such as [A12828]...[-] mark coloured spans in the UI's text markup.
    /// </summary>
    public const string CAVE_RUSH_ALL_XIAKE_DEAD = "没有可以出战的侠客";
    public const string CAVE_RUSH_NO_RESET_TIMES = "重置次数已经用完，请明天再来";
    public const string CAVE_RUSH_NO_TIMES = "今天已经没有探索次数了，请明天再来";
    public const string CAVE_RUSH_PLEASE_SELECT_ALIVE_XIAKE = "请选择存活的侠客上阵";
    public const string CAVE_RUSH_CHANGE_XIAKE_HP = "[A12828]{0}[-]{1}{2}%[-]血量";
    public const string CAVE_RUSH_NOTHING = "里面什么都没有~";
    public const string CAVE_RUSH_CUR_XIAKE_DIED = "[A12828]{0}[-]阵亡";
    public const string CAVE_RUSH_NO_XIAKE_REPLACE = "没有侠客可以替换，请先获得更多侠客";
    public const string CAVE_RUSH_NO_ENOUGH_GOLD = "没有足够的金砖";
    public const string CAVE_RUSH_NO_ENOUGH_MOP_COIN = "扫荡券不足";
    public const string CAVE_RUSH_MUST_BEAT_THIEF_BEFORE_GO_TO_NEXT_LAYER = "必须先打败盗墓贼才能进入下一层";
    public const string CAVE_RUSH_BEAT_BOSS_FIRST = "请先打败精英BOSS";
    public const string CAVE_RUSH_CONFIRM_OVER = "[634037]结束：\n[sup]结束本次探索，获得100%当前探索奖励[/sup]\n继续：\n[sup]可探索更多，但一旦所有侠客阵亡将会损失[A12828]{0}%[-]的所获[/sup][-]";
    public const string CAVE_RUSH_CONFIRM_CONTINUE = "[634037]结束：\n[sup]结束本次探索，获得100%当前探索奖励[/sup]\n继续：\n[sup]领取奖励并继续探索，但一旦所有侠客阵亡将会损失[A12828]{0}%[-]的所获[/sup][-]";
    public const string CAVE_RUSH_DEAD_RESET = "[634037]完美结束：消耗[A12828]{0}[-]金砖，只损失[A12828]{1}%[-]的已获奖励\n结束：损失[A12828]{2}%[-]的已获奖励[-]";
    public const string CAVE_RUSH_NO_MOP_XIAKE = "当前没有可以进行扫荡的侠客";
    public const string CAVE_RUSH_MOP_CONFIRM_ENOUGH_MOP_COIN = "[634037]请先确定拥有足够数量的扫荡券，否则将中途\n自动停止扫荡，确定继续一键扫荡吗？[-]";
    public const string CAVE_RUSH_EXPLORE_COMPLETED = "[634037]您已经探索完该区域并获得了以下物品[-]";
    public const string CAVE_RUSH_PASS_LEVEL_FIRST = "请先通关第{0}层";
    public const string CAVE_RUSH_OVER_PLEASE_RESET = "[634037]您已结束剑冢探索，请先重置才可继续探索。[-]";
    public const string CAVE_RUSH_WAITING_CHANGE_MEMBER = "[A12828]{0}[-]正在加紧赶路，请耐心等待~";
    public const string CAVE_RUSH_FLOOR_REWARD_SUB_TITLE = "[634037]抵达{0}层，领取宝箱，可能获得以下奖励[-]";
    public const string CAVE_RUSH_MOP_LAYER_NO_REACH_HINT = "只有攻克过该层后才能进行扫荡哦~";
    public const string CAVE_RUSH_COUNTER_FAKE_PLAYER = "警告！偶遇同来探索剑冢的玩家[A12828]{0}[-]。";
    public const string CAVE_RUSH_FAKE_PLAYER_ESCAPED = "一阵刀光剑影后，你已体力不支，[A12828]{0}[-]早已不见";
    public const string CAVE_RUSH_BEAT_FAKE_PLAYER = "你已经击退玩家[A12828]{0}[-]并获得额外奖励";
    public const string CAVE_RUSH_FAKE_PLAYER_CANT_CHANGE = "提示：与玩家战斗过程中无法更换侠客进行接力";

    public const int MAX_RESET_TIMES = 1;
    public const int m_LayerRewardsTitleIndex = 7;
    public const int m_MopBattleRewardsTitleIndex = 0;

    /// <summary>
    /// Last layer ID of the level that holds the current layer. UpdateCurLevelMaxLayer sets it, and
    /// GoToNextLayer compares the new layer against it to decide whether to pre-fill that layer
    /// with five chests. It stays 0 until first updated.
    /// </summary>
    public static int m_CurLevelMaxLayer = 0;
    public static int m_CurBattlePathIndex = -1; // 当前打开的是哪扇门(脱离前后状态设置为-1)
    /// <summary>
    /// Floor reward rows for one level, kept in table order. UpdateFloorRewardDataByLevelID fills
    /// the list and GetNextFloorData scans it.
    /// </summary>
    public static List<CaveFloorRewardsData> m_CaveFloorDataList = new List<CaveFloorRewardsData>();
    /// <summary>
    /// Cap on how many heroes GetDefaultBattleList keeps after sorting by power.
    /// </summary>
    private static int m_MaxBattleCount = 100;

    /// <summary>
    /// Result types that count as an exit door. ExploreDoor uses this list to drop door results
    /// once a door exists, or to allow only door results when one must appear.
    /// </summary>
    private static List<ExploreItemType> m_DoorFilter = new List<ExploreItemType>()
    {
        ExploreItemType.Door,
        ExploreItemType.ThiefWithDoor
    };
    /// <summary>
    /// Result types that start a fight. ExploreDoor keeps only these once too many non-enemy
    /// results have come in a row.
    /// </summary>
    private static List<ExploreItemType> m_EnemyFilter = new List<ExploreItemType>()
    {
        ExploreItemType.Thief,
        ExploreItemType.ThiefWithDoor
    };

    /// <summary>
    /// Negative sentinel config indices for results not taken from config: -1 gives an Empty result
    /// and -2 a forced Door. Because real indices are never negative, the sentinels can share the
    /// config-index lists.
    /// </summary>
    private const int EMPTY_DEFAULT_CONFIG_INDEX = -1;
    private const int DOOR_DEFAULT_CONFIG_INDEX = -2;

    /// <summary>
    /// ExploreDoor compares m_NoEnemyDoorCount against this value minus one. After four non-enemy
    /// results in a row on a non-boss layer, the fifth roll is limited to enemy types.
    /// </summary>
    private const int MAX_COUNT_WITHOUT_ENEMY = 5;

    public const int CAVE_RUSH_FAKE_PLAYER_LEVEL_ID = 600;
    public const float FakePlayerShowRecZDLFactor = 1.2f;
    public const int BEATED_COUNT = 20;
    public const int BEAT_COUNT = 25;

    /// <summary>
    /// Maps a resource path to the GameObject borrowed from the pool for it. The key check stops
    /// the same path being borrowed twice, and CaveRushPreLoadRelease returns every entry and
    /// clears the map.
    /// </summary>
    private static Dictionary<string, GameObject> m_ResCacheDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// In-memory copy of the ChangeMemberGuide PlayerPrefs flag. When it is true, CheckNeedToGuide
    /// returns false at once.
    /// </summary>
    public static bool m_HasGuideToNextLayer = false;
    public static float FakePlayerRewardMultiple = 2f;
    public static CaveRushEnemyData m_CurEnemyData = null;
    public static bool m_IsLeveLBattleWin = false;
    public static bool m_NeedShowBattleResultInfo = false;
    /// <summary>
    /// Walks CaveRushLevelData in table order and takes the first level whose EndLayerID is at
    /// least the current layer, so the table must be in ascending EndLayerID order. For example,
    /// with levels ending at 30 and 60, layer 31 picks 60. If the layer is past every level, the
    /// field keeps its old value.
    /// </summary>
    public static void UpdateCurLevelMaxLayer()
    {
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        for (int i = 0, max = DataManager.CaveRushLevelData.Count; i < max; ++i)
        {
            CaveRushLevelData caveRushLevelData = DataManager.CaveRushLevelData[i];
            if (curLayer <= caveRushLevelData.EndLayerID)
            {
                m_CurLevelMaxLayer = caveRushLevelData.EndLayerID;
                break;
            }
        }
    }

    #region 设置与保存出战阵容
    /// <summary>
    /// Only the card ID and HP percent are kept. The reverse conversion rebuilds every other hero
    /// value from the ID.
    /// </summary>
    public static CaveRushXiaKeSaveInfo ConvertXiaKeDataToSaveInfo(CaveRushXiaKeData xiaKeData)
    {
        return new CaveRushXiaKeSaveInfo()
        {
            ID = xiaKeData.m_CardInfo.CardId,
            CurHPPercent = xiaKeData.CurHPPercent
        };
    }

    /// <summary>
    /// Output order matches input order, so index i in one list refers to the same hero as index i
    /// in the other.
    /// </summary>
    public static List<CaveRushXiaKeSaveInfo> ConvertXiaKeDataToSaveInfoList(List<CaveRushXiaKeData> xiaKeDataList)
    {
        List<CaveRushXiaKeSaveInfo> saveInfoList = new List<CaveRushXiaKeSaveInfo>();
        for (int i = 0, max = xiaKeDataList.Count; i < max; ++i)
        {
            saveInfoList.Add(ConvertXiaKeDataToSaveInfo(xiaKeDataList[i]));
        }

        return saveInfoList;
    }

    /// <summary>
    /// The constructor builds the hero from its card ID. The saved HP percent then overwrites the
    /// constructor's value, so damage carries across sessions.
    /// </summary>
    public static CaveRushXiaKeData ConvertSaveInfoToXiaKeData(CaveRushXiaKeSaveInfo saveInfo)
    {
        return new CaveRushXiaKeData(saveInfo.ID)
        {
            CurHPPercent = saveInfo.CurHPPercent,
        };
    }

    public static List<CaveRushXiaKeData> ConvertSaveInfoToXiaKeDataList(List<CaveRushXiaKeSaveInfo> saveInfoList)
    {
        List<CaveRushXiaKeData> xiaKeDataList = new List<CaveRushXiaKeData>();
        for (int i = 0, max = saveInfoList.Count; i < max; ++i)
        {
            xiaKeDataList.Add(ConvertSaveInfoToXiaKeData(saveInfoList[i]));
        }

        return xiaKeDataList;
    }

    /// <summary>
    /// Swaps the first entry whose ID equals oldID in place, which keeps the replacement at the
    /// same lineup position. A null list, or an ID that is not found, leaves everything unchanged.
    /// </summary>
    public static void ChangeBattleList(int oldID, int newID, List<CaveRushXiaKeSaveInfo> saveInfoList)
    {
        if (saveInfoList == null)
        {
            return;
        }
        for (int i = 0, max = saveInfoList.Count; i < max; ++i)
        {
            CaveRushXiaKeSaveInfo saveInfo = saveInfoList[i];
            if (saveInfo.ID == oldID)
            {
                // A replacement hero starts at full health: the new card's full-health percent is
                // written into CurHPPercent.
                CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(newID);
                saveInfo.ID = newID;
                saveInfo.CurHPPercent = xiaKeData.CurHPPercent;
                break;
            }
        }
    }

    /// <summary>
    /// Brings the live hero list back in line with the save list after a single swap. The lists
    /// must have equal length; otherwise an error is logged and nothing changes. Only the first
    /// slot whose card ID differs is rebuilt, from the ID alone, so it gets the constructor's HP
    /// rather than any saved percent. A null save list empties the live list.
    /// </summary>
    public static void UpdateBattleList(List<CaveRushXiaKeData> xiaKeDataList, List<CaveRushXiaKeSaveInfo> xiaKeSaveInfoList)
    {
        if(xiaKeDataList == null)
        {
            return;
        }

        if(xiaKeSaveInfoList == null)
        {
            xiaKeDataList.Clear();
            xiaKeDataList = null;
            return;
        }

        if(xiaKeDataList.Count != xiaKeSaveInfoList.Count)
        {
            PGDebug.LogError("数据长度不一致");
            return;
        }

        for (int i = 0, max = xiaKeDataList.Count; i < max; ++i)
        {
            CaveRushXiaKeData xiaKeData = xiaKeDataList[i];
            CaveRushXiaKeSaveInfo saveInfo = xiaKeSaveInfoList[i];
            if(xiaKeData.m_CardInfo.CardId != saveInfo.ID)
            {
                //数量不变的情况下，默认是只会有一个划走了
                xiaKeDataList[i] = new CaveRushXiaKeData(saveInfo.ID);
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Creates one hero per owned card key, sorts them with CompareZDL (strongest first), and
    /// truncates the result. With 130 cards, RemoveRange(100, 30) keeps the top 100. Returns null
    /// when the player owns no cards.
    /// </summary>
    public static List<CaveRushXiaKeData> GetDefaultBattleList()
    {
        Dictionary<int, EncryptInt> cards = ProxyUser.Instance.RecLogin.UserInfo.Cards;
        if (cards == null || cards.Count == 0)
            return null;
        List<CaveRushXiaKeData> allXiaKeList = new List<CaveRushXiaKeData>();
        foreach (KeyValuePair<int, EncryptInt> kvp in cards)
        {
            CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(kvp.Key);
            allXiaKeList.Add(xiaKeData);
        }
        allXiaKeList.Sort(CompareZDL);
        //默认阵容人数有上限
        if (allXiaKeList.Count > m_MaxBattleCount)
        {
            allXiaKeList.RemoveRange(m_MaxBattleCount, allXiaKeList.Count - m_MaxBattleCount);
        }
        return allXiaKeList;
    }

    /// <summary>
    /// Linear search by ID in the given info's lineup. When the ID is missing it logs an error and
    /// returns null.
    /// </summary>
    public static CaveRushXiaKeSaveInfo GetXiaKeSaveInfoByID(int xiaKeID, CaveRushInfo caveRushInfo)
    {
        List<CaveRushXiaKeSaveInfo> battleList = caveRushInfo.BattleList;
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            if (battleList[i].ID == xiaKeID)
            {
                return battleList[i];
            }
        }
        PGDebug.LogError(string.Format("当前出战阵容中不存在ID为{0}的侠客", xiaKeID));
        return null;
    }

    /// <summary>
    /// Looks in the global save lineup and returns a newly converted hero, or null when the ID is
    /// not in the lineup.
    /// </summary>
    public static CaveRushXiaKeData GetXiaKeDataByID(int xiaKeID)
    {
        List<CaveRushXiaKeSaveInfo> battleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            if (xiaKeID == battleList[i].ID)
            {
                return ConvertSaveInfoToXiaKeData(battleList[i]);
            }
        }

        return null;
    }

    //大到小
    public static int CompareZDL(CaveRushXiaKeData lhs, CaveRushXiaKeData rhs)
    {
        if (lhs.m_ZDL < rhs.m_ZDL)
        {
            return 1;
        }
        else if (lhs.m_ZDL > rhs.m_ZDL)
        {
            return -1;
        }
        else
        {
            //id小的排前
            return lhs.m_CardInfo.CardId - rhs.m_CardInfo.CardId;
        }
    }

    //小到大
    public static int CompareChuZhanFightXiaKe(CaveRushXiaKeData lhs, CaveRushXiaKeData rhs)
    {
        if (lhs.CurHPAbsolute <= 0)
        {
            return 1;
        }
        if (rhs.CurHPAbsolute <= 0)
        {
            return -1;
        }
        CardData lhsData = Ex.GetObject(DataManager.CardData, lhs.m_CardInfo.CardId);
        CardData rhsData = Ex.GetObject(DataManager.CardData, rhs.m_CardInfo.CardId);
        if (lhsData.Level < rhsData.Level)
        {
            return -1;
        }
        else if (lhsData.Level > rhsData.Level)
        {
            return 1;
        }
        else
        {
            if (lhs.m_CardInfo.CardStar > rhs.m_CardInfo.CardStar)
            {
                return -1;
            }
            else if (lhs.m_CardInfo.CardStar < rhs.m_CardInfo.CardStar)
            {
                return 1;
            }
            else
            {
                //id小的排前
                return lhs.m_CardInfo.CardId - rhs.m_CardInfo.CardId;
            }
        }
    }

    #region 探索进度存储

    /// <summary>
    /// Full restart of the run: layer and boss HP go back to 0, then the per-run state is cleared.
    /// MaxReachLayer is left as it is.
    /// </summary>
    public static void CaveRushResetSaveData(CaveRushInfo caveRushInfo)
    {
        caveRushInfo.CurrentLayer = 0;
        caveRushInfo.CurBossHP = 0;
        ResetCaveRushSaveInfo(caveRushInfo);
    }

    /// <summary>
    /// Clears per-run state but keeps CurrentLayer, CurBossHP and MaxReachLayer. Each collection is
    /// created if null and then cleared, so later code can Add to it directly. BattleList and
    /// CurBattleXiaKeIDList become null, which the lineup getters below treat as no lineup and
    /// answer with null.
    /// </summary>
    public static void ResetCaveRushSaveInfo(CaveRushInfo caveRushInfo)
    {
        caveRushInfo.m_NoEnemyDoorCount = 0;
        caveRushInfo.HasGotRewardFloor = 0;
        caveRushInfo.BattleList = null;
        caveRushInfo.CurBattleXiaKeIDList = null;
        caveRushInfo.BattleListConfirmed = false;
        if (caveRushInfo.ExploreDataList == null)
        {
            caveRushInfo.ExploreDataList = new List<CaveRushExploreSaveInfo>();
        }
        caveRushInfo.ExploreDataList.Clear();

        if(caveRushInfo.PackageDic == null)
        {
            caveRushInfo.PackageDic = new Dictionary<int, int>();
        }
        caveRushInfo.PackageDic.Clear();

        if (caveRushInfo.HasShownFakePlayerIDList == null)
        {
            caveRushInfo.HasShownFakePlayerIDList = new List<int>();
        }
        caveRushInfo.HasShownFakePlayerIDList.Clear();
    }

    /// <summary>
    /// Returns the lineup entries whose IDs are in the dispatched ID list, in lineup order rather
    /// than dispatch order. If an ID appears twice in the dispatch list, its entry is added twice.
    /// Returns null when either list is null.
    /// </summary>
    public static List<CaveRushXiaKeSaveInfo> GetCurOnBattleFightXiaKeSaveInfoList(CaveRushInfo caveRushInfo)
    {
        List<CaveRushXiaKeSaveInfo> battleList = caveRushInfo.BattleList;
        List<int> dispathList = caveRushInfo.CurBattleXiaKeIDList;
        if (battleList == null || dispathList == null)
        {
            return null;
        }
        List<CaveRushXiaKeSaveInfo> curList = new List<CaveRushXiaKeSaveInfo>();
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            for (int j = 0, jMax = dispathList.Count; j < jMax; ++j)
            {
                if (battleList[i].ID == dispathList[j])
                {
                    curList.Add(battleList[i]);
                }
            }
        }
        return curList;
    }

    /// <summary>
    /// Converts the whole saved lineup to live heroes. Returns null when no lineup is set.
    /// </summary>
    public static List<CaveRushXiaKeData> GetCurOnBattleXiaKeDataList(CaveRushInfo caveRushInfo)
    {
        List<CaveRushXiaKeSaveInfo> battleList = caveRushInfo.BattleList;
        if (battleList == null)
        {
            return null;
        }

        return ConvertSaveInfoToXiaKeDataList(battleList);
    }

    /// <summary>
    /// Filters configIndexList in place and returns the same list. With isContain true it removes
    /// indices whose type is in filterTypeList; with false it keeps only those types. A real index
    /// takes its type from the first ';' field of its config entry. Sentinel -1 counts as Empty, -2
    /// as Door, and any other negative as None. Example: indices [0,2,5], where only entry 2 is a
    /// Thief, filtered with m_EnemyFilter and false, become [2].
    /// </summary>
    private static List<int> _FilterConfigIndexByType(string[] doorItemInfoArr,List<int> configIndexList, List<ExploreItemType> filterTypeList, bool isContain = true)
    {
        if(doorItemInfoArr == null)
        {
            return null;
        }

        // Walking backwards means RemoveAt(i) never shifts an element that has not been checked
        // yet.
        for (int i = configIndexList.Count - 1; i >= 0; --i)
        {
            int tempExploreItemType = 0;
            int tempIndex = configIndexList[i];
            if (tempIndex < 0)
            {
                ExploreItemType exploreItemType = ExploreItemType.None;
                if (tempIndex == EMPTY_DEFAULT_CONFIG_INDEX)
                {
                    exploreItemType = ExploreItemType.Empty;
                    
                }
                else if(tempIndex == DOOR_DEFAULT_CONFIG_INDEX)
                {
                    exploreItemType = ExploreItemType.Door;
                }
                if (isContain)
                {
                    if (filterTypeList.Contains(exploreItemType))
                    {
                        configIndexList.RemoveAt(i);
                    }
                }
                else
                {
                    if (!filterTypeList.Contains(exploreItemType))
                    {
                        configIndexList.RemoveAt(i);
                    }
                }
                continue;
            }
            string tempStr = doorItemInfoArr[tempIndex].Split(';')[0];
            // If the first field does not parse, TryParse leaves 0, and the code casts that to
            // ExploreItemType.
            int.TryParse(tempStr, out tempExploreItemType);
            if (isContain)
            {
                if (filterTypeList.Contains((ExploreItemType)tempExploreItemType))
                {
                    configIndexList.RemoveAt(i);
                }
            }
            else
            {
                if (!filterTypeList.Contains((ExploreItemType)tempExploreItemType))
                {
                    configIndexList.RemoveAt(i);
                }
            }
        }

        return configIndexList;
    }

    /// <summary>
    /// Rolls the result behind the door at PathIndex on the current layer. DoorItemInfo holds
    /// '|'-separated "type;value" entries, and RewardRate holds a weight for each one. Entries
    /// already used on this layer are excluded, the type rules below narrow the choice, and one
    /// candidate is picked at random by weight. The result is appended to ExploreDataList, the
    /// no-enemy counter is updated, and the result is returned. Returns null if the two config
    /// lists differ in length.
    /// </summary>
    public static CaveRushExploreSaveInfo ExploreDoor(int PathIndex, CaveRushInfo caveRushInfo)
    {
        List<CaveRushExploreSaveInfo> exploreDoorList = caveRushInfo.ExploreDataList;
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, (int)caveRushInfo.CurrentLayer);
        string doorItemInfo = caveRushData.DoorItemInfo;
        string rewardRate = caveRushData.RewardRate;
        string[] doorItemInfoArr = doorItemInfo.Split('|');
        string[] rewardRateArr = rewardRate.Split('|');
        if (doorItemInfoArr.Length != rewardRateArr.Length)
        {
            PGDebug.LogError(string.Format("请检查配表CaveRushData ID为{0}的奖励和概率配置,数量不匹配", caveRushInfo.CurrentLayer));
            return null;
        }
        // Config indices already used on this layer. Sentinel values may be stored here too, but
        // they never equal a real index, so they exclude nothing.
        List<int> configIndexList = new List<int>();
        for (int i = 0, max = exploreDoorList.Count; i < max; ++i)
        {
            configIndexList.Add(exploreDoorList[i].ConfigIndex);
        }

        //判断是否已经出现过门
        bool hasDoor = false;
        for (int i = 0, max = exploreDoorList.Count; i < max; ++i)
        {
            if (exploreDoorList[i].ExploreItemType == (int)ExploreItemType.Door 
                || exploreDoorList[i].ExploreItemType == (int)ExploreItemType.ThiefWithDoor)
            {
                hasDoor = true;
                break;
            }
        }

        #region 过滤已探索过的门

        // Each config entry can appear at most once per layer, because only unused indices go
        // forward.
        List<int> filteredIndexList = new List<int>();

        for (int i = 0, max = doorItemInfoArr.Length; i < max; ++i)
        {
            if(configIndexList.Contains(i) == false)
            {
                filteredIndexList.Add(i);
            }
        }

        #endregion
        #region 过滤类型

        // Every tenth layer (10, 20, and also layer 0) counts as a boss layer. Boss layers skip
        // the forced-enemy rule and never raise the no-enemy counter.
        bool isBoss = (int)caveRushInfo.CurrentLayer % 10 == 0;
        bool isBeyondMaxNoEnemyCount = caveRushInfo.m_NoEnemyDoorCount >= MAX_COUNT_WITHOUT_ENEMY - 1;
        if (isBoss == false && isBeyondMaxNoEnemyCount)
        {
            filteredIndexList = _FilterConfigIndexByType(doorItemInfoArr, filteredIndexList, m_EnemyFilter, false);
        }

        // A layer has only one exit. Once a door result exists, door types are removed, and if
        // nothing is left an Empty sentinel is used instead.
        if (hasDoor)
        {
            filteredIndexList = _FilterConfigIndexByType(doorItemInfoArr, filteredIndexList, m_DoorFilter, true);
            if (filteredIndexList.Count == 0)
            {
                filteredIndexList.Add(EMPTY_DEFAULT_CONFIG_INDEX);
            }
        }
        else if(configIndexList.Count == 4)//还没有出现过门
        {
            // Reached when four results are already recorded and none was a door. This roll may
            // only be a door type, and the forced Door sentinel is used if no door config is left,
            // so the fifth exploration always yields an exit.
            filteredIndexList = _FilterConfigIndexByType(doorItemInfoArr, filteredIndexList, m_DoorFilter, false);
            if (filteredIndexList.Count == 0)
            {
                filteredIndexList.Add(DOOR_DEFAULT_CONFIG_INDEX);
            }
        }
        else
        {
            // With no special rule in force and every entry used up, the door is empty.
            if (filteredIndexList.Count == 0)
            {
                filteredIndexList.Add(EMPTY_DEFAULT_CONFIG_INDEX);
            }
        }

        #endregion
        //根据随机表，探索当前门
        List<DoorItemData> doorItemDataList = new List<DoorItemData>();
        // Builds one weighted candidate per remaining index. Config entries supply type, value and
        // weight, and need at least two ';' fields. Sentinels get weight 1. Their itemType values
        // are not read later, because CreateExploreSaveInfoByDoorItemData maps sentinels by
        // configIndex.
        for (int i = 0, max = filteredIndexList.Count; i < max; ++i)
        {
            int configIndex = filteredIndexList[i];
            DoorItemData itemData;
            itemData = new DoorItemData();
            if(configIndex >= 0)
            {
                string[] itemInfoArr = doorItemInfoArr[configIndex].Split(';');

                int.TryParse(itemInfoArr[0], out itemData.itemType);

                int.TryParse(itemInfoArr[1], out itemData.itemInfoValue);

                int.TryParse(rewardRateArr[configIndex], out itemData.rate);

                itemData.configIndex = configIndex;
            }
            else
            {
                itemData.itemInfoValue = 0;
                itemData.rate = 1;
                if (configIndex == EMPTY_DEFAULT_CONFIG_INDEX)
                {
                    itemData.configIndex = EMPTY_DEFAULT_CONFIG_INDEX;
                    itemData.itemType = 0;
                }
                else if(configIndex == DOOR_DEFAULT_CONFIG_INDEX)
                {
                    itemData.configIndex = DOOR_DEFAULT_CONFIG_INDEX;
                    itemData.itemType = 5;
                }
            }
            
            doorItemDataList.Add(itemData);
        }

        // Running totals form the bucket bounds: weights 10, 30 and 60 give bounds [10, 40, 100].
        List<int> totalRanges = new List<int>();
        int total = 0;
        for (int i = 0, max = doorItemDataList.Count; i < max; ++i)
        {
            total += doorItemDataList[i].rate;
            totalRanges.Add(total);
        }

        CaveRushExploreSaveInfo saveInfo = null;
        DoorItemData curDoorItemData = default(DoorItemData);
        // The integer Random.Range excludes its upper bound, so a roll lands in [0, total). With
        // the bounds above, a roll of 25 is below 40 but not below 10, so the second candidate is
        // chosen.
        int rate = UnityEngine.Random.Range(0, totalRanges[totalRanges.Count - 1]);
        for (int i = 0, max = totalRanges.Count; i < max; ++i)
        {
            if (rate < totalRanges[i])
            {
                curDoorItemData = doorItemDataList[i];
                break;
            }
        }

        saveInfo = CreateExploreSaveInfoByDoorItemData(curDoorItemData, PathIndex, caveRushInfo);

        caveRushInfo.ExploreDataList.Add(saveInfo);

        // A thief result resets the streak of non-enemy results to 0. Any other result raises it
        // by one, except on boss layers.
        if (saveInfo.ExploreItemType == (int)ExploreItemType.Thief ||
            saveInfo.ExploreItemType == (int)ExploreItemType.ThiefWithDoor)
        {
            caveRushInfo.m_NoEnemyDoorCount = 0;
        }
        else
        {
            if (isBoss == false)
            {
                caveRushInfo.m_NoEnemyDoorCount++;
            }
        }

        return saveInfo;
    }

    /// <summary>
    /// Turns a rolled candidate into a save record marked explored but not opened. A config result
    /// copies its type and index. A thief gets CurHP equal to its enemy's MaxHP and must be beaten,
    /// while other types get CurHP 0. Sentinels become Empty or Door with the sentinel index kept
    /// in ConfigIndex.
    /// </summary>
    public static CaveRushExploreSaveInfo CreateExploreSaveInfoByDoorItemData(DoorItemData doorItemData, int pathIndex, CaveRushInfo caveRushInfo)
    {
        CaveRushExploreSaveInfo saveInfo = new CaveRushExploreSaveInfo();
        if (doorItemData.configIndex >= 0)
        {
            saveInfo.ExploreItemType = doorItemData.itemType;
            saveInfo.Explored = true;
            saveInfo.PathIndex = pathIndex;
            saveInfo.Opened = false;
            saveInfo.ConfigIndex = doorItemData.configIndex;

            CaveRushEnemyData enemyData = null;
            if (doorItemData.itemType == (int)ExploreItemType.Thief || doorItemData.itemType == (int)ExploreItemType.ThiefWithDoor)
            {
                // For thieves, the value field is the 1-based thief index into the layer's thief
                // wave and level lists.
                int configValue = GetItemConfigValue(saveInfo);
                CaveRushFakePlayer fakePlayer = null;
                // A plain Thief can become a ranked-list opponent only when HasFakePlayer holds
                // and GetRandomFakePlayer returns one; otherwise the configured thief is used.
                // FakePlayer stays null in every case but the first.
                if (HasFakePlayer)
                {
                    if (doorItemData.itemType == (int)ExploreItemType.Thief)
                    {
                        fakePlayer = GetRandomFakePlayer(caveRushInfo, configValue);
                        if (fakePlayer == null)
                        {
                            enemyData = GetThiefConfigBattleInfo(configValue);
                        }
                        else
                        {
                            enemyData = ConvertFakePlayerToEnemyData(fakePlayer, configValue);
                        }
                    }
                    else//ThiefWithDoor(盗墓贼身上带门)，不会遇到假玩家
                    {
                        enemyData = GetThiefConfigBattleInfo(configValue);
                    }
                }
                else
                {
                    enemyData = GetThiefConfigBattleInfo(configValue);
                }
                      
                saveInfo.FakePlayer = fakePlayer;
                saveInfo.CurHP = enemyData.MaxHP;

            }
            else
            {
                saveInfo.CurHP = 0;
            }
        }
        else
        {
            if (doorItemData.configIndex == EMPTY_DEFAULT_CONFIG_INDEX)
            {
                saveInfo.ExploreItemType = (int)ExploreItemType.Empty;
                saveInfo.ConfigIndex = EMPTY_DEFAULT_CONFIG_INDEX;
            }
            else if (doorItemData.configIndex == DOOR_DEFAULT_CONFIG_INDEX)
            {
                saveInfo.ExploreItemType = (int)ExploreItemType.Door;
                saveInfo.ConfigIndex = DOOR_DEFAULT_CONFIG_INDEX;
            }
            
            saveInfo.Explored = true;
            saveInfo.PathIndex = pathIndex;
            saveInfo.Opened = false;
        }

        return saveInfo;
    }

    /// <summary>
    /// Records the layer being left in MaxReachLayer if it is higher, then moves to the next layer
    /// and clears its results. Leaving layer 7 stores 7, and CurrentLayer becomes 8. If the new
    /// layer is m_CurLevelMaxLayer, five chest results are pre-filled. The method then sets the
    /// boss HP and records the layer in the seven-day statistics.
    /// </summary>
    public static void GoToNextLayer(CaveRushInfo caveRushInfo)
    {
        if(caveRushInfo.MaxReachLayer < (int)caveRushInfo.CurrentLayer)
        {
            caveRushInfo.MaxReachLayer = (int)caveRushInfo.CurrentLayer;
        }

        caveRushInfo.CurrentLayer++;
        //下一层，记录的门和探索过的从零开始
        caveRushInfo.ExploreDataList.Clear();
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, (int)caveRushInfo.CurrentLayer);
        if ((int)caveRushInfo.CurrentLayer == m_CurLevelMaxLayer)
        {
            string doorItemInfo = caveRushData.DoorItemInfo;
            string rewardRate = caveRushData.RewardRate;
            string[] doorItemInfoArr = doorItemInfo.Split('|');
            int[] rewardRateArr = Singleton<SplitUtils>.Instance.SplitToIntArr(rewardRate, '|');
            if (rewardRateArr.Length != doorItemInfoArr.Length)
            {
                PGDebug.LogError(string.Format("奖励配置和概率配置数量不匹配,ID为{0}",caveRushInfo.CurrentLayer));
                return;
            }
            // At least five entries are needed, because five distinct entries are drawn below.
            if (rewardRateArr.Length < 5)
            {
                PGDebug.LogError("宝箱奖励数量配置不够");
                return;
            }
            // Each Vector2 holds a cumulative weight bound in x and the original config index in
            // y.
            List<Vector2> ratesLis = new List<Vector2>();
            List<int> randomIndexList = new List<int>();
            int total = 0;
            for (int i = 0, max = rewardRateArr.Length; i < max; ++i)
            {
                total += rewardRateArr[i];
                ratesLis.Add(new Vector2(total, i));
            }
            // Five weighted draws without replacement. With weights 10, 20, 30, 40, 50 (total
            // 150), a roll of 35 falls below the bound 60 and picks index 2. The total then drops
            // to 120, and the later bounds 100 and 150 become 70 and 120.
            for (int j = 0; j < 5; ++j)
            {
                int rate = UnityEngine.Random.Range(0, total);
                for (int i = 0; i < ratesLis.Count; ++i)
                {
                    if (rate < ratesLis[i].x)
                    {
                        randomIndexList.Add((int)ratesLis[i].y);

                        // Removing a bucket subtracts its own rate from total and from the
                        // cumulative bounds of the buckets after it.
                        float width = ratesLis[i].x - (i > 0 ? ratesLis[i - 1].x : 0f);
                        total -= (int)width;
                        for (int k = i + 1; k < ratesLis.Count; ++k)
                        {
                            ratesLis[k] = new Vector2(ratesLis[k].x - width, ratesLis[k].y);
                        }
                        ratesLis.RemoveAt(i);
                        break;
                    }
                }
            }
            // Fewer than five picks can happen, for example when the remaining weights sum to
            // zero, and this check stops the chest set-up.
            if (randomIndexList.Count != 5)
            {
                PGDebug.LogError("随机的宝箱奖励数量不正确，请检查逻辑");
                return;
            }
            for (int i = 0, max = randomIndexList.Count; i < max; ++i)
            {
                int configIndex = randomIndexList[i];
                string itemInfo = doorItemInfoArr[configIndex];
                int[] itemInfoArr = Singleton<SplitUtils>.Instance.SplitToIntArr(itemInfo, ';');
                int itemType = itemInfoArr[0];
                int value = itemInfoArr[1];
                // Every drawn entry must be of Item type. Returning here keeps any chests already
                // added but skips InitBossHP and the statistic.
                if (itemType != (int)ExploreItemType.Item)
                {
                    PGDebug.LogError("只能配置宝箱");
                    return;
                }

                CaveRushExploreSaveInfo saveInfo = new CaveRushExploreSaveInfo();
                // Chests occupy path indices 0 to 4 in the order they were drawn.
                saveInfo.PathIndex = i;
                saveInfo.Explored = true;
                saveInfo.ExploreItemType = itemType;
                saveInfo.ConfigIndex = configIndex;
                saveInfo.Opened = false;
                saveInfo.CurHP = 0;
                caveRushInfo.ExploreDataList.Add(saveInfo);
            }
        }

        InitBossHP((int)caveRushInfo.CurrentLayer, caveRushInfo);

        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.CaveRushPass, (int)caveRushInfo.CurrentLayer);
    }

    /// <summary>
    /// A BossWaveID of 0 means the layer has no boss, so its HP is stored as 0. Otherwise the boss
    /// starts at the MaxHP built by GetBossConfigBattleInfo.
    /// </summary>
    public static void InitBossHP(int currentLayer, CaveRushInfo caveRushInfo)
    {
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, currentLayer);
        int bossWaveID = caveRushData.BossWaveID;
        if (bossWaveID == 0)
        {
            caveRushInfo.CurBossHP = 0;
            return;
        }
        CaveRushEnemyData enemyData = GetBossConfigBattleInfo(currentLayer);
        enemyData.CurHP = enemyData.MaxHP;
        caveRushInfo.CurBossHP = enemyData.MaxHP;
    }
    #endregion
    /// <summary>
    /// Full health comes from building a fresh hero from the card ID.
    /// </summary>
    public static int GetMaxHPByID(int cardID)
    {
        CaveRushXiaKeData xiaKeData = new CaveRushXiaKeData(cardID);
        return xiaKeData.Health;
    }

    /// <summary>
    /// Returns 0 when no lineup exists or the card is not in it, so callers that test for a value
    /// above zero treat such a hero as dead.
    /// </summary>
    public static float GetCurHPPercentByID(int cardID)
    {
        List<CaveRushXiaKeSaveInfo> battleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        if (battleList == null)
        {
            return 0.0f;
        }
        for(int i = 0, max = battleList.Count; i < max; ++i)
        {
            if(battleList[i].ID == cardID)
            {
                return battleList[i].CurHPPercent;
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// Returns the first result recorded for this path, or null if that door has not been explored.
    /// On a chest layer the paths are 0 to 4.
    /// </summary>
    public static CaveRushExploreSaveInfo GetExploreInfoByPathIndex(int pathIndex,CaveRushInfo caveRushInfo)
    {
        List<CaveRushExploreSaveInfo> exploreDataList = caveRushInfo.ExploreDataList;
        for (int i = 0, max = exploreDataList.Count; i < max; ++i)
        {
            if (pathIndex == exploreDataList[i].PathIndex)
            {
                return exploreDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Reads the second ';' field of the config entry at saveInfo.ConfigIndex, taken from the
    /// current global layer and not from any layer stored on the record. ConfigIndex must be a
    /// real, non-negative config index. Returns 0 when the layer has no config or the field does
    /// not parse.
    /// </summary>
    public static int GetItemConfigValue(CaveRushExploreSaveInfo saveInfo)
    {
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, curLayer);
        if (caveRushData == null)
        {
            PGDebug.LogError(string.Format("第{0}层没有配置数据", curLayer));
            return 0;
        }
        string doorItemInfo = caveRushData.DoorItemInfo;
        string[] doorItemInfoArr = doorItemInfo.Split('|');

        string[] itemInfo = doorItemInfoArr[saveInfo.ConfigIndex].Split(';');

        //道具ID或者关卡ID或者盗墓贼的索引ID
        int configValue = 0;

        int.TryParse(itemInfo[1], out configValue);
        return configValue;
    }
    
    /// <summary>
    /// Enemy stats are the base values of UserLevelData row 1 multiplied by the wave's factors. A
    /// base attack of 100 with factor 1.5 gives 150. Measurements store attack, defence and health
    /// in x, y and z. m_ZDL is fixed at 1, and the level's recommended power is kept only for
    /// display.
    /// </summary>
    private static CaveRushEnemyData GetEnemyConfigBattleInfo(int waveID,int levelID)
    {
        CaveRushEnemyData battleData = new CaveRushEnemyData();

        //玩家的UserLevelData的ID是1
        int playerWaveID = 1;
        UserLevelData playerData = Ex.GetObject(DataManager.UserLevelData, playerWaveID);
        int playerAttack = playerData.BaseAttack;
        int playerDefence = playerData.BaseDefence;
        int playerHealth = playerData.BaseHealth;

        CharacterSpawnerData enemyData = Ex.GetObject(DataManager.CharacterSpawnerData, waveID);
        float attackFactor = enemyData.AttackFactor;
        float defenceFactor = enemyData.DefenceFactor;
        float healthFactor = enemyData.HealthFactor;

        float attack = playerAttack * attackFactor;
        float defence = playerDefence * defenceFactor;
        float health = playerHealth * healthFactor;

        battleData.m_Measurements = new Vector3(attack, defence, health);
        battleData.m_ZDL = 1;

        //为显示推荐战力使用
        NewLevelData levelData = Ex.GetObject(DataManager.NewLevelData, levelID);
        battleData.m_RecZDL = levelData.RecommendedFighting;

        SceneCharacterData sceneData = Ex.GetObject(DataManager.SceneCharacterData, enemyData.SceneCharacterId);
        battleData.m_CharacterID = sceneData.CharacterId;
        battleData.LevelID = levelID;

        return battleData;
    }

    /// <summary>
    /// ThiefWaveIDInfo and ThiefLevelIDInfo are parallel '|' lists, and configValue is 1-based: a
    /// value of 2 reads index 1 of both. Returns null when the lists differ in length or the index
    /// is out of range.
    /// </summary>
    public static CaveRushEnemyData GetThiefConfigBattleInfo(int configValue)
    {
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, curLayer);
        string thiefWaveIDInfo = caveRushData.ThiefWaveIDInfo;
        string thiefLevelIDInfo = caveRushData.ThiefLevelIDInfo;

        string[] thiefWaveIDInfoArr = thiefWaveIDInfo.Split('|');
        string[] thiefLevelIDInfoArr = thiefLevelIDInfo.Split('|');
        if (thiefLevelIDInfoArr.Length != thiefWaveIDInfoArr.Length)
        {
            PGDebug.LogError(string.Format("第{0}层的盗墓贼波次信息和关卡信息数量不一致", curLayer));
            return null;
        }

        //configValue代表盗墓贼的索引ID
        int configIndex = configValue - 1;
        if (configIndex < 0 || configIndex >= thiefWaveIDInfoArr.Length)
        {
            PGDebug.LogError("盗墓贼的索引ID配置越界");
            return null;
        }
        int thiefWaveID = 0;
        int thiefLevelID = 0;

        int.TryParse(thiefWaveIDInfoArr[configIndex], out thiefWaveID);
        int.TryParse(thiefLevelIDInfoArr[configIndex], out thiefLevelID);

        return GetEnemyConfigBattleInfo(thiefWaveID, thiefLevelID);
    }

    public static CaveRushEnemyData GetBossConfigBattleInfo(int layer = -1)
    {
        // The default of -1 means the current global layer.
        if (layer == -1)
        {
            layer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        }
            
            
        int curLayer = layer;
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, curLayer);
        int bossWaveID = caveRushData.BossWaveID;
        int bossLevelID = caveRushData.BossLevelID;

        return GetEnemyConfigBattleInfo(bossWaveID, bossLevelID);
    }

    /// <summary>
    /// Returns an empty string when the level ID has no row.
    /// </summary>
    public static string GetFirstPassLevelRewards(int levelID)
    {
        string firstPassLevelRewards = string.Empty;
        NewLevelData levelData = Ex.GetObject(DataManager.NewLevelData, levelID);
        if (levelData != null)
        {
            firstPassLevelRewards = levelData.FirstPassRewardItems;
        }
        return firstPassLevelRewards;
    }

    /// <summary>
    /// Copies the saved HP percent into the first live hero with the same card ID. If the card is
    /// missing from the saved lineup, 0 is written, so the live hero reads as dead.
    /// </summary>
    public static void UpdateHPValue(int cardID,List<CaveRushXiaKeData> xiaKeDataList)
    {
        float curHPPercent = 0;
        List<CaveRushXiaKeSaveInfo> battleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        //保证这俩数据一致
        //最新的生命值百分比从保存的战斗阵容数据中获取
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            if (battleList[i].ID == cardID)
            {
                curHPPercent = battleList[i].CurHPPercent;
                break;
            }
        }

        for (int i = 0, max = xiaKeDataList.Count; i < max; ++i)
        {
            if (xiaKeDataList[i].m_CardInfo.CardId == cardID)
            {
                xiaKeDataList[i].CurHPPercent = curHPPercent;
                break;
            }
        }
    }

    /// <summary>
    /// Alive means a saved HP percent strictly above zero. A new list is built on every call.
    /// </summary>
    public static List<CaveRushXiaKeSaveInfo> GetAliveXiaKeSaveInfoList()
    {
        List<CaveRushXiaKeSaveInfo> aliveXiaKeSaveInfoList = new List<CaveRushXiaKeSaveInfo>();
        List<CaveRushXiaKeSaveInfo> battleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            if (battleList[i].CurHPPercent > 0)
            {
                aliveXiaKeSaveInfoList.Add(battleList[i]);
            }
        }
        return aliveXiaKeSaveInfoList;
    }
    /// <summary>
    /// 检测出战的侠客中是否有阵亡的
    /// </summary>
    public static bool CheckAnyCurrentXiaKeDead()
    {
        // An empty or missing dispatched lineup also returns true, so callers handle it the same
        // as a fallen hero.
        List<CaveRushXiaKeSaveInfo> curList = GetCurOnBattleFightXiaKeSaveInfoList(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
        if(curList == null || curList.Count == 0)
        {
            return true;
        }

        for(int i = 0, max = curList.Count; i < max; ++i)
        {
            // float.Epsilon is the smallest positive float, so this test is in effect CurHPPercent
            // <= 0.
            if (IsFloatValueLessEqual(curList[i].CurHPPercent, 0f))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the first dispatched ID is looked up. The hero is rebuilt from its save record, and
    /// null is returned when nothing is dispatched or the ID is not in the lineup.
    /// </summary>
    public static CaveRushXiaKeData GetCurOnBattleFightXiaKe()
    {
        List<int> curIDList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList;
        if(curIDList == null || curIDList.Count == 0){
            return null;
        }
        List<CaveRushXiaKeSaveInfo> battleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        for (int i = 0, max = battleList.Count; i < max; ++i)
        {
            if (battleList[i].ID == curIDList[0])
            {
                return ConvertSaveInfoToXiaKeData(battleList[i]);
            }
        }

        return null;
    }

    /// <summary>
    /// Same type set as m_EnemyFilter.
    /// </summary>
    public static bool CheckHasThief(ExploreItemType exploreItemType)
    {
        if (exploreItemType == ExploreItemType.Thief ||
            exploreItemType == ExploreItemType.ThiefWithDoor)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same type set as m_DoorFilter.
    /// </summary>
    public static bool CheckHasDoor(ExploreItemType exploreItemType)
    {
        if (exploreItemType == ExploreItemType.Door ||
            exploreItemType == ExploreItemType.ThiefWithDoor)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Preloads the models for every thief wave configured on the layer, plus the boss wave.
    /// SplitToIntArr2 is read as a flat list of type and value pairs, hence the step of 2. A
    /// thief's value is the 1-based index into ThiefWaveIDInfo.
    /// </summary>
    public static void CaveRushPreLoad(int layer)
    {
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, layer);

        List<int> waveIDList = new List<int>();

        //添加盗墓贼
        int[] exploreData = Singleton<SplitUtils>.Instance.SplitToIntArr2(caveRushData.DoorItemInfo, '|', ';');
        for (int i = 0, max = exploreData.Length; i < max; i += 2)
        {
            int exploreType = exploreData[i];
            if (exploreType != (int)ExploreItemType.Thief && exploreType != (int)ExploreItemType.ThiefWithDoor)
            {
                continue;
            }
            int configIndex = exploreData[i + 1];
            int[] thiefWaveIDInfoArr = Singleton<SplitUtils>.Instance.SplitToIntArr(caveRushData.ThiefWaveIDInfo, '|');
            int thiefWaveID = thiefWaveIDInfoArr[configIndex - 1];
            waveIDList.Add(thiefWaveID);
        }

        //添加boss的
        waveIDList.Add(caveRushData.BossWaveID);

        for (int i = 0, max = waveIDList.Count; i < max; ++i)
        {
            PreLoadByWaveID(waveIDList[i]);
        }
    }

    /// <summary>
    /// Finds the model name through the chain spawner, scene character, skin. It borrows the
    /// ModelEasy variant first and falls back to the Model path, then caches whatever was borrowed.
    /// If the path was already cached, obj stays null and the broadcast carries null. A failed
    /// Model borrow is still cached, with a null value.
    /// </summary>
    private static void PreLoadByWaveID(int waveID)
    {
        if (waveID == 0)
        {
            return;
        }
        CharacterSpawnerData characterSpawnerData = Ex.GetObject(DataManager.CharacterSpawnerData, waveID);
        SceneCharacterData sceneData = Ex.GetObject(DataManager.SceneCharacterData, characterSpawnerData.SceneCharacterId);
        int skinID = sceneData.SkinID;
        SkinData skinData = DataManager.SkinData.GetObject(skinID);
        string prefabName = skinData.ModelName;

        string path = string.Format("{0}/{1}", ResourceType.ModelEasy, prefabName);

        GameObject obj = null;

        if (m_ResCacheDic.ContainsKey(path) == false)
        {
            obj = Singleton<PoolManager>.Instance.BorrowResource(path);
            if (obj == null)
            {
                path = string.Format("{0}/{1}", ResourceType.Model, prefabName);

                if (m_ResCacheDic.ContainsKey(path) == false)
                {
                    obj = Singleton<PoolManager>.Instance.BorrowResource(path);
                    m_ResCacheDic.Add(path, obj);
                }
            }
            else
            {
                m_ResCacheDic.Add(path, obj);
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_CACHE_RES.ToString(), obj);
    }

    /// <summary>
    /// Gives every borrowed object back to the pool under its path and empties the cache, so a
    /// later preload borrows again.
    /// </summary>
    public static void CaveRushPreLoadRelease()
    {
        foreach(KeyValuePair<string,GameObject> kvp in m_ResCacheDic)
        {
            Singleton<PoolManager>.Instance.ReturnResource(kvp.Key, kvp.Value);
        }

        m_ResCacheDic.Clear();
    }

    #region 其他获取数据方法
    /// <summary>
    /// Same search as UpdateCurLevelMaxLayer, but it returns the level ID. If the layer is past
    /// every level, it returns 1.
    /// </summary>
    public static int GetCurrentCaveLevelID()
    {
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        for (int i = 0, max = DataManager.CaveRushLevelData.Count; i < max; ++i)
        {
            CaveRushLevelData caveRushLevelData = DataManager.CaveRushLevelData[i];
            if (curLayer <= caveRushLevelData.EndLayerID)
            {
                return caveRushLevelData.Id;
            }
        }
        return 1;
    }

    /// <summary>
    /// Keeps the floor reward rows for one level, in table order, for GetNextFloorData.
    /// </summary>
    public static void UpdateFloorRewardDataByLevelID(int levelID)
    {
        m_CaveFloorDataList.Clear();
        for (int i = 0, max = DataManager.CaveFloorData.Count; i < max; ++i)
        {
            CaveFloorRewardsData caveFloorData = DataManager.CaveFloorData[i];
            if (caveFloorData.CaveRushLevel == levelID)
            {
                m_CaveFloorDataList.Add(caveFloorData);
            }
        }
    }

    /// <summary>
    /// Returns the first cached row whose MinFloor is above the last claimed floor, so the rows
    /// must be in ascending MinFloor order. With HasGotRewardFloor 10 and rows at 5, 10 and 20, it
    /// returns the row at 20.
    /// </summary>
    public static CaveFloorRewardsData GetNextFloorData()
    {
        int minFloor = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.HasGotRewardFloor;
        for (int i = 0, max = m_CaveFloorDataList.Count; i < max; ++i)
        {
            if (minFloor < m_CaveFloorDataList[i].MinFloor)
            {
                return m_CaveFloorDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A reward is claimable once the current layer reaches the next row's MinFloor. Continuing the
    /// example, layer 22 against MinFloor 20 gives true.
    /// </summary>
    public static bool CheckHasFloorRewardToGet()
    {
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        CaveFloorRewardsData floorData = GetNextFloorData();
        if (floorData == null)
        {
            return false;
        }
        return curLayer >= floorData.MinFloor;
    }

    public static void UpdatekHasGuideToNextLayerFlag()
    {
        // A stored 0 means not yet guided; any other value means guided.
        m_HasGuideToNextLayer = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString()) == 0 ? false : true;
    }

    public static void SetHasGuideToNextLayer()
    {
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString(), 1);
        m_HasGuideToNextLayer = true;
    }

    /// <summary>
    /// Guidance applies only if it has not been shown before and no thief on the layer still has
    /// HP. It returns true when a door-carrying result exists and outputs the path of the last such
    /// result. A beaten ThiefWithDoor counts as a door.
    /// </summary>
    public static bool CheckNeedToGuide(out int pathIndex)
    {
        pathIndex = 0;
        if (m_HasGuideToNextLayer)
        {
            return false;
        }
        bool canGuide = false;
        for (int i = 0,max = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList.Count; i < max; ++i)
        {
            CaveRushExploreSaveInfo saveInfo = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ExploreDataList[i];
            if (saveInfo.ExploreItemType == (int)ExploreItemType.Thief || saveInfo.ExploreItemType == (int)ExploreItemType.ThiefWithDoor)
            {
                if (saveInfo.CurHP > 0)
                {
                    return false;
                }
            }
            if(saveInfo.ExploreItemType == (int)ExploreItemType.Door || saveInfo.ExploreItemType == (int)ExploreItemType.ThiefWithDoor)
            {
                pathIndex = saveInfo.PathIndex;
                canGuide = true;
            }
        }

        return canGuide;
    }
    #endregion

    /// <summary>
    /// The request is sent only while HasConvertToHPPercent is false.
    /// </summary>
    public static void ConvertToHPPercent()
    {
        //防止发多余的请求
        if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.HasConvertToHPPercent)
        {
            return;
        }
        CaveRushReqUtils.Instance.ReqCaveRushConvertToHPPercent();
    }

    #region 比较函数
    public static bool IsFloatValueEqual(float lhs,float rhs)
    {
        // With float.Epsilon as the tolerance, only a difference of about 1.4e-45 or less counts
        // as equal, so this is close to an exact compare.
        return Mathf.Abs(lhs - rhs) <= float.Epsilon;
    }

    public static bool IsFloatValueLessEqual(float lhs,float rhs)
    {
        return lhs < rhs || IsFloatValueEqual(lhs,rhs);
    }
    #endregion

    #region 处理假玩家
    /// <summary>
    /// True only when the config switch is on and ranking list data has been received.
    /// </summary>
    public static bool HasFakePlayer
    {
        get
        {
            if (ConfigManager.Instance.CaveRushFakePlayer == false)
            {
                return false;
            }
            return ProxyUser.Instance.RecGetIntegralData != null;
        }
    }

    /// <summary>
    /// Number of ranks on each side of the player's rank that can supply an opponent.
    /// </summary>
    private static int fakePlayerRange = 20;
    /// <summary>
    /// Percent chance (out of 100) that a plain thief is replaced by a ranked-list opponent.
    /// </summary>
    private static int randomRate = 30;
    /// <summary>
    /// Rank used when the player's rank is 0. It pushes the window to the bottom of the list.
    /// </summary>
    private static int m_DefaultRank = 100000;
    /// <summary>
    /// Range of the random multiplier applied to the thief level's recommended power.
    /// </summary>
    public static Vector2 m_ZDLFactor = new Vector2(0.9f,1.2f);
    /// <summary>
    /// After a 30% roll, picks a random unshown player, other than the user, from the rank window
    /// around the user. The chosen uid is recorded in HasShownFakePlayerIDList so the same player
    /// is not offered twice in a run, and null is returned whenever any step finds nothing.
    /// </summary>
    public static CaveRushFakePlayer GetRandomFakePlayer(CaveRushInfo caveRushInfo, int configValue)
    {
        int random = UnityEngine.Random.Range(0, 100);
        if (random >= randomRate)
        {
            return null;
        }

        RecGetUserIntegralData recIntegralData = ProxyUser.Instance.RecGetUserIntegralData;
        UserIntegralData userRankData = null;
        if (recIntegralData == null || recIntegralData.info == null)
        {
            return null;
        }
        userRankData = recIntegralData.info;

        if(ProxyUser.Instance.RecGetIntegralData == null)
        {
            return null;
        }
        List<IntegralRankData> rankList = ProxyUser.Instance.RecGetIntegralData.ranklist;
        List<IntegralRankData> tempList = new List<IntegralRankData>();
        List<int> tempHasShownList = caveRushInfo.HasShownFakePlayerIDList;
        if (tempHasShownList == null)
        {
            tempHasShownList = caveRushInfo.HasShownFakePlayerIDList = new List<int>();
        }

        int curRank = userRankData.rank;
        if (curRank == 0)
        {
            curRank = m_DefaultRank;
        }
        int eachSideCount = fakePlayerRange;
        // With rank 50 and 200 entries, the window is ranks 30 to 70, which is indices 29 to 69.
        // An unranked user (100000) gets start min(99980, 180) = 180 and end 200, which is the
        // last 21 entries. A list shorter than 20 starts at rank 1.
        int startRank = Mathf.Max(Mathf.Min(curRank - eachSideCount, rankList.Count - eachSideCount), 1);
        int endRank = Mathf.Min(curRank + eachSideCount, rankList.Count);

        if (startRank > rankList.Count || endRank <= 0)
        {
            return null;
        }

        // Ranks are 1-based, so the loop starts at startRank - 1 to turn the rank into a
        // zero-based index.
        for (int i = startRank - 1; i < endRank; ++i)//转成零起点的index
        {
            if (tempHasShownList.Contains(rankList[i].uid))
            {
                continue;
            }
            else
            {
                if (rankList[i].uid == ProxyUser.Instance.UserId)
                {
                    continue;
                }
                else
                {
                    tempList.Add(rankList[i]);
                }
            }
        }

        if (tempList.Count == 0)
        {
            return null;
        }
      
        IntegralRankData randomData = tempList[UnityEngine.Random.Range(0, tempList.Count)];
        tempHasShownList.Add(randomData.uid);
        return ConvertIntegralDataToFakePlayer(randomData, configValue);
    }

    /// <summary>
    /// The opponent's ZDL is the thief level's recommended power times a random factor in [0.9,
    /// 1.2]. Defence, attack and health follow from ZDL by fixed ratios. For example, 32525 × 1.0
    /// gives Defence 1000, Attack 3340 and Health 11700. Returns null when the thief level has no
    /// row.
    /// </summary>
    private static CaveRushFakePlayer ConvertIntegralDataToFakePlayer(IntegralRankData integralData, int configValue)
    {
        CaveRushFakePlayer fakePlayer = new CaveRushFakePlayer();
        fakePlayer.Uid = integralData.uid;
        fakePlayer.Name = integralData.name;

        //根据当前层，矫正zdl
        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, curLayer);

        string thiefLevelIDInfo = caveRushData.ThiefLevelIDInfo;

        string[] thiefLevelIDInfoArr = thiefLevelIDInfo.Split('|');

        int thiefIndex = configValue - 1;
        int thiefLevelID = 0;
        
        int.TryParse(thiefLevelIDInfoArr[thiefIndex], out thiefLevelID);

        NewLevelData newLevelData = Ex.GetObject(DataManager.NewLevelData, thiefLevelID);
        if(newLevelData == null)
        {
            PGDebug.LogError(string.Format("没有配置该关卡，关卡ID是:{0}", thiefLevelID));
            return null;
        }
        
        int recZDL = newLevelData.RecommendedFighting;
        recZDL = (int)(UnityEngine.Random.Range(m_ZDLFactor.x,m_ZDLFactor.y) * recZDL);
        fakePlayer.ZDL = recZDL;
        fakePlayer.Defence = (int)(fakePlayer.ZDL / 32.525f);
        fakePlayer.Attack = (int)(fakePlayer.Defence * 3.34f);
        fakePlayer.Health = (int)(fakePlayer.Defence * 11.7f);

        // The integer Random.Range gives 0, 1 or 2, so the chars string needs at least three ';'
        // entries of the form id:star.
        int random = UnityEngine.Random.Range(0, 3);//0 1 2
        string[] chars = integralData.chars.Split(';');
        string[] detail = chars[random].Split(':');
        int carID = int.Parse(detail[0]);
        int star = int.Parse(detail[1]);

        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = carID;
        cardInfo.CardStar = star;
        fakePlayer.CardInfo = cardInfo;

        return fakePlayer;
    }

    /// <summary>
    /// Builds battle data from an opponent's stored stats instead of wave factors. The card ID
    /// serves as the character, LevelID comes from the thief level list at configValue - 1, and the
    /// recommended power equals the opponent's ZDL.
    /// </summary>
    public static CaveRushEnemyData ConvertFakePlayerToEnemyData(CaveRushFakePlayer fakePlayer,int configValue)
    {
        CaveRushEnemyData enemyData = new CaveRushEnemyData();
        enemyData.m_FakePlayer = fakePlayer;
        #region 参考GetEnemyConfigBattleInfo
        enemyData.m_CharacterID = fakePlayer.CardInfo.CardId;

        int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
        //configValue代表盗墓贼的索引ID
        CaveRushData caveRushData = Ex.GetObject(DataManager.CaveRushData, curLayer);
        string thiefLevelIDInfo = caveRushData.ThiefLevelIDInfo;
        string[] thiefLevelIDInfoArr = thiefLevelIDInfo.Split('|');

        int configIndex = configValue - 1;
        enemyData.LevelID = int.Parse(thiefLevelIDInfoArr[configIndex]);

        enemyData.m_Measurements = new Vector3(fakePlayer.Attack, fakePlayer.Defence, fakePlayer.Health);
        enemyData.m_RecZDL = fakePlayer.ZDL;
        enemyData.CurHP = enemyData.MaxHP;
        #endregion

        return enemyData;
    }

    /// <summary>
    /// Rebuilds the enemy for a saved thief result. A stored opponent is restored from its saved
    /// stats, and any other thief is taken from config.
    /// </summary>
    public static CaveRushEnemyData ConvertExploreSaveInfoToEnemyData(CaveRushExploreSaveInfo saveInfo)
    {
        int configValue = GetItemConfigValue(saveInfo);
        if (saveInfo.IsFakePlayer)//涵盖是否有fakeplayer的开关
        {
            return ConvertFakePlayerToEnemyData(saveInfo.FakePlayer, configValue);
        }
        else
        {
            return GetThiefConfigBattleInfo(configValue);
        }
    }
    #endregion

    #region 倍数的处理
    /// <summary>
    /// Scales the counts in place and drops the fraction. The 0.0001 stops a product such as
    /// 0.99999 from truncating to 0. Items that end at 0 are removed, so 3 × 0.4 = 1.2 keeps 1
    /// while 2 × 0.4 = 0.8 removes the item. The loop runs backwards so RemoveAt does not skip
    /// entries. A multiple of 0 or less only logs an error.
    /// </summary>
    public static void MultipleItemList(float multiple,List<NewItemStruct> itemList)
    {
        //这里不处理默认为1哦~
        if(multiple <= 0)
        {
            PGDebug.LogError("倍数不能小于等于0,否则该函数无效");
            return;
        }
        for (int i = itemList.Count - 1; i >= 0; --i)
        {
            //抛弃小数部分
            int num = (int)(itemList[i].num * multiple + 0.0001f);//小于1的情况
            if (num <= 0)
            {
                itemList.RemoveAt(i);
            }
            else
            {
                itemList[i].num = num;
            }
        }
    }

    /// <summary>
    /// Same scaling and removal rules as MultipleItemList, applied to ItemNum.
    /// </summary>
    public static void MulipleLevelRewardItem(float multiple, List<LevelRewardItemData> itemList)
    {
        if (multiple <= 0)
        {
            PGDebug.LogError("倍数不能小于等于0,否则该函数无效");
            return;
        }
        for (int i = itemList.Count - 1; i >= 0; --i)
        {
            //抛弃小数部分
            int num = (int)(itemList[i].ItemNum * multiple + 0.0001f);//小于1的情况
            if (num <= 0)
            {
                itemList.RemoveAt(i);
            }
            else
            {
                itemList[i].ItemNum = num;
            }
        }
    }

    /// <summary>
    /// Builds a new dictionary rather than changing the input. Keys whose count truncates to 0 are
    /// kept with a value of 0, unlike the list versions. A multiple of 0 or less returns the input
    /// dictionary itself.
    /// </summary>
    public static Dictionary<int, int> MultipleItemDic(float multiple, Dictionary<int, int> itemsDic)
    {
        if (multiple <= 0)
        {
            PGDebug.LogError("倍数不能小于等于0,否则该函数无效");
            return itemsDic;
        }

        Dictionary<int, int> newItemDic = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> kvp in itemsDic)
        {
            int newNum = (int)(kvp.Value * multiple + 0.0001f);
            newItemDic.Add(kvp.Key, newNum);
        }
        return newItemDic;
    }

    public static int GetMultipleByTimes(int costTimes)
    {
        return costTimes;
    }
    #endregion

    #region VIP重置次数
    /// <summary>
    /// If resets remain, opens the fast-buy panel for one purchase. Otherwise it looks for the next
    /// VIP level that raises the count. If none exists, it shows a "maximum reached" tip. If one
    /// exists, it opens the gold dialog with that VIP's Exp minus the current VIP exp, and the
    /// extra count: a current add of 1 and a next add of 3 shows 2.
    /// </summary>
    public static void AddCaveResetTimes()
    {
        int resetCount = 0;
        if (ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey((int)FuncOpenType.CaveRush))
        {
            resetCount = (int)ProxyUser.Instance.RecLogin.UserInfo.ResetCount[(int)FuncOpenType.CaveRush];
        }

        if (resetCount <= 0)
        {
            int vipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
            Dictionary<int, VipRefreshData> vipRefreshDic = DataManager.GetVipRefreshData(VipRefreshType.ResetCaveRush);
            VipRefreshData vipRefreshData = ProxyVip.Instance.GetNextCanAddCountVipRefreshData(VipRefreshType.ResetCaveRush);

            if (vipRefreshData == null)
            {
                // Both branches index vipRefreshDic by the current VIP level, so that level must
                // have a ResetCaveRush row.
                HudTips.Instance.PlayTip(string.Format("已达最大{0}次数", vipRefreshDic[vipLv].OperateText));
                return;
            }

            VipData nextVipData = DataManager.VipData[vipRefreshData.VipLv];
            int count = vipRefreshData.AddCount - vipRefreshDic[vipLv].AddCount;
            HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, false) as HudBuyGoldOrSilver;
            hudBuyGoldOrSilver.SetData((int)ItemType.Gold, nextVipData.Exp - ProxyUser.Instance.RecLogin.UserInfo.VipExp, SystemType.VipShop,
                null, string.Format("[634037]{0}次数不足，是否提升至[A12828]VIP{1}[-]，增加[A12828]{2}[-]次{3}次数。[-]",
                                    vipRefreshData.OperateText, vipRefreshData.VipLv, count, vipRefreshData.OperateText));
            return;
        }

        HudFastBuyPanel hudFastBuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel, false) as HudFastBuyPanel;
        if (hudFastBuyPanel == null)
        {
            return;
        }
        hudFastBuyPanel.SetData2(VipRefreshType.ResetCaveRush, "购买次数", SourceGetChineseType.剑冢, SourceUseChineseType.剑冢次数购买, 1);
    }
    #endregion
}

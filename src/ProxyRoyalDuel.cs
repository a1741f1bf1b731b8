/*
 * Runs a daily challenge that is climbed one layer at a time. It keeps two copies of the save data
 * in step: one in the ProxyUser login record (Local) and one in the WebServerMonitor login data
 * (Web). Mutating helpers usually write both copies and then set SaveLoginMsgPerFrame. Layer,
 * enemy, buff and event data are rolled from DataManager tables with UnityEngine.Random. Each Req*
 * method stores its arguments in private fields before calling HttpRequest, and the matching On*
 * listener registered in Init reads those fields once the server reports success. Sweeping,
 * simulated mop battles, reward exchanges, rank lists padded with robots and a small chat queue
 * are built on the same save data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PG;
using Broadcast;
using UnityEngine;

public class ProxyRoyalDuel : Singleton<ProxyRoyalDuel> {
    // 跳到回合的BUFF是多少层后开始加一层
    public const int PER_ADD_BUFF_LAYER = 3;
    // 额外奖励跳的层数
    public const int PER_EXTRA_REWARD_LAYER = 5;

    // 通关多少层后再刷新一次三人小队
    public const int DEFAULT_BATTLE_NUM = 3;

    // 标记是否该轮询到最大值了
    private bool ReadyTriggerAwards = false;

    // 扫荡用的当前关和下一关的数据
    private RoyalDuelLayerInfo _SaoDangCurLayerInfo = null;
    /// <summary>
    /// Both sweep fields are filled by RoyalDuelSaoDang just before its two sync calls, and each
    /// sync takes its own JSON copy of them. The next-layer field is null once the sweep reaches
    /// the second-to-last layer or beyond.
    /// </summary>
    private RoyalDuelLayerInfo _SaoDangNextLayerInfo = null;

    // ###############请求通关一层###############
    // 中途请求所保存的变量
    private int _reqLayer = 0;                                      // 通过的层数
    /// <summary>
    /// The _req* fields below are written by ReqPassOneLayer and read by OnReqPassOneLayer and
    /// ChangeRoyalDuelSaveInfo. The stars gained are _reqConditions.Count multiplied by
    /// _reqMultiple, so both must be set before a reply arrives.
    /// </summary>
    private List<LevelStarConditionType> _reqConditions = null;     // 达到的星星列表
    private int _reqMultiple = 0;                                   // 星星倍数
    private int _reqBloodPct = 0;                                   // 通关时的血量百分比
    private List<int> _reqDeadXiakes = null;                        // 战斗中死掉的侠客
    /// <summary>
    /// Holds the layer two above the current layer at request time, or null near the top. After a
    /// pass it becomes the save's NextLayerInfo, because the old NextLayerInfo has moved into
    /// CurLayerInfo.
    /// </summary>
    private RoyalDuelLayerInfo _layerInfo = null;                   // 通关后的下一层信息(level=出关后的level+1)

    // ############请求选择布阵侠客列表#############
    private List<int> _reqRoyalDuelCards = null;

    // ###########请求保存怪物挑战信息###########
    private int _diff;
    /// <summary>
    /// These three fields are written by ReqSaveRoyalDuelEnemyInfo and applied by
    /// OnReqSaveRoyalDuelEnemyInfo. The handler uses whatever the latest call stored.
    /// </summary>
    private int _characterSpawnerID;
    private int _enemybloodPct;

    // #######请求使用的gold##########
    private int _reqUseStarNum;

    // ######请求buffid或比例#########
    private int _reqAddBuffId;
    /// <summary>
    /// These fields are written by ReqRoyalDuelAddBuff and replayed into the local save by
    /// OnReqRoyalDuelAddBuff through AddBuffInfo. Each new call replaces the values the previous
    /// call stored.
    /// </summary>
    private float _reqPercentage;
    private bool _isSaoDang;      // 是否扫荡
    private int _costStar;

    // #######通关数据###########
    public RecRoyalDuelRank RoyalDuelRank = null;
    /// <summary>
    /// A reference to the rank list in ProxyUser.Instance.RecRank, taken in RequestSuccessCallback.
    /// GetRankInfo searches it so that each robot copies the team of the entry with the same rank.
    /// </summary>
    private RecRank RecRankList = null;

    // ####请求战斗死亡的侠客ID列表#####
    private List<int> _loseDeadXiakes;
    /// <summary>
    /// Used by GetBeatHP: the estimated damage is 0.05 of the target's max HP plus 0.3 times a
    /// factor between 0 and 2. The result therefore ranges from 5% to 65% of max HP.
    /// </summary>
    private float baseFactor1 = 0.05f;
    private float baseFactor2 = 0.3f;

    // 玩家数据Key
    public const string RoyalDuelRankKey = "RoyalDuelRankKey";

    /// <summary>
    /// GoBattle loads the battle scene only while this is false and then sets it to true. Nothing
    /// in this class sets it back to false.
    /// </summary>
    public bool IsOpenning = false;

    // 即将进入战斗的Group信息
    public RoyalDuelGroupInfo CurFightGroupInfo;

    /// <summary>
    /// The number of slots per enemy team. GetTargetChar multiplies it by the team index to find
    /// where that team starts in the flat enemy list.
    /// </summary>
    public int oneTeamNum = 3;

    /// <summary>
    /// Set to true by OnReqPassOneLayer after a layer pass succeeds.
    /// </summary>
    public bool JustPassLevel;

    /// <summary>
    /// A queue of chat lines. GetChat pops from the front, InsertChatAtLast appends, and
    /// InsertChatAtFirst jumps ahead of the queue. A line that is already queued is not added
    /// again.
    /// </summary>
    public List<string> ChatContentList = new List<string>();
    /// <summary>
    /// ResetRoyalDuelSaveInfo queues one of these at random when a new day starts.
    /// </summary>
    public string[] ChatJoinStr = new string[2] { "欢迎来到皇宫！\n同我一起守卫遗书吧！", "每日只能进宫一次，\n请保证最佳状态！" };//join        
    /// <summary>
    /// _OnReqRoyalDuelMopbattle queues one of these when a lost mop battle leaves no usable xiake.
    /// Otherwise it queues one of ChatFailStr.
    /// </summary>
    public string[] ChatEndStr = new string[2] { "大侠你怎么还在啊？\n天色已晚请休息吧！", "大侠今日已经疲惫。\n还请明日尝试再战！" };//end
    public string[] ChatFailStr = new string[2] { "胜败乃兵家常事，\n大侠请切勿气馁！", "阵容思考缜密，\n方能轻松御敌！" };//fail
    public string ChatZbStr = "因为大侠战功赫赫,\n更多装备为您开放！";//zbshow
    /// <summary>
    /// ChangeRoyalDuelSaveInfo puts this at the front of the queue when a new all-time best layer
    /// equals an achievement's UnlockLayer.
    /// </summary>
    public string ChatAcheieStr = "您有新的成就开启，\n希望大侠继续努力";//acheieshow
    public string ChatWuXueTip = "绝学入阵，伴君前行";
    /// <summary>
    /// Filled by OnRandomNameSuccess. CreateJiQIRen takes the first name and removes it, so there
    /// must be at least as many names as robots created.
    /// </summary>
    public List<string> RandomNames = new List<string>();
    /// <summary>
    /// The HP fraction behind the SixtyPctBloodRemain star: the team's remaining HP must be at
    /// least 60 percent of its total max HP.
    /// </summary>
    private float m_StarConditionHP = 0.6f;

    /// <summary>
    /// Indexed by difficulty in FakeNewLevelData: Easy uses [0], Normal [1] and Difficult [2].
    /// SCENE_IDS is indexed the other way round.
    /// </summary>
    public List<int> LEVEL_INSTANCE_ID = new List<int>() { 701, 702, 703 };
    /// <summary>
    /// GetSpawnerByEnemyInfo hands these out in order, one per enemy. A group therefore cannot hold
    /// more than six enemies, which matches the largest case in CalGoBattleCardNum.
    /// </summary>
    public List<int> SPAWNER_INSTANCE_IDS = new List<int>() { 70004, 70005, 70006, 70007, 70008, 70009 };

    /// <summary>
    /// FakeNewLevelData maps Easy to [2], Normal to [1] and Difficult to [0]. The chosen id is
    /// repeated in the level's Maps string.
    /// </summary>
    public List<int> SCENE_IDS = new List<int>() { 3501, 3601, 3701 };

    #region 核心数据操作
    /// <summary>
    /// Returns whatever object the ProxyUser login record holds, which may be null until
    /// RefreshRoyalDuelSaveInfo(false) creates one. Callers that write this copy usually write
    /// WebRoyalDuelSaveInfo as well.
    /// </summary>
    public RoyalDuelSaveInfo LocalRoyalDuelSaveInfo
    {
        get
        {
            return ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo;
        }
    }

    /// <summary>
    /// This is the copy that WebServerMonitor saves. Setting SaveLoginMsgPerFrame after a change is
    /// what queues the save.
    /// </summary>
    public RoyalDuelSaveInfo WebRoyalDuelSaveInfo
    {
        get
        {
            return WebServerMonitor.Instance.LoginData.UserInfo.RoyalDuelSaveInfo;
        }
    }
    /// <summary>
    /// Listeners are registered here, after the base initialisation. ReleaseListener removes
    /// exactly the same set of handlers.
    /// </summary>
    public override void Init()
    {

        base.Init();
        AddListener();
    }

    public void Init1()
    {
    }

    private void Update()
    {
        if (!ReadyTriggerAwards)
        {
            return;
        }
    }
    #endregion

    #region 本地存储数据逻辑
    // 获取local以及web上的存储数据
    public RoyalDuelSaveInfo RefreshRoyalDuelSaveInfo(bool webserver)
    {
        // Creates an empty save on first use and then returns that same stored object on later
        // calls. Local and Web are separate objects, so changing one does not change the other.
        if (webserver)
        {
            if (WebServerMonitor.Instance.LoginData.UserInfo.RoyalDuelSaveInfo == null)
            {
                WebServerMonitor.Instance.LoginData.UserInfo.RoyalDuelSaveInfo = new RoyalDuelSaveInfo();
            }
            return WebServerMonitor.Instance.LoginData.UserInfo.RoyalDuelSaveInfo;
        }
        else
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo == null)
            {
                ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo = new RoyalDuelSaveInfo();
            }
            return ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo;
        }
    }

    // 第一次进入决战皇宫或者每天刷新后需要重置数据
    public RoyalDuelSaveInfo ResetRoyalDuelSaveInfo(RoyalDuelSaveInfo saveInfo, int deltaDay = 1)
    {
        // Starts the day again at layer 1 with nothing passed. Layers 1 and 2 are rolled fresh, so
        // the enemy groups and buffs differ from the day before.
        saveInfo.CurrentLayer = 1;
        saveInfo.PassedLayer = 0;
        saveInfo.CurLayerInfo = GenerateLayerInfo(saveInfo.CurrentLayer);
        saveInfo.NextLayerInfo = GenerateLayerInfo(saveInfo.CurrentLayer + 1);

        // deltaDay is 1 only when the player returns on the next day. Yesterday's total then
        // becomes LastDayStarsNum and the rank reward can still be claimed. Any other gap, for
        // example 3, sets LastDayStarsNum to 0 and marks the reward as already taken.
        if (deltaDay == 1)
        {
            saveInfo.LastDayStarsNum = saveInfo.TotalStarNums;
            saveInfo.HasGetYesterDayReward = false;
        }
        else
        {
            saveInfo.LastDayStarsNum = 0;
            saveInfo.HasGetYesterDayReward = true;
        }


        // Must run after LastDayStarsNum has copied TotalStarNums; otherwise yesterday's total
        // would be lost.
        saveInfo.TotalStarNums = 0;
        saveInfo.CanUseStarNums = 0;

        // 增益状态
        if (saveInfo.CurBuffDatas == null)
        {
            saveInfo.CurBuffDatas = new Dictionary<int, float>();
        }
        else
        {
            saveInfo.CurBuffDatas.Clear();
        }

        saveInfo.MaxLayerToday = 0;

        // The buff popup on entry appears only when yesterday's stars carried over, so after a gap
        // of several days it stays hidden.
        if (saveInfo.LastDayStarsNum > 0)
        {
            saveInfo.NeedPopBuffUI = true;
        }
        else
        {
            saveInfo.NeedPopBuffUI = false;
        }

        // 初次进入决战皇宫
        if (string.IsNullOrEmpty(saveInfo.LastJoinTime))
        {
            // Falls back to a date far in the past, so TSpan.Days below is large and the one-day
            // checks fail for a player who has never played.
            saveInfo.LastJoinTime = "1991-11-26 05:00:00";
        }

        // TSpan.Days counts whole days, so 1 day and 20 hours counts as 1. The extra-reward popup
        // needs the Default achievement to be unlocked on the Web copy, whichever saveInfo was
        // passed in, and a gap of at most one day.
        TimeSpan TSpan = ServerTime.Instance.GetTime(true) - DateTime.Parse(saveInfo.LastJoinTime);
        int YesterDayExtraReward = TSpan.Days;
        if (CheckAchieveLock(WebRoyalDuelSaveInfo, RoyalAchieveType.Default) && YesterDayExtraReward <= 1)
        {
            saveInfo.NeedPopExtraReawrdUI = true;
        }
        else
        {
            saveInfo.NeedPopExtraReawrdUI = false;
        }

        saveInfo.IsFirstBattle = true;
        saveInfo.IsSaoDangFlag = false;
        saveInfo.NeedPopRewardUI = false;
        // One daily run. It is decremented when the top layer is passed in
        // ChangeRoyalDuelSaveInfo, and in RemoveXiaKe once no usable xiake remain.
        saveInfo.LeftBattleCount = 1;
        saveInfo.HasJoinBattleHud = false;
        saveInfo.IsFirstOpenHud = true;
        saveInfo.NeedPopSaoDangBuffUI = false;
        saveInfo.NeedPopSaoDangRewardUI = false;
        saveInfo.NeedPopRankUI = false;
        saveInfo.NeedPopFirstPassUI = false;
        saveInfo.NeedPopEventUI = false;
        saveInfo.WuXueCanUseCount = 1;
        // Clears the cached rank on the save and in PlayerPrefs under RoyalDuelRankKey.
        // RequestSuccessCallback fills both again later.
        saveInfo.RoyalDuelRank = new RecRoyalDuelRank();
        PlayerPrefs.SetString(RoyalDuelRankKey, string.Empty);
        // Queues a random greeting and then the martial-arts tip, in that order, at the back of
        // the chat queue.
        InsertChatAtLast(ChatJoinStr[UnityEngine.Random.Range(0, ChatJoinStr.Length)]);
        InsertChatAtLast(ChatWuXueTip);

        saveInfo.RoyalDuelEventPreDic.Clear();
        saveInfo.RoyalDuelEventSaveDic.Clear();
        // Int Range excludes its upper bound, so the seed is between 0 and 254. CreateEventSaveDic
        // seeds Random with it, so the same day always yields the same event schedule.
        saveInfo.EventSeed = UnityEngine.Random.Range(0, 255);
        return saveInfo;
    }


    /// <summary>
    /// Rebuilds the event schedule from EventSeed. It picks event layers from configured ranges,
    /// sorts them, then rolls an event, two choices and a discount for each layer. It then rewrites
    /// already saved events so they match the schedule. RoyalDuelEventPreDic must be empty
    /// beforehand, because Dictionary.Add throws on a key that is already present.
    /// </summary>
    public void CreateEventSaveDic(RoyalDuelSaveInfo saveInfo)
    {
        // 以当前种子为准 这样扫荡得时候不会记录多余得事件
        UnityEngine.Random.seed = saveInfo.EventSeed;

        Dictionary<int, int> limits = new Dictionary<int, int>();
        // Each '|' segment has the form "min;max;count" and yields count distinct layers between
        // min and max, both included. For example, "3;8;2|10;15;1" gives two layers from 3 to 8
        // and one from 10 to 15. Ranges must not overlap, because a repeated layer would make the
        // Add below throw.
        string camps = DataManager.GetStatic2DataByType(StaticDataEnum.ROYAL_DUEL_EVENTSFACTOR).Value;//字符串配置 天数1;天数2;权重|天数1;天数2;权重 2天数1;天数2;权重
        string[] infos = camps.Split('|');
        List<int> keys = new List<int>();
        for (int i = 0, len = infos.Length; i < len; i++)
        {
            keys.AddRange(RandomRange(int.Parse(infos[i].Split(';')[0]), int.Parse(infos[i].Split(';')[1]), int.Parse(infos[i].Split(';')[2])));
        }
        // Ascending order makes the k-th key the k-th event layer a player meets. The
        // save-dictionary sync below relies on that.
        SortList(keys);

        for (int i = 0, len = keys.Count; i < len; i++)
        {
            int chooseId1;
            int chooseId2;
            // The same limits dictionary is passed on every pass through the loop. An event's
            // AppearLimit therefore caps how often it appears across the whole schedule, not per
            // layer.
            int rnd = RandomByWight(limits, DataManager.RoyalDuelEventsChoose, out chooseId1, out chooseId2);
            string countData = Ex.GetObject<RoyalDuelEventsChoose>(DataManager.RoyalDuelEventsChoose, rnd).Count;
            float countArr;
            if (!string.IsNullOrEmpty(countData))
            {
                // Count is "low;high". The float draw is truncated to one decimal; for example,
                // 0.73 becomes (int)7.3 = 7, which gives 0.7. An empty Count gives a discount of
                // 1.
                countArr = UnityEngine.Random.Range(float.Parse(countData.Split(';')[0]), float.Parse(countData.Split(';')[1]));
                countArr = (int)(countArr * 10) * 1.0f / 10;
            }
            else
            {
                countArr = 1;
            }
            saveInfo.RoyalDuelEventPreDic.Add(keys[i], new RoyalDuelEventInfo(DateTime.Now, rnd, chooseId1, chooseId2, countArr));
        }

        foreach (var item in saveInfo.RoyalDuelEventSaveDic)
        {
            // Saved events are keyed 1, 2, 3 and so on in the order they were added, so saved key
            // k maps to the k-th sorted schedule layer. There must be no more saved events than
            // scheduled keys.
            var temp = saveInfo.RoyalDuelEventPreDic[keys[item.Key - 1]];
            item.Value.EventId = temp.EventId;
            item.Value.ChooseID1 = temp.ChooseID1;
            item.Value.ChooseID2 = temp.ChooseID2;
            item.Value.DisCount = temp.DisCount;
        }
    }

    /// <summary>
    /// Sorts the list in place, ascending. Position i is compared with every later j, and the
    /// values are swapped whenever a smaller one appears. For example, [5,2,3] becomes [2,5,3] and
    /// then [2,3,5].
    /// </summary>
    private void SortList(List<int> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i; j < list.Count; j++)
            {
                if (list[i] > list[j])
                {
                    int temp = list[i];
                    list[i] = list[j];
                    list[j] = temp;
                }
            }
        }
    }
    /// <summary>
    /// 获取权重选择
    /// </summary>
    public int GetChooeId(string str)
    {
        // The input has the form "id;weight|id;weight". An empty string gives 0. A single entry
        // returns its id without reading the weight. Otherwise the first entry whose running
        // weight reaches the draw wins.
        int chooseId = 0;
        if (string.IsNullOrEmpty(str))
        {
            return chooseId;
        }
        string[] choose = str.Split('|');
        if (choose.Length <= 1)
        {
            return int.Parse(choose[0].Split(';')[0]);
        }
        else
        {
            int allWight = 0;
            for (int i = 0, len = choose.Length; i < len; i++)
            {
                allWight += int.Parse(choose[i].Split(';')[1]);
            }
            // Adding 1 makes the draw run from 0 to the total, both included, because int Range
            // excludes its maximum. With "7;1|8;3", draws 0 and 1 give 7 and draws 2, 3 and 4 give
            // 8.
            int rnd = UnityEngine.Random.Range(0, allWight + 1);
            int curnum = 0;
            for (int i = 0, len = choose.Length; i < len; i++)
            {
                curnum += int.Parse(choose[i].Split(';')[1]);
                if (curnum >= rnd)
                {
                    chooseId = int.Parse(choose[i].Split(';')[0]);
                    break;
                }
            }
            return chooseId;
        }
    }
    /// <summary>
    /// 随机
    /// </summary>
    public int RandomByWight(Dictionary<int, int> limits, IList<RoyalDuelEventsChoose> list, out int chooseId1, out int chooseId2)
    {
        // An empty list returns 0 and sets both choices to 0. Otherwise the method returns the id
        // of an event picked by AppearWeight and records the pick in limits.
        if (list.Count == 0)
        {
            chooseId1 = 0;
            chooseId2 = 0;
            return 0;
        }
        // The first row's id is the fallback: if every row has reached its limit, nothing is
        // picked in the loop and this id is kept.
        int id = list[0].Id;
        List<RoyalDuelEventsChoose> tempLst = new List<RoyalDuelEventsChoose>();
        for (int i = 0, len = list.Count; i < len; i++)
        {
            // A row stays a candidate while it has never been picked or has been picked fewer
            // times than its AppearLimit.
            if (!limits.ContainsKey(list[i].Id) || list[i].AppearLimit > limits[list[i].Id])
            {
                tempLst.Add(list[i]);
            }
        }
        //allwight
        int allwight = 0;
        for (int i = 0, len = tempLst.Count; i < len; i++)
        {
            allwight += tempLst[i].AppearWeight;
        }
        int rnd = UnityEngine.Random.Range(0, allwight + 1);
        int curnum = 0;
        for (int i = 0, len = tempLst.Count; i < len; i++)
        {
            curnum += tempLst[i].AppearWeight;
            if (curnum >= rnd)
            {
                id = tempLst[i].Id;
                if (limits.ContainsKey(tempLst[i].Id))
                {
                    limits[tempLst[i].Id] = limits[tempLst[i].Id] + 1;
                }
                else
                {
                    limits.Add(tempLst[i].Id, 1);
                }
                break;
            }
        }
        // The chosen row is looked up again by id so its two option strings can be resolved into
        // single ids by GetChooeId.
        RoyalDuelEventsChoose eve = Ex.GetObject<RoyalDuelEventsChoose>(DataManager.RoyalDuelEventsChoose, id);
        chooseId1 = GetChooeId(eve.ChooseID1);
        chooseId2 = GetChooeId(eve.ChooseID2);
        return id;
    }

    //产生一定范围内不重复的number个随机数
    public List<int> RandomRange(int minNum, int maxNum, int Number)
    {
        // Fills the list with Number placeholders first, so the loop below can write by index.
        List<int> numList = new List<int>();
        for (int q = 0; q < Number; q++)
        {
            numList.Add(0);
        }

        for (int i = 0; i < Number; i++)
        {
            // maxNum + 1 makes the upper bound inclusive. A value already drawn is rejected and
            // the same slot is drawn again, so Number must not exceed maxNum − minNum + 1.
            int rnd = UnityEngine.Random.Range(minNum, maxNum + 1);
            int count = 0;
            for (int j = 0; j < i; j++)
            {
                if (numList[j] == rnd)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                numList[i] = rnd;
            }
            else
            {
                i--;
            }
        }
        return numList;
    }

    // 扫荡逻辑
    public void RoyalDuelSaoDang(int _layer)
    {
        // _layer is the number of layers cleared by sweeping. With 30 layers, _layer 20 gives
        // current 21 and next 22, _layer 29 gives current 30 with no next, and _layer 30 keeps 30
        // as current.
        if (_layer < GetMaxLayerLevel()-1)
        {
            this._SaoDangCurLayerInfo = GenerateLayerInfo(_layer + 1);
            this._SaoDangNextLayerInfo = GenerateLayerInfo(_layer + 1 + 1);
        }
        else if (_layer < GetMaxLayerLevel())
        {
            this._SaoDangCurLayerInfo = GenerateLayerInfo(_layer + 1);
            this._SaoDangNextLayerInfo = null;
        }
        else
        {
            this._SaoDangCurLayerInfo = GenerateLayerInfo(_layer);
            this._SaoDangNextLayerInfo = null;
        }

        // Both sync calls read the _SaoDang fields set above, so they must follow them. Each save
        // gets its own deserialised copy.
        RoyalDuelSaoDangSync(LocalRoyalDuelSaveInfo, _layer);
        RoyalDuelSaoDangSync(WebRoyalDuelSaveInfo, _layer);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_SAODANG_SUCCESS.ToString());
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.RoyalDuelFightCount, _layer);
        Singleton<ProxyNewYear>.instance.AddStaticLeiJi(NewYearCeleType.RoyalDuelPassCount, _layer);
        // 添加5日统计（皇宫扫荡）
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.RoyalDuelPassCount, _layer, 0);
        // Every swept layer counts as 9 stars, the same figure RoyalDuelSaoDangSync uses for the
        // star totals.
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.RoyalDuelStar, _layer*9);

        // 上传到排行榜服务器
        ReqSubmitRoyalDuelUserInfo req = new ReqSubmitRoyalDuelUserInfo();
        // Up to three owned xiake with the highest ZDL are chosen. Each slot sends the current
        // skin and the star level stored in Cards.
        List<int> tmpList = GetMaxZDLXiaKes();
        if (tmpList != null)
        {
            // 第一名侠客
            if (tmpList.Count > 0)
            {
                req.SkinId1 = ProxyUser.Instance.GetCurrectFashionId(tmpList[0], ItemType.Skin);
                req.StarLevel1 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[0]];
            }
            // 第二名侠客
            if (tmpList.Count > 1)
            {
                req.SkinId2 = ProxyUser.Instance.GetCurrectFashionId(tmpList[1], ItemType.Skin);
                req.StarLevel2 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[1]];
            }
            // 第三名侠客
            if (tmpList.Count > 2)
            {
                req.SkinId3 = ProxyUser.Instance.GetCurrectFashionId(tmpList[2], ItemType.Skin);
                req.StarLevel3 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[2]];
            }
        }

        // Reads the Local copy, which the sync above has just set, so this upload must stay after
        // the sync.
        req.LevelCount = (int)LocalRoyalDuelSaveInfo.PassedLayer;
        req.StarNum = LocalRoyalDuelSaveInfo.TotalStarNums;
        req.ReqFailedCallback = OnUserSummitFailed;
        req.ForceReq = true;
        req.HttpRequest();
    }

    /// <summary>
    /// Pays out the five-layer rewards for every multiple of 5 up to _layer; for example, 17 covers
    /// layers 5 and 10 and 15. Each count is multiplied by timers and truncated. When
    /// _isNeedDecuGold is true, the summed gold cost is charged, and the method returns with a tip
    /// if the player's Gold is too low.
    /// </summary>
    public void RoyalDuelSaoDangAward(int _layer, float timers = 1,bool _isNeedDecuGold = false)
    {
        Dictionary<int, int> itemCost = new Dictionary<int, int>();
        Dictionary<int, int> map = new Dictionary<int, int>();
        if (_isNeedDecuGold)
        {
            itemCost.Add(1, Singleton<ProxyRoyalDuel>.Instance.GetGoldNumSdFiveRewards(_layer));
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < Singleton<ProxyRoyalDuel>.Instance.GetGoldNumSdFiveRewards(_layer))
            {
                HudTips.Instance.PlayTip("当前金砖数量不足！");
                return;
            }
        }
        for (int i = 1; i <= _layer/5; i++)
        {
            RoyalDuelLayerData data = Ex.GetObject<RoyalDuelLayerData>(DataManager.RoyalDuelLayerData, i*5);
            string[] awardItems = data.TriggerRewards.Split('|');
            for (int j = 0; j < awardItems.Length; j++)
            {
                if (map.ContainsKey(int.Parse(awardItems[j].Split(';')[0])))
                {
                    // Only the id and count of each "id;count;…" entry are used here. Every entry
                    // is paid, whatever condition type it carries.
                    map[int.Parse(awardItems[j].Split(';')[0])] = map[int.Parse(awardItems[j].Split(';')[0])] + (int)(int.Parse(awardItems[j].Split(';')[1]) * timers);
                }
                else
                {
                    map.Add(int.Parse(awardItems[j].Split(';')[0]), (int)((int.Parse(awardItems[j].Split(';')[1])) * timers));
                }
            }
        }
        // Sends the cost map, empty unless gold was required, together with the reward map in one
        // exchange request.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.皇宫五关奖励双倍购买, SourceUseChineseType.皇宫五关奖励双倍购买, itemCost, map, 1, false);
    }

    /// <summary>
    /// Writes one save copy for a sweep of _layer layers. It sets the layer position, the layer
    /// data, the event log, the popup flags and star totals that assume every layer gave the full 9
    /// stars.
    /// </summary>
    private void RoyalDuelSaoDangSync(RoyalDuelSaveInfo saveInfo, int _layer)
    {
        // 同步最后登录时间
        saveInfo.LastJoinTime = Common.GetStandardCurDateTimeStr(true);

        // 同步关卡层数
        saveInfo.CurrentLayer = _layer + 1;
        // CurrentLayer is set to _layer + 1 here and then corrected below when the sweep reaches
        // the top layer.
        saveInfo.PassedLayer = _layer;

        // 通关层数
        if (saveInfo.MaxLayerAllTime < _layer)
        {
            saveInfo.MaxLayerAllTime = _layer;
        }

        int MaxLayer = GetMaxLayerLevel();

        // 同步关卡数据
        if (saveInfo.CurrentLayer < MaxLayer)
        {
            saveInfo.CurrentLayer = _layer + 1;
            // The JSON round trip gives this save a new object, so changes to its layer info do
            // not reach the other copy or the shared sweep field.
            string curLayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(this._SaoDangCurLayerInfo);
            saveInfo.CurLayerInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RoyalDuelLayerInfo>(curLayerInfoStr);

            // 同步下一关卡数据
            string NextLayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(this._SaoDangNextLayerInfo);
            saveInfo.NextLayerInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RoyalDuelLayerInfo>(NextLayerInfoStr);
        }
        else if (saveInfo.CurrentLayer == MaxLayer)
        {
            string curLayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(this._SaoDangCurLayerInfo);
            RoyalDuelLayerInfo curInfoLayer = Newtonsoft.Json.JsonConvert.DeserializeObject<RoyalDuelLayerInfo>(curLayerInfoStr);
            saveInfo.CurrentLayer = _layer +1;
            saveInfo.CurLayerInfo = curInfoLayer;
            saveInfo.NextLayerInfo = null;
        }
        else
        {
            string curLayerInfoStr = Newtonsoft.Json.JsonConvert.SerializeObject(this._SaoDangCurLayerInfo);
            RoyalDuelLayerInfo curInfoLayer = Newtonsoft.Json.JsonConvert.DeserializeObject<RoyalDuelLayerInfo>(curLayerInfoStr);
            // Reached when _layer is at least the top layer. With 30 layers and _layer 30,
            // CurrentLayer would be 31, so it is pulled back to 30.
            saveInfo.CurrentLayer = _layer;
            saveInfo.CurLayerInfo = curInfoLayer;
            saveInfo.NextLayerInfo = null;
        }

        //保存扫荡期间的事件
        foreach (var item in saveInfo.RoyalDuelEventPreDic)
        {
            // Every scheduled event at a layer up to PassedLayer is appended with key Count + 1
            // and the server time, which keeps the 1-based order CreateEventSaveDic expects.
            if (item.Key <= saveInfo.PassedLayer)
            {
                saveInfo.RoyalDuelEventSaveDic.Add(saveInfo.RoyalDuelEventSaveDic.Count+1, new RoyalDuelEventInfo(ServerTime.Instance.GetTime(true), item.Value.EventId, item.Value.ChooseID1, item.Value.ChooseID2, item.Value.DisCount));
                saveInfo.NeedPopEventUI = true;
            }
        }

        // 扫荡只弹扫荡弹框
        saveInfo.NeedPopSaoDangBuffUI = true;
        saveInfo.NeedPopSaoDangRewardUI = true;
        saveInfo.SaoDangBuffDatas.Clear();
        // Clears auto-select on both copies, not only on the saveInfo passed in, so each sweep
        // clears it twice.
        LocalRoyalDuelSaveInfo.IsAutoSelect = false;
        WebRoyalDuelSaveInfo.IsAutoSelect = false;

        // 剩余弹出buff次数
        saveInfo.SaoDangRemainPopCount = _layer / 3;
        // 未使用星星数
        saveInfo.SaoDangRemainStarCount = _layer * 3 * 3;

        // 获取的总星星数
        saveInfo.CanUseStarNums = _layer * 3* 3;
        saveInfo.TotalStarNums = _layer * 3 * 3;

        // 扫荡下一次可以获得的可加权值的个数
        saveInfo.SaoDangIndex = 3;
        saveInfo.MaxLayerToday = _layer;
        // 45 is 5 layers at 9 stars each, which satisfies even the Diffcult condition in
        // CheckFiveRewardCondition.
        saveInfo.FiveStartNums = 45;
    }

    //排行榜的昨日奖励点击后存储昨日数据
    public void SetYestodayReward(bool _Active)
    {
        LocalRoyalDuelSaveInfo.NeedPopRankUI = _Active;
        WebRoyalDuelSaveInfo.NeedPopRankUI = _Active;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    // 昨日是最后登录时间
    private bool CheckYestodayIsPlay(RoyalDuelSaveInfo _saveInfo)
    {
        // Returns true only when exactly one whole day has passed since LastJoinTime; 1 day and 20
        // hours counts, 2 days does not. An empty LastJoinTime is written into the save as a
        // fallback date.
        if (string.IsNullOrEmpty(_saveInfo.LastJoinTime))
        {
            _saveInfo.LastJoinTime = "1991-11-26 05:00:00";
        }

        TimeSpan TSpan = ServerTime.Instance.GetTime(true) - DateTime.Parse(_saveInfo.LastJoinTime);
        int YesterDay = TSpan.Days;
        if (YesterDay == 1)
        {
            return true;
        }

        return false;
    }

#endregion

    #region 监听ProxyRoyalDuel的消息
    // 添加服务器返回数据后本地信息刷新
    public void AddListener()
    {
        // Each web message type is routed to one handler. Every handler except the mop-battle one
        // returns early only when a non-null message reports a non-success result.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_ROYAL_DUEL_ONE_LAYER.ToString(), OnReqPassOneLayer);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_ROYAL_DUEL_ENEMY_INFO.ToString(), OnReqSaveRoyalDuelEnemyInfo);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_USE_STAR.ToString(), OnReqRoyalDuelUseStar);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_ADD_BUFF.ToString(), OnReqRoyalDuelAddBuff);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_CHANGE_MEMBER.ToString(), OnReqRoyalDuelChangeMember);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_RANK.ToString(), OnReqRoyalDuelRank);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_USER_INFO.ToString(), OnSubmitRoyalDuelUserInfo);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_LOSE_LEVEL.ToString(), OnReqRoyalDuelBattleLose);

        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_MOP_BATTLE.ToString(), _OnReqRoyalDuelMopbattle);

        BroadcastMsg.Instance.AddListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_PASS_ROYAL_DUEL_ONE_LAYER.ToString(), OnReqPassOneLayer);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_SAVE_ROYAL_DUEL_ENEMY_INFO.ToString(), OnReqSaveRoyalDuelEnemyInfo);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_USE_STAR.ToString(), OnReqRoyalDuelUseStar);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_ADD_BUFF.ToString(), OnReqRoyalDuelAddBuff);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_CHANGE_MEMBER.ToString(), OnReqRoyalDuelChangeMember);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_RANK.ToString(), OnReqRoyalDuelRank);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_USER_INFO.ToString(), OnSubmitRoyalDuelUserInfo);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_LOSE_LEVEL.ToString(), OnReqRoyalDuelBattleLose);

        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_ROYAL_DUEL_MOP_BATTLE.ToString(), _OnReqRoyalDuelMopbattle);

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
    }
    #endregion

    #region 服务器数据生成相应的服务器反馈数据
    public RoyalDuelLayerInfo GenerateLayerInfo(int layer)
    {
        RoyalDuelLayerInfo curTmpInfo = new RoyalDuelLayerInfo();

        // Rolls one layer from the layer row: three difficulty groups, each built from its own
        // group row, plus a random buff triple.
        RoyalDuelLayerData curLayerInfo = Ex.GetObject<RoyalDuelLayerData>(DataManager.RoyalDuelLayerData, layer);
        curTmpInfo.Layer = layer;

        // 简易组
        RoyalDuelGroupData curTmpGroupData = Ex.GetObject<RoyalDuelGroupData>(DataManager.RoyalDuelGroupData, curLayerInfo.EasyGroupId);
        curTmpInfo.EasyGroupInfo = new RoyalDuelGroupInfo();
        curTmpInfo.EasyGroupInfo.EnemysInfo = GenerateRoyalDuelGroupEnemysInfo(curTmpGroupData);
        // The number of xiake allowed into battle depends on how many enemies were rolled, so it
        // must be computed after EnemysInfo.
        curTmpInfo.EasyGroupInfo.GoBattleCardNum = CalGoBattleCardNum(curTmpInfo.EasyGroupInfo.EnemysInfo.Count);
        curTmpInfo.EasyGroupInfo.Diffcilty = RoyalDuelStageDiffculty.Easy;
        curTmpInfo.EasyGroupInfo.RecommendZDL = curTmpGroupData.EasyRecZDL;
        curTmpInfo.EasyGroupInfo.BattlePalaceLevel = curTmpGroupData.BattlePalaceLevel;

        // 常规组
        curTmpGroupData = Ex.GetObject<RoyalDuelGroupData>(DataManager.RoyalDuelGroupData, curLayerInfo.NormalGroupId);
        curTmpInfo.NormalGroupInfo = new RoyalDuelGroupInfo();
        curTmpInfo.NormalGroupInfo.EnemysInfo = GenerateRoyalDuelGroupEnemysInfo(curTmpGroupData);
        curTmpInfo.NormalGroupInfo.GoBattleCardNum = CalGoBattleCardNum(curTmpInfo.NormalGroupInfo.EnemysInfo.Count);
        curTmpInfo.NormalGroupInfo.Diffcilty = RoyalDuelStageDiffculty.Normal;
        curTmpInfo.NormalGroupInfo.RecommendZDL = curTmpGroupData.NormalRecZDL;
        curTmpInfo.NormalGroupInfo.BattlePalaceLevel = curTmpGroupData.BattlePalaceLevel;

        // 困难组
        curTmpGroupData = Ex.GetObject<RoyalDuelGroupData>(DataManager.RoyalDuelGroupData, curLayerInfo.DifficultGroupId);
        curTmpInfo.DifficultGroupInfo = new RoyalDuelGroupInfo();
        curTmpInfo.DifficultGroupInfo.EnemysInfo = GenerateRoyalDuelGroupEnemysInfo(curTmpGroupData);
        curTmpInfo.DifficultGroupInfo.GoBattleCardNum = CalGoBattleCardNum(curTmpInfo.DifficultGroupInfo.EnemysInfo.Count);
        curTmpInfo.DifficultGroupInfo.Diffcilty = RoyalDuelStageDiffculty.Difficult;
        curTmpInfo.DifficultGroupInfo.RecommendZDL = curTmpGroupData.HardRecZDL;
        curTmpInfo.DifficultGroupInfo.BattlePalaceLevel = curTmpGroupData.BattlePalaceLevel;

        // 随机生成三个增益类型
        curTmpInfo.BuffData = GenerateLayerBuffs(curLayerInfo);

        return curTmpInfo;
    }

    // 根据组ID 随机出所需数据
    public List<RoyalDuelEnemyInfo> GenerateRoyalDuelGroupEnemysInfo(RoyalDuelGroupData groupData)
    {
        int groupIndex = -1;
        List<Vector2> weightLst = new List<Vector2>();
        // Weight has the form "easy|normal|hard". Any other count of entries logs an error and
        // returns null. These weights pick which of the group's three enemy configs to use,
        // whatever difficulty the group has.
        int[] weights = Util.GetIntArrayFromString(groupData.Weight, '|');
        if (weights != null && weights.Length > 0)
        {
            if (weights.Length != 3)
            {
                PGDebug.LogError("关卡数据和权重数据不对应");
                return null;
            }

            for (int i = 0; i < weights.Length; i++)
            {
                weightLst.Add(new Vector2(i, weights[i]));
            }
        }

        int total = 0;
        int rate = 0;
        // The weights are turned into running totals. For example, weights 2|3|5 give [2,5,10]
        // with rate drawn from 0 to 9: rate 0–1 picks config 0, 2–4 picks config 1, and 5–9 picks
        // config 2.
        int[] a_probability = new int[weightLst.Count];
        for (int i = 0; i < weightLst.Count; i++)
        {
            if (i == 0)
            {
                a_probability[i] = (int)weightLst[i].y;
            }
            else
            {
                a_probability[i] = (int)(a_probability[i - 1] + weightLst[i].y);
            }
            total += (int)weightLst[i].y;
        }
        rate = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < a_probability.Length; i++) //遍历所有英雄的概率波动
        {
            if (rate < a_probability[i]) //如果召唤概率小于当前的概率限制
            {
                groupIndex = (int)weightLst[i].x;
                break;
            }
        }

        List<RoyalDuelEnemyInfo> Lst = new List<RoyalDuelEnemyInfo>();
        // If no index was picked, for example because Weight was empty, groupIndex stays −1 and an
        // empty list is returned.
        switch (groupIndex)
        {
            case 0:
                PGDebug.LogError("简单波次怪物信息：");
                Lst = GetGroupEnemyConfig(groupData.EasyCharConfig);
                break;
            case 1:
                PGDebug.LogError("一般波次怪物信息：");
                Lst = GetGroupEnemyConfig(groupData.NormalCharConfig);
                break;
            case 2:
                PGDebug.LogError("困难波次怪物信息：");
                Lst = GetGroupEnemyConfig(groupData.HardCharConfig);
                break;
            default:
                PGDebug.LogError("获取组失败!!");
                break;
        }

        return Lst;
    }

    public List<RoyalDuelEnemyInfo> GetGroupEnemyConfig(string str)
    {
        List<RoyalDuelEnemyInfo> Lst = new List<RoyalDuelEnemyInfo>();
        PGDebug.LogError("GroupData的怪物数据：" + str);
        // Waves are separated by '|' and enemies within a wave by '-'. Each enemy is a ';' list
        // whose first number is a SceneCharacterData id. For example, "11-12|13" gives 11 and 12
        // in wave 1 and 13 in wave 2.
        string[] waveArray = Util.GetStringArrayFromString(str, '|');
        for (int i = 0; i < waveArray.Length; i++)
        {
            string[] common = Util.GetStringArrayFromString(waveArray[i], '-');
            for (int j = 0; j < common.Length; j++)
            {
                RoyalDuelEnemyInfo tmpInfo = new RoyalDuelEnemyInfo();
                int[] quarity = Util.GetIntArrayFromString(common[j], ';');
                for (int k = 0; k < quarity.Length; k++)
                {
                    if (quarity.Length == 0)
                    {
                        PGDebug.LogError("策划配置Group错误！！！！");
                        return null;
                    }

                    // Only the first number of each enemy entry is used. An id that is not in the
                    // table is logged, and the entry is still added with default fields.
                    SceneCharacterData sc = Ex.GetObject<SceneCharacterData>(DataManager.SceneCharacterData, quarity[0]);
                    if (sc != null)
                    {
                        tmpInfo.SceneCharacterDataID = sc.Id;
                        tmpInfo.CurHPPct = 100;
                        tmpInfo.Wave = i + 1;
                        // Only the last enemy of the last wave is marked as the boss; in
                        // "11-12|13" that is 13.
                        if (i == waveArray.Length - 1 && j == common.Length - 1)
                        {
                            tmpInfo.IsBoss = true;
                        }
                        else
                        {
                            tmpInfo.IsBoss = false;
                        }
                    }
                    else
                    {
                        PGDebug.LogError("策划配置SceneCharacterData的Id有问题：" + str);
                    }
                }
                Lst.Add(tmpInfo);
            }
        }
        return Lst;
    }

    // 根据敌人数计算自己可派遣的人数
    public int CalGoBattleCardNum(int enemyNum)
    {
        int num = -1;
        // Int Range excludes its maximum: 1 enemy allows 1 or 2 xiake, 2 to 4 enemies allow 1 to
        // 3, 5 enemies allow 2 or 3, and 6 enemies allow exactly 3. Any other count is logged and
        // returns −1.
        switch (enemyNum)
        {
            case 1:
                num = UnityEngine.Random.Range(1, 3);
                break;
            case 2:
                num = UnityEngine.Random.Range(1, 4);
                break;
            case 3:
                num = UnityEngine.Random.Range(1, 4);
                break;
            case 4:
                num = UnityEngine.Random.Range(1, 4);
                break;
            case 5:
                num = UnityEngine.Random.Range(2, 4);
                break;
            case 6:
                num = 3;
                break;
            default:
                PGDebug.LogError("敌人数量配置有问题！！");
                break;
        }
        return num;
    }

    // 生成随机buff项数值
    public Vector3 GenerateLayerBuffs(RoyalDuelLayerData layerData)
    {
        Vector3 tmpVec;
        tmpVec = new Vector3();

        // Each BuffGroup string has the form "id;…|id;…". One id is drawn uniformly from each of
        // the three groups.
        int[] enum1 = System.Array.ConvertAll(layerData.BuffGroup1.Split('|'), s => int.Parse(s.Split(';')[0]));
        int rand1 = enum1[UnityEngine.Random.Range(0, enum1.Length)];

        int[] enum2 = System.Array.ConvertAll(layerData.BuffGroup2.Split('|'), s => int.Parse(s.Split(';')[0]));
        int rand2 = enum2[UnityEngine.Random.Range(0, enum2.Length)];

        int[] enum3 = System.Array.ConvertAll(layerData.BuffGroup3.Split('|'), s => int.Parse(s.Split(';')[0]));
        int rand3 = enum3[UnityEngine.Random.Range(0, enum3.Length)];

        // The three buff ids are packed into x, y and z as floats.
        tmpVec = new Vector3(rand1, rand2, rand3);
        return tmpVec;
    }

    // 请求buff
    public void GetBuff(int costStarNum, Dictionary<int, float> _buff, Callback callback = null, bool isSaoDang = false, RoyalDuelBuffGroupType _buffType = RoyalDuelBuffGroupType.Attribute)
    {
        // Spends the stars first. Only inside that request's success callback are the buffs
        // applied, the sweep counters advanced on both copies, the save queued, the caller's
        // callback run, and the gold/gem refresh broadcast.
        ReqRoyalDuelUseStar(costStarNum, () =>
        {
            switch (_buffType)
            {
                case RoyalDuelBuffGroupType.Attribute:
                    foreach (KeyValuePair<int, float> item in _buff)
                    {
                        // Sends one add-buff request per dictionary entry, and each one is tagged
                        // with the full costStarNum.
                        ReqRoyalDuelAddBuff(item.Key, item.Value, costStarNum, null, isSaoDang);
                    }
                    break;
                case RoyalDuelBuffGroupType.WuXueReset:
                    // Gives one more martial-arts use and appends the equipped skills to both
                    // copies. Nothing is cleared first; ResetWuXue is the variant that clears the
                    // list.
                    WuXueReset(LocalRoyalDuelSaveInfo);
                    WuXueReset(WebRoyalDuelSaveInfo);
                    WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
                    break;
                default:
                    break;
            }
            
            GetBuffSync(LocalRoyalDuelSaveInfo,isSaoDang,costStarNum);
            GetBuffSync(WebRoyalDuelSaveInfo, isSaoDang, costStarNum);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            if (callback != null)
            {
                callback.Invoke();
            }
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        });
    }

    public void WuXueReset(RoyalDuelSaveInfo saveInfo)
    {
        saveInfo.WuXueCanUseCount = 1;
        // Appends the skills equipped in the ProxyUser login record to the existing WuXueList.
        for (int i = 0, len = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count; i < len; i++)
        {
            saveInfo.WuXueList.Add(ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong[i]);
        }
    }

    public void RemoveUsedWuXue()
    {
        // Both copies drop their first skill, but only the Local count is checked, so the two
        // lists must be the same length. Once the Local list is empty, both use counts drop to 0.
        if (LocalRoyalDuelSaveInfo.WuXueList.Count > 0)
        {
            LocalRoyalDuelSaveInfo.WuXueList.RemoveAt(0);
            WebRoyalDuelSaveInfo.WuXueList.RemoveAt(0);
        }
        if (LocalRoyalDuelSaveInfo.WuXueList.Count <= 0)
        {
            LocalRoyalDuelSaveInfo.WuXueCanUseCount = 0;
            WebRoyalDuelSaveInfo.WuXueCanUseCount = 0;
        }
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    // 请求buff前同步数据
    private void GetBuffSync(RoyalDuelSaveInfo saveInfo,bool isSaoDang,int costStarNum)
    {
        // Only sweep buffs change anything here. Each choice raises SaoDangIndex by 3, uses up one
        // popup, and subtracts the stars it cost from the sweep's unspent stars.
        if (isSaoDang)
        {
            saveInfo.SaoDangIndex += 3;
            saveInfo.SaoDangRemainPopCount -= 1;
            saveInfo.SaoDangRemainStarCount -= costStarNum;
            // With auto-select on, the buff popup stays hidden. Auto-select turns itself off once
            // no popups remain; for example, a count of 6 runs out after six choices.
            if (saveInfo.IsAutoSelect)
            {
                saveInfo.NeedPopSaoDangBuffUI = false;
                if (saveInfo.SaoDangRemainPopCount <= 0)
                {
                    saveInfo.IsAutoSelect = false;
                }
            }
            if (saveInfo.SaoDangRemainPopCount <= 0)
            {
                saveInfo.NeedPopSaoDangBuffUI = false;
            }
        }
    }
    #endregion

    #region 请求服务器数据存储
    // 请求和处理通关一层
    public void ReqPassOneLayer(List<LevelStarConditionType> conditions, int multipe, int BloodPct, List<int> deadXiaKes, Callback callback = null)
    {
        ReqPassRoyalDuelOneLayer req = new ReqPassRoyalDuelOneLayer();
        // The layer sent is the current layer of the Local copy; the Web copy is not read.
        req.Layer = LocalRoyalDuelSaveInfo.CurrentLayer;
        req.Multiple = multipe;
        req.StarConditionType = conditions;
        req.AllXiaKeBloodPct = BloodPct;
        req.DeadXiaKes = deadXiaKes;
        req.ReqSuccessCallback = callback;

        // NextLayerInfo already holds current + 1, so the new data is for current + 2. With 30
        // layers, current 10 rolls layer 12, while current 29 or 30 sends null.
        if (LocalRoyalDuelSaveInfo.CurrentLayer < GetMaxLayerLevel()-1)
        {
            req.LayerInfo = GenerateLayerInfo(LocalRoyalDuelSaveInfo.CurrentLayer + 1 + 1);
        }
        else
        {
            req.LayerInfo = null;
        }

        // 保存已下发请求列表
        this._reqLayer = req.Layer;
        this._reqConditions = conditions;
        this._reqMultiple = multipe;
        this._reqBloodPct = BloodPct;
        this._reqDeadXiakes = deadXiaKes;
        this._layerInfo = req.LayerInfo;
        req.HttpRequest();
    }

    public void OnReqPassOneLayer(RecWebBase msg)
    {

        // A null message is treated as success. Only a non-null message with a non-success result
        // stops the handler.
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }

        // 第一次通关获取数据 是登录时间
        if (LocalRoyalDuelSaveInfo.CurrentLayer == 1)
        {
            // The first pass of the day stamps LastJoinTime on both copies. ResetRoyalDuelSaveInfo
            // and CheckYestodayIsPlay measure the day gap from it.
            string curDateTimeStr = Common.GetStandardCurDateTimeStr(true);
            this.WebRoyalDuelSaveInfo.LastJoinTime = curDateTimeStr;
            this.LocalRoyalDuelSaveInfo.LastJoinTime = curDateTimeStr;
        }
        PGDebug.LogError("决战皇宫通关成功--- 获得 " + this._reqConditions.Count + "颗星！倍数：" + this._reqMultiple);
        // Only the Local copy is advanced from the stored request fields here; the Web copy is not
        // changed in this handler.
        this.ChangeRoyalDuelSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.PASS_ROYAL_DUEL_LAYER.ToString());
        Singleton<ProxyRoyalDuel>.Instance.JustPassLevel = true;
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.RoyalDuelFightCount, 1);
        Singleton<ProxyNewYear>.instance.AddStaticLeiJi(NewYearCeleType.RoyalDuelPassCount, 1);
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.RoyalDuelStar, this._reqConditions.Count * this._reqMultiple);

        // 添加5日统计（决战皇宫）
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.RoyalDuelPassCount, 1, 0);


        // 上传到排行榜服务器(ProxyWeb判断是不是成就之后给的请求)
        ReqSubmitRoyalDuelUserInfo req = new ReqSubmitRoyalDuelUserInfo();
        List<int> tmpList = GetMaxZDLXiaKes();
        if (tmpList != null)
        {
            // 第一名侠客
            if (tmpList.Count > 0)
            {
                req.SkinId1 = ProxyUser.Instance.GetCurrectFashionId(tmpList[0], ItemType.Skin);
                req.StarLevel1 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[0]];
            }
            // 第二名侠客
            if (tmpList.Count > 1)
            {
                req.SkinId2 = ProxyUser.Instance.GetCurrectFashionId(tmpList[1], ItemType.Skin);
                req.StarLevel2 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[1]];
            }
            // 第三名侠客
            if (tmpList.Count > 2)
            {
                req.SkinId3 = ProxyUser.Instance.GetCurrectFashionId(tmpList[2], ItemType.Skin);
                req.StarLevel3 = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[tmpList[2]];
            }
        }

        req.LevelCount = (int)LocalRoyalDuelSaveInfo.PassedLayer;
        req.StarNum = LocalRoyalDuelSaveInfo.TotalStarNums;
        req.ReqFailedCallback = OnUserSummitFailed;
        req.ForceReq = true;
        req.HttpRequest();
    }

    private void OnUserSummitFailed(int _result)
    {
        HudTips.Instance.PlayTip("网络断开链接，请联网后继续");
    }

    public List<int> GetMaxZDLXiaKes()
    {
        // Builds the list from every card in the ProxyUser login record. It never returns null;
        // with fewer than three cards it returns all of them.
        List<RoyalDuelXiaKeData> CanUseZDLData = new List<RoyalDuelXiaKeData>();
        List<int> sendData = new List<int>();

        foreach (KeyValuePair<int, EncryptInt> item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            CanUseZDLData.Add(new RoyalDuelXiaKeData(item.Key, CalCardZDL(item.Key)));
        }

        if (CanUseZDLData.Count > 0)
        {
            // 降序排序
            RoyalDuelXiaKeData temp = null;
            // An exchange sort into descending ZDL. For example, ZDLs 500, 900, 700 and 300 are
            // ordered 900, 700, 500, 300, and the first three ids are sent.
            for (int i = 0; i < CanUseZDLData.Count - 1; i++)
            {
                for (int j = i; j < CanUseZDLData.Count; j++)
                {
                    if (CanUseZDLData[i].ZDL < CanUseZDLData[j].ZDL)
                    {
                        temp = CanUseZDLData[i];
                        CanUseZDLData[i] = CanUseZDLData[j];
                        CanUseZDLData[j] = temp;
                    }
                }
            }
        }

        if (CanUseZDLData.Count >= 3)
        {
            sendData.Add(CanUseZDLData[0].Id);
            sendData.Add(CanUseZDLData[1].Id);
            sendData.Add(CanUseZDLData[2].Id);
        }
        else
        {
            for (int i = 0; i < CanUseZDLData.Count; i++)
            {
                sendData.Add(CanUseZDLData[i].Id);
            }
        }

        return sendData;
    }

    // 处理请求的后续逻辑
    public void ChangeRoyalDuelSaveInfo(RoyalDuelSaveInfo info)
    {
        // Applies a successful pass to one save. It drops dead xiake, updates the bests, adds
        // stars, sets popups, moves to the next layer, and logs the layer's scheduled event. It
        // reads only the _req* fields, so it must run after ReqPassOneLayer.
        if (info.CanUseXiake == null)
        {
            info.CanUseXiake = new List<int>();
        }
        if (info.BattleXiake == null)
        {
            info.BattleXiake = new List<int>();
        }

        // 移除战斗中死亡的侠客
        for (int i = 0; i < this._reqDeadXiakes.Count; i++)
        {
            // A dead xiake leaves both the usable pool and the battle team, so it cannot be picked
            // again that day.
            if (info.CanUseXiake.Contains(this._reqDeadXiakes[i]))
            {
                info.CanUseXiake.Remove(this._reqDeadXiakes[i]);
            }

            if (info.BattleXiake.Contains(this._reqDeadXiakes[i]))
            {
                info.BattleXiake.Remove(this._reqDeadXiakes[i]);
            }
        }

        // 通关层数
        if (info.MaxLayerToday < this._reqLayer)
        {
            // A higher layer raises today's best; a repeat of a lower layer leaves it unchanged.
            info.MaxLayerToday = this._reqLayer;
        }

        bool hasPreRecord = false;
        // Only a new all-time best sets the first-pass popup and triggers the achievement chat
        // check below.
        if (info.MaxLayerAllTime < this._reqLayer)
        {
            info.MaxLayerAllTime = this._reqLayer;
            info.NeedPopFirstPassUI = true;
            hasPreRecord = true;
        }
        else
        {
            info.NeedPopFirstPassUI = false;
            hasPreRecord = false;
        }

        // 获取的总星星数
        if (this._reqLayer % 5== 1)
        {
            // The five-layer star counter restarts at layers 1, 6, 11 and so on. It then gains
            // conditions × multiple per layer; for example, 2 conditions at multiple 3 add 6.
            info.FiveStartNums = 0;
        }
        info.FiveStartNums += (_reqConditions.Count * _reqMultiple);
        info.CanUseStarNums += (_reqConditions.Count * _reqMultiple);
        info.TotalStarNums += (_reqConditions.Count * _reqMultiple);

        info.IsFirstBattle = true;

        // The buff popup appears after layers 3, 6, 9 and so on. The reward popup below appears
        // after layers 5, 10, 15 and so on.
        if (this._reqLayer % 3 == 0)
        {
            info.NeedPopBuffUI = true;
        }
        else
        {
            info.NeedPopBuffUI = false;
        }

        if (this._reqLayer % 5 == 0)
        {
            info.NeedPopRewardUI = true;
        }
        else
        {
            info.NeedPopRewardUI = false;
        }

        // 改变关卡数据
        if (info.NextLayerInfo != null)
        {
            // The previously rolled next layer becomes current. At the top NextLayerInfo is null,
            // so the current layer info stays as it was.
            info.CurLayerInfo = info.NextLayerInfo;
        }

        // 通关的当前层数
        int MaxLayer = 0;
        // The same search GetMaxLayerLevel performs: the highest Layer in the table, or 0 when the
        // table is empty.
        foreach (var item in DataManager.RoyalDuelLayerData)
        {
            if (item.Layer > MaxLayer)
            {
                MaxLayer = item.Layer;
            }
        }

        // 不是当前最大层数
        info.CurrentLayer = this._reqLayer + 1;

        info.PassedLayer = this._reqLayer;

        // 结算时的层数
        string _layerInfo = Newtonsoft.Json.JsonConvert.SerializeObject(this._layerInfo);
        // Takes a JSON copy of the layer rolled at request time. A null _layerInfo serialises to
        // "null" and comes back as null, which leaves no next layer.
        info.NextLayerInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RoyalDuelLayerInfo>(_layerInfo);

        // Passing the top layer ends the run: LeftBattleCount drops, for example from 1 to 0, and
        // CurrentLayer stays at the top instead of going past it.
        if (this._reqLayer == MaxLayer)
        {
            info.LeftBattleCount -= 1;

            info.CurrentLayer = this._reqLayer;
        }

        if (hasPreRecord)
        {
            // The chat line is queued at most once, for the first achievement whose UnlockLayer
            // equals the new record.
            for (int i = 0, len = DataManager.RoyalDuelAchievementData.Count; i < len; i++)
            {
                if (info.MaxLayerAllTime == DataManager.RoyalDuelAchievementData[i].UnlockLayer)
                {
                    string str = ChatAcheieStr;
                    Singleton<ProxyRoyalDuel>.Instance.InsertChatAtFirst(str);
                    break;
                }
            }
        }

        // Only a layer that has a scheduled event adds a saved event. Its key is Count + 1, which
        // keeps the 1-based order used by CreateEventSaveDic.
        if (info.RoyalDuelEventPreDic.ContainsKey(info.PassedLayer))
        {
            info.RoyalDuelEventSaveDic.Add(info.RoyalDuelEventSaveDic.Count+1, new RoyalDuelEventInfo(ServerTime.Instance.GetTime(true), info.RoyalDuelEventPreDic[info.PassedLayer].EventId
                , info.RoyalDuelEventPreDic[info.PassedLayer].ChooseID1, info.RoyalDuelEventPreDic[info.PassedLayer].ChooseID2, info.RoyalDuelEventPreDic[info.PassedLayer].DisCount));
            info.NeedPopEventUI = true;
        }
    }

    // 请求挑战组怪物信息
    public void ReqSaveRoyalDuelEnemyInfo(int diff, int characterSpawnerID, int bloodPct)
    {
        ReqSaveRoyalDuelEnemyInfo req = new ReqSaveRoyalDuelEnemyInfo();
        req.Diff = diff;
        req.CharacterSpawnerID = characterSpawnerID;
        req.BloodPct = bloodPct;
        // These are kept for OnReqSaveRoyalDuelEnemyInfo. A later call replaces them before an
        // earlier reply is handled.
        this._diff = diff;
        this._characterSpawnerID = characterSpawnerID;
        this._enemybloodPct = bloodPct;
        req.HttpRequest();
    }

    public void ChangeEnemyInfos(RoyalDuelSaveInfo saveInfo, RoyalDuelStageDiffculty diff, int characterSpawnerID, int bloodPct)
    {
        RoyalDuelGroupInfo groupInfo = null;

        // Difficulty picks the group inside the save's current layer. An unknown value leaves
        // groupInfo null and nothing is changed.
        switch (diff)
        {
            case RoyalDuelStageDiffculty.Easy:
                groupInfo = saveInfo.CurLayerInfo.EasyGroupInfo;
                break;
            case RoyalDuelStageDiffculty.Normal:
                groupInfo = saveInfo.CurLayerInfo.NormalGroupInfo;
                break;
            case RoyalDuelStageDiffculty.Difficult:
                groupInfo = saveInfo.CurLayerInfo.DifficultGroupInfo;
                break;
            default:
                break;
        }

        if (groupInfo != null)
        {
            // The match is by CharacterSpawnerID, which GetSpawnerByEnemyInfo assigns when the
            // level is built. That must happen before any HP can be stored.
            for (int i = 0; i < groupInfo.EnemysInfo.Count; i++)
            {
                if (groupInfo.EnemysInfo[i].CharacterSpawnerID == characterSpawnerID)
                {
                    groupInfo.EnemysInfo[i].CurHPPct = bloodPct;
                }
            }
        }
    }
    public int GetMaxLayerLevel()
    {
        // 计算最高层数
        int MaxLayer = 0;
        // Scans the whole layer table on each call and returns 0 when the table is empty.
        foreach (var item in DataManager.RoyalDuelLayerData)
        {
            if (item.Layer > MaxLayer)
            {
                MaxLayer = item.Layer;
            }
        }

        return MaxLayer;
    }

    public void OnReqSaveRoyalDuelEnemyInfo(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }

        // The stored int is cast back to the difficulty enum, and only the Local copy is updated.
        ChangeEnemyInfos(LocalRoyalDuelSaveInfo, (RoyalDuelStageDiffculty)this._diff, this._characterSpawnerID, this._enemybloodPct);
        PGDebug.LogError("存储成功！！");
    }

    // 获取昨日奖励数据
    public void ReqGetYesterDayRewards(int rank, Callback callback = null)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();

        // Looks up the reward row for the given rank; a rank with no row is logged and nothing is
        // requested.
        RoyalDuelRankAwardData curTmpInfo = DataManager.GetRoyalDuelYesterDayRewards(rank);
        if (curTmpInfo == null)
        {
            PGDebug.LogError("获取不到对应排名的数据：" + rank);
            return;
        }
        string[] curStrings = Util.GetStringArrayFromString(curTmpInfo.AwardItem, '|');
        if (curStrings == null)
        {
            return;

        }
        for (int i = 0; i < curStrings.Length; i++)
        {
            // Only pairs of the form "id;count" are added. The same item id appearing twice would
            // make Add throw.
            int[] rewards = Util.GetIntArrayFromString(curStrings[i], ';');
            if (rewards != null && rewards.Length == 2)
            {
                map.Add(rewards[0], rewards[1]);
            }
        }
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.NONE, SourceUseChineseType.NONE, new Dictionary<int, int>(), map, 1, false, callback);
    }

    // 请求额外奖励(首占二人、占领本服)
    public void ReqGetExtraRewards(Callback callback = null)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();

        string GetString = string.Empty;
        // The highest unlocked tier wins: Default3 reads row 5, Default2 reads row 3, and Default
        // reads row 1. If none is unlocked, the reward string stays empty.
        if (CheckAchieveLock(LocalRoyalDuelSaveInfo, RoyalAchieveType.Default3))
        {
            GetString = Ex.GetObject<RoyalDuelAchievementData>(DataManager.RoyalDuelAchievementData, 5).UnlockRewardS;


        }
        else if (CheckAchieveLock(LocalRoyalDuelSaveInfo, RoyalAchieveType.Default2))
        {
            GetString = Ex.GetObject<RoyalDuelAchievementData>(DataManager.RoyalDuelAchievementData, 3).UnlockRewardS;
        }
        else if (CheckAchieveLock(LocalRoyalDuelSaveInfo, RoyalAchieveType.Default))
        {
            GetString = Ex.GetObject<RoyalDuelAchievementData>(DataManager.RoyalDuelAchievementData, 1).UnlockRewardS;
        }

        string[] curStrings = Util.GetStringArrayFromString(GetString, '|');
        if (curStrings == null)
        {
            return;

        }
        for (int i = 0; i < curStrings.Length; i++)
        {
            int[] rewards = Util.GetIntArrayFromString(curStrings[i], ';');
            if (rewards != null && rewards.Length == 2)
            {
                map.Add(rewards[0], rewards[1]);
            }
        }

        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.NONE, SourceUseChineseType.NONE, new Dictionary<int, int>(), map, 1, false, callback);
    }

    // 请求五关奖励
    public void ReqGetFiveRewards(Callback callback = null, float timers = 1,bool _isNeedDecuGold = false)
    {
        Dictionary<int, int> itemCost = new Dictionary<int, int>();
        Dictionary<int, int> map = new Dictionary<int, int>();
        if (_isNeedDecuGold)
        {
            // The gold price depends on the range that PassedLayer falls in. The player's Gold is
            // checked against it before any rewards are built.
            itemCost.Add(1, Singleton<ProxyRoyalDuel>.Instance.GetGoldNumFiveRewards((int)LocalRoyalDuelSaveInfo.PassedLayer));
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < Singleton<ProxyRoyalDuel>.Instance.GetGoldNumFiveRewards((int)LocalRoyalDuelSaveInfo.PassedLayer))
            {
                HudTips.Instance.PlayTip("当前金砖数量不足！");
                return;
            }
        }
        // The reward row is the layer just passed, so this assumes PassedLayer is a multiple of 5,
        // matching when NeedPopRewardUI is set.
        RoyalDuelLayerData curTmpInfo = Ex.GetObject<RoyalDuelLayerData>(DataManager.RoyalDuelLayerData, (int)LocalRoyalDuelSaveInfo.PassedLayer);
        if (curTmpInfo == null)
        {
            PGDebug.LogError("获取不到对应层的数据：" + LocalRoyalDuelSaveInfo.CurLayerInfo.Layer);
            return;
        }
        string[] curStrings = Util.GetStringArrayFromString(curTmpInfo.TriggerRewards, '|');
        if (curStrings == null)
        {
            return;

        }
        for (int i = 0; i < curStrings.Length; i++)
        {
            int[] rerwardtriggers = Util.GetIntArrayFromString(curStrings[i], ';');
            // Entries here need three numbers, "id;count;FiveRewardType". An item is paid, with
            // its count multiplied by timers and truncated, only when its condition holds.
            if (rerwardtriggers != null && rerwardtriggers.Length == 3)
            {
                string desc = string.Empty;
                string descNum = string.Empty;
                bool IsNeedStar = false;
                // 如果满足条件就变成id-数量的键值对
                if (CheckFiveRewardCondition((FiveRewardType)rerwardtriggers[2], ref desc, ref descNum, out IsNeedStar, (int)LocalRoyalDuelSaveInfo.PassedLayer))
                {
                    map.Add(rerwardtriggers[0], (int)(rerwardtriggers[1] * timers));
                }
                
            }
            
        }
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.皇宫五关奖励双倍购买, SourceUseChineseType.皇宫五关奖励双倍购买, itemCost, map, 1, false, callback);
    }

    /// <summary>
    /// Fills the UI text and returns whether the reward condition is met for _level.
    /// </summary>
    public bool CheckFiveRewardCondition(FiveRewardType _type, ref string _desc,ref string _descNum,out bool IsNeedStar, int _level,bool _isView = true)
    {
        int MaxLayer = 0;
        foreach (var item in DataManager.RoyalDuelLayerData)
        {
            if (item.Layer > MaxLayer)
            {
                MaxLayer = item.Layer;
            }
        }
        if (!_isView)
        {
            // When _isView is false, _level becomes the next multiple of 5 above PassedLayer, or
            // the top layer once that is passed. For example, passed 12 gives 15 and passed 10
            // also gives 15.
            _level = (int)LocalRoyalDuelSaveInfo.PassedLayer == MaxLayer ? MaxLayer :((int)LocalRoyalDuelSaveInfo.PassedLayer/5)*5+5;
        }
        // Default needs only PassedLayer ≥ _level. Normal also needs at least 30 stars in the last
        // five layers, and Diffcult needs 45. Default leaves _descNum untouched.
        switch (_type)
        {
            case FiveRewardType.Default:
                _desc = string.Format("通过{0}关后获得该奖励", _level);
                IsNeedStar = false;
                return (int)LocalRoyalDuelSaveInfo.PassedLayer >= _level;
            case FiveRewardType.Normal:
                _desc = string.Format("通过{0}关后并且最近5关", _level);
                _descNum = " " + "达到30";
                IsNeedStar = true;
                return (int)LocalRoyalDuelSaveInfo.PassedLayer >= _level && LocalRoyalDuelSaveInfo.FiveStartNums >= 30;
            case FiveRewardType.Diffcult:
                _desc = string.Format("通过{0}关后并且最近5关", _level);
                _descNum = " " + "达到45";
                IsNeedStar = true;
                return (int)LocalRoyalDuelSaveInfo.PassedLayer >= _level && LocalRoyalDuelSaveInfo.FiveStartNums >= 45;
            default:
                break;
        }
        _desc = string.Empty;
        IsNeedStar = false;
        return false;
    }
    public int GetGoldNumFiveRewards(int level)
    {
        string camps = DataManager.GetStatic2DataByType(StaticDataEnum.ROYAL_DUEL_DOUBLEVIPAWARDS).Value;//字符串配置 层数;层数:花费数量|层数:花费数量 
        // Each range has the form "from;to;cost", with both ends included, and the first range
        // that matches wins. For example, with "1;10;50|11;20;80", level 15 costs 80. A level
        // outside every range costs 0.
        string[] cost = camps.Split('|');
        int goldNum = 0;
        for (int i = 0, len = cost.Length; i < len; i++)
        {
            string[] idarr = cost[i].Split(';');
            if (level >= int.Parse(idarr[0]) && level <= int.Parse(idarr[1]))
            {
                goldNum = int.Parse(idarr[2]);
                break;
            }
        }
        return goldNum;
    }
    public int GetGoldNumSdFiveRewards(int level)
    {
        int num = 0;
        // Adds up the price at every multiple of 5 up to level; for example, level 12 costs the
        // price at 5 plus the price at 10.
        for (int i = 1; i <= level/5; i++)
        {
            num +=  GetGoldNumFiveRewards(i*5);
        }
        return num;
    }
    // 检查成就是否可以领取
    public bool CheckAchieveLock(RoyalDuelSaveInfo SaveInfo, RoyalAchieveType _type)
    {
        // The achievement row is looked up by the enum's int value. It counts as unlocked when its
        // UnlockLayer is at or below either the all-time best or today's best.
        if (Ex.GetObject<RoyalDuelAchievementData>(DataManager.RoyalDuelAchievementData, (int)_type).UnlockLayer <= SaveInfo.MaxLayerAllTime || Ex.GetObject<RoyalDuelAchievementData>(DataManager.RoyalDuelAchievementData, (int)_type).UnlockLayer <= SaveInfo.MaxLayerToday)
        {
            return true;
        }

        return false;
    }

    // 请求首通奖励
    public void ReqGetFirstPassRewards(Callback callback = null)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();

        // The first-clear reward belongs to the layer just passed.
        RoyalDuelLayerData curTmpInfo = Ex.GetObject<RoyalDuelLayerData>(DataManager.RoyalDuelLayerData, (int)LocalRoyalDuelSaveInfo.PassedLayer);
        if (curTmpInfo == null)
        {
            return;
        }
        // Awards has the form "id;count|…". Malformed entries are skipped, and nothing is charged
        // for the exchange.
        string[] curStrings = Util.GetStringArrayFromString(curTmpInfo.Awards, '|');
        if (curStrings == null)
        {
            return;

        }
        for (int i = 0; i < curStrings.Length; i++)
        {
            int[] rewards = Util.GetIntArrayFromString(curStrings[i], ';');
            if (rewards != null && rewards.Length == 2)
            {
                map.Add(rewards[0], rewards[1]);
            }
        }
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.决战皇宫, SourceGetChineseType.决战皇宫, SourceUseChineseType.NONE, SourceUseChineseType.NONE, new Dictionary<int, int>(), map, 1, false, callback);
    }

    // 请求使用星星
    public void ReqRoyalDuelUseStar(int useNum, Callback callback)
    {
        ReqRoyalDuelUseStar req = new ReqRoyalDuelUseStar();
        req.UseNum = useNum;
        req.ReqSuccessCallback = callback;
        this._reqUseStarNum = useNum;
        req.HttpRequest();
    }

    // 检测是否能减少 能就减少
    public void MinusRoyalDuelStarNum(RoyalDuelSaveInfo saveInfo, int useNum)
    {
        // If the request exceeds the stars on hand, for example 12 of 10, the method logs and
        // leaves the count unchanged instead of going negative.
        if (saveInfo.CanUseStarNums < useNum)
        {
            PGDebug.LogError("当前星星数不够");
            return;
        }
        saveInfo.CanUseStarNums -= useNum;
    }

    public void OnReqRoyalDuelUseStar(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }
        // Only the Local copy is charged here, using the amount stored by ReqRoyalDuelUseStar.
        this.MinusRoyalDuelStarNum(LocalRoyalDuelSaveInfo, this._reqUseStarNum);

        PGDebug.LogError("成功使用星星!!    " + _reqUseStarNum);
    }

    // 请求增加buff
    public void ReqRoyalDuelAddBuff(int royalDuelBuffId, float percentage, int costStar, Callback callback = null, bool isSaoDang = false)
    {
        ReqRoyalDuelAddBuff req = new ReqRoyalDuelAddBuff();
        req.RoyalDuelBuffId = royalDuelBuffId;
        req.AddBuffPercentage = percentage;
        req.ReqSuccessCallback = callback;
        req.IsSaoDang = isSaoDang;
        req.CostStar = costStar;
        // Stored so that OnReqRoyalDuelAddBuff can replay the buff into the Local save once the
        // server confirms it.
        this._reqAddBuffId = royalDuelBuffId;
        this._reqPercentage = percentage;
        this._isSaoDang = isSaoDang;
        this._costStar = costStar;
        req.HttpRequest();
    }

    public void OnReqRoyalDuelAddBuff(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }

        // costStar is passed along but AddBuffInfo does not use it.
        AddBuffInfo(LocalRoyalDuelSaveInfo, this._reqAddBuffId, this._reqPercentage, this._costStar, this._isSaoDang);
    }

    // 增加buff(增益状态Dic)
    public void AddBuffInfo(RoyalDuelSaveInfo saveInfo, int royalDuelBuffId, float percentage, int costStar, bool isSaoDangFlag = false)
    {
        if (saveInfo.CurBuffDatas == null)
        {
            saveInfo.CurBuffDatas = new Dictionary<int, float>();
        }

        // The same buff id accumulates; for example, adding 0.05 twice gives 0.1.
        if (!saveInfo.CurBuffDatas.ContainsKey(royalDuelBuffId))
        {


            saveInfo.CurBuffDatas.Add(royalDuelBuffId, percentage);

        }
        else
        {
            saveInfo.CurBuffDatas[royalDuelBuffId] += percentage;
        }

        // 额外添加buff存储(扫荡选择被存储)
        if (isSaoDangFlag && saveInfo.IsAutoSelect)
        {
            // Only auto-selected sweep buffs are also recorded in SaoDangBuffDatas, which
            // RoyalDuelSaoDangSync clears at the start of each sweep.
            if (saveInfo.SaoDangBuffDatas == null)
            {
                saveInfo.SaoDangBuffDatas = new Dictionary<int, float>();
            }

            if (!saveInfo.SaoDangBuffDatas.ContainsKey(royalDuelBuffId))
            {


                saveInfo.SaoDangBuffDatas.Add(royalDuelBuffId, percentage);

            }
            else
            {
                saveInfo.SaoDangBuffDatas[royalDuelBuffId] += percentage;
            }
        }
    }

    // 处理buff展示中的最终属性比例
    public string HandleBuffStr(string _str)
    {
        string[] resultArray = _str.Split('|');

        if (resultArray.Length <= 0)
        {
            return string.Empty;
        }

        // Only the first '|' segment is formatted; the rest of the string is ignored.
        AttributeData curData = ProxyAttr.GetAttributeDataById(ProxyAttr.GetAttrID(resultArray[0]));
        string resultStr = string.Empty;
        // ShowTpye 0 returns the raw value. ShowTpye 1 turns it into a percentage: a value of 0.05
        // shows as "5%", or as "50%" for the two damage-rate types. Any other type adds '%' to the
        // raw value.
        if (curData.ShowTpye == 0)
        {
            // 现实百分比 交给clint 显示
            resultStr = ProxyAttr.GetAttrValue(resultArray[0]).ToString();
        }
        else if (curData.ShowTpye == 1)
        {
            // 不现实百分比
            if (curData.AttributeType == AttrType.DmgAdd_Rate || curData.AttributeType == AttrType.DmgCut_Rate)
            {
                resultStr = (ProxyAttr.GetAttrValue(resultArray[0]) * 1000).ToString() + '%';
            }
            else
            {
                resultStr = (ProxyAttr.GetAttrValue(resultArray[0]) * 100).ToString() + '%';
            }

        }
        else
        {
            // 丈量数值
            resultStr = ProxyAttr.GetAttrValue(resultArray[0]).ToString() + '%';
        }

        return resultStr;
    }

    // 请求决战皇宫布阵
    public void ReqRoyalDuelChangeMember(List<int> cards)
    {
        _reqRoyalDuelCards = new List<int>();
        ReqRoyalDuelChangeMember req = new ReqRoyalDuelChangeMember();
        // Only the first three cards are used. They are kept for ChangeBattleXiaKeLogic, which
        // rebuilds the team after the server accepts them.
        if (cards.Count > 0)
        {
            _reqRoyalDuelCards.Add(cards[0]);
            req.CurCard1 = cards[0];
        }
        if (cards.Count > 1)
        {
            _reqRoyalDuelCards.Add(cards[1]);
            req.CurCard2 = cards[1];
        }
        if (cards.Count > 2)
        {
            _reqRoyalDuelCards.Add(cards[2]);
            req.CurCard3 = cards[2];
        }
        req.HttpRequest();
    }

    // 获取决战皇宫的难度系数
    public float GetRoyalDuelDifficultyFactor(RoyalDuelStageDiffculty difficultyType)
    {
        // An unknown difficulty gives a factor of 0.
        float factor = 0;
        switch (difficultyType)
        {
            case RoyalDuelStageDiffculty.Easy:
                factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_EASY_FACTOR);
                break;
            case RoyalDuelStageDiffculty.Normal:
                factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_NORMAL_FACTOR);
                break;
            case RoyalDuelStageDiffculty.Difficult:
                factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_DIFFICULTY_FACTOR);
                break;
            default:
                factor = 0.0f;
                break;
        }
        return factor;
    }

    // 获取指定敌人的index
    public RoyalDuelEnemyInfo GetEnemyInfo(int characterSpawnerID, RoyalDuelGroupInfo groupInfo)
    {
        if (groupInfo == null)
        {
            return null;
        }
        List<RoyalDuelEnemyInfo> infos = groupInfo.EnemysInfo;
        if (infos == null)
        {
            return null;
        }
        // A linear search by spawner id. It returns null when the group, its list or the id is
        // missing.
        for (int i = 0, len = infos.Count; i < len; i++)
        {
            if (infos[i].CharacterSpawnerID == characterSpawnerID)
            {
                return infos[i];
            }
        }
        return null;
    }

    // 根据ZDL比较生成一个怪物的预计能打掉怪物的血量
    public int GetBeatHP(int selfZDL, int targetZDL, int targetMaxHP)
    {
        // Example: self 1200 against target 800 with 1000 max HP gives factor 200 and a difference
        // ratio of 2, clamped to 1, so 1000 × (0.05 + 0.3 × 2) = 650. Equal ZDL gives 350, and a
        // much weaker attacker gives 50.
        float factor = (selfZDL + targetZDL) * 0.1f;
        return Mathf.RoundToInt(targetMaxHP * (baseFactor1 + baseFactor2 * (1.0f + Mathf.Clamp((selfZDL - targetZDL) * (1.0f / factor), -1f, 1f))));
    }

    // 获取指定队伍对应的活着的MopCharData 对应如果是0号位敌方人物的话直接返回敌方该列当前活着的人数
    public T GetTargetChar<T>(int curTargetTeamIndex, int curSelfPosIndex, int curTargetTeamCharNum, List<T> enemyLst) where T : MopCharData
    {
        // Enemies sit in a flat list, one block of oneTeamNum per team. The preferred target is
        // the one in the same slot as the attacker; for example, team 1, slot 2 gives index 5
        // within block 3–5.
        int preTargetIndex = curTargetTeamIndex * oneTeamNum + curSelfPosIndex;
        int beginIndex = curTargetTeamIndex * oneTeamNum;
        int endIndex = curTargetTeamIndex * oneTeamNum + curTargetTeamCharNum - 1;
        if (preTargetIndex >= enemyLst.Count)
        {
            // If the slot lies past the end of the list, the team is scanned from its last living
            // member backwards.
            for (int i = endIndex; i >= beginIndex; i--)
            {
                if (enemyLst[i].CurHP > 0)
                {
                    return enemyLst[i];
                }
            }
        }
        else
        {
            // The scan first walks from the preferred slot down to the start of the team. For
            // example, if index 5 is dead it tries 4 and then 3.
            for (int i = preTargetIndex; i >= beginIndex; i--)
            {
                if (enemyLst[i].CurHP > 0)
                {
                    return enemyLst[i];
                }
            }

            // It then wraps round to the team's end and walks down to just above the preferred
            // slot. Null means every member is dead.
            for (int i = endIndex; i > preTargetIndex; i--)
            {
                if (enemyLst[i].CurHP > 0)
                {
                    return enemyLst[i];
                }
            }
        }

        return null;
    }
    public RoyalDuelGroupInfo GetGroupInfoByDiff(RoyalDuelStageDiffculty _diff)
    {
        // Looks only at the Local copy's current layer and matches each group by its stored
        // difficulty, not by which field holds it.
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo == null || Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo == null)
	    {
            return null;
	    }
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.EasyGroupInfo.Diffcilty == _diff)
        {
            return Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.EasyGroupInfo;
        }
        else if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.NormalGroupInfo.Diffcilty == _diff)
        {
            return Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.NormalGroupInfo;
        }
        else if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.DifficultGroupInfo.Diffcilty == _diff)
        {
            return Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.DifficultGroupInfo;
        }
        else
        {
            return null;
        }
    }

    // 请求扫荡级
    public void ReqFastMopBattle()
    {
        List<MopCharSelfData> SelfLst = new List<MopCharSelfData>();
        List<MopCharEnemyData> EnemyLst = new List<MopCharEnemyData>();

        // The player's total royal-duel attributes give one ZDL figure, and every battle xiake is
        // scaled from it.
        Dictionary<AttrType, float> attrDict = Singleton<ProxyAttr>.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel);
        Vector3 unit = Singleton<ProxyAttr>.Instance.ParseToMeasurements(attrDict);
        int sumZDL = (int)Common.CalculateFightingCapacity((int)unit.x, (int)unit.y, (int)unit.z);

        float healthFactor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_HEALTH_FACTOR);

        // 我方数据
        List<int> xiaKeLst = LocalRoyalDuelSaveInfo.BattleXiake;
        for (int i = 0, len = xiaKeLst.Count; i < len; i++)
        {
            MopCharSelfData data = new MopCharSelfData();
            CharacterData cur = Ex.GetObject<CharacterData>(DataManager.CharacterData, xiaKeLst[i]);
            CharQuality curQuality = cur.CharacterQuality;
            CharacterQualityData curCharacterQualityData = DataManager.GetCharQualityData(curQuality);
            float rangfactor = 1.0f;
            if (curCharacterQualityData != null)
            {
                rangfactor = curCharacterQualityData.RyFactor;
            }
            // Example: sumZDL 10000 with RyFactor 1.2 gives ZDL 12000. A health factor of 2 and a
            // health ratio of 0.5 give max HP 10000 × 2 × 0.5 × 1.2 = 12000.
            int curZDL = (int)(sumZDL * rangfactor);
            float healthRate = cur.JiFenSaiRadioHealth;
            int curMaxHP = (int)(sumZDL * healthFactor * healthRate * rangfactor);
            data.CharacterDataID = xiaKeLst[i];
            data.ZDL = curZDL;
            data.MaxHP = curMaxHP;
            data.CurHP = curMaxHP;
            SelfLst.Add(data);

        }

        // 敌方数据
        List<RoyalDuelEnemyInfo> curEnemyLst = CurFightGroupInfo.EnemysInfo;
        for (int i = 0, len = curEnemyLst.Count; i < len; i++)
        {
            MopCharEnemyData mopChardata = new MopCharEnemyData();

            RoyalDuelEnemyInfo curInfo = curEnemyLst[i];
            SceneCharacterData SceneCharData = Ex.GetObject<SceneCharacterData>(DataManager.SceneCharacterData, curInfo.SceneCharacterDataID);
            CharacterData curCharacterData = Ex.GetObject<CharacterData>(DataManager.CharacterData, SceneCharData.CharacterId);

            CharacterQualityData curCharacterQualityData = DataManager.GetCharQualityData(curCharacterData.CharacterQuality);

            float rangfactor = 1.0f;
            if (curCharacterQualityData != null)
            {
                rangfactor = curCharacterQualityData.RyFactor;
            }
            // Enemies are scaled from the group's RecommendZDL instead of their own stats.
            // CurFightGroupInfo must already have been set by GoBattle or CheckRemoveXiake.
            int curZDL = (int)(CurFightGroupInfo.RecommendZDL* rangfactor);
            float healthRate = curCharacterData.JiFenSaiRadioHealth;
            int curMaxHP = (int)(CurFightGroupInfo.RecommendZDL * healthFactor * healthRate * rangfactor);
            // Damage from earlier fights carries over; for example, 5000 max HP at 40 percent
            // starts at 2000.
            int remianHP = (int)(curMaxHP * curInfo.CurHPPct * 0.01f);

            // The spawner id, not a character id, is sent as the key. The failure branch of
            // _OnReqRoyalDuelMopbattle sends it back to ReqSaveRoyalDuelEnemyInfo.
            mopChardata.CharacterID = curInfo.CharacterSpawnerID;
            mopChardata.ZDL = curZDL;
            mopChardata.MaxHP = curMaxHP;
            mopChardata.CurHP = remianHP;
            EnemyLst.Add(mopChardata);
        }

        // 发起请求
        ReqRoyalDuelMopBattle req = new ReqRoyalDuelMopBattle();
        req.SelfMopLst = SelfLst;
        req.EnemyMopLst = EnemyLst;
        req.HttpRequest();
    }
    // 聊天相关
    // 后插入
    public void InsertChatAtFirst(string _char,Callback _callback = null)
    {
        // Putting a line at index 0 makes GetChat return it next. The callback runs even when the
        // line was already queued and was skipped.
        if (!ChatContentList.Contains(_char))
        {
            ChatContentList.Insert(0, _char);
        }
        if (_callback != null)
	    {
            _callback.Invoke();
	    }
    }

    // 先插入
    public void InsertChatAtLast(string _char,Callback _callback = null)
    {
        // A line already in the queue is not added a second time; the callback still runs.
        if (!ChatContentList.Contains(_char))
        {
            ChatContentList.Add(_char);
        }
        if (_callback != null)
        {
            _callback.Invoke();
        }
    }

    // 按先后取出数据
    public string GetChat()
    {
        // Returns the oldest line and removes it, or an empty string when the queue is empty.
        if (ChatContentList.Count == 0)
        {
            return string.Empty; 
        }
        string _char = string.Format(ChatContentList[0]);
        ChatContentList.RemoveAt(0);
        return _char;
    }
    #endregion

    #region 服务器相应处理相关
    // 决战皇宫布阵配置
    public void OnReqRoyalDuelChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }
        // Only the Local team is rebuilt here, from the cards stored by ReqRoyalDuelChangeMember.
        Singleton<ProxyRoyalDuel>.Instance.ChangeBattleXiaKeLogic(LocalRoyalDuelSaveInfo);
    }
    public void ChangeBattleXiaKeLogic(RoyalDuelSaveInfo saveInfo)
    {
        if (saveInfo.BattleXiake == null)
        {
            saveInfo.BattleXiake = new List<int>();
        }

        // The team is cleared and refilled in request order. Each card is also put back into
        // CanUseXiake if it is missing from it.
        saveInfo.BattleXiake.Clear();

        for (int i = 0; i < _reqRoyalDuelCards.Count; i++)
        {
            SetXiaKeUpToBattleLst(saveInfo, _reqRoyalDuelCards[i]);
        }
    }

    // 获取排行榜
    public void OnReqRoyalDuelRank(RecWebBase msg)
    {
        // On success the response is kept as RoyalDuelRank; a message of any other type leaves it
        // null.
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }

        // 储存数据
        RoyalDuelRank = msg as RecRoyalDuelRank;
    }

    // 给排行榜机器人
    public void RankJiQiRen(Callback _callback)
    {
        // Robots are added only while the real list has fewer than 50 entries; with 50 or more,
        // the callback is not called. The arena rank list is fetched first if ProxyUser has none
        // yet.
        if (RoyalDuelRank.ranklist.Count < 50)
        {
            if (ProxyUser.Instance.RecRank == null)
            {
                ReqRank req=new ReqRank();
                req.ForceReq = true;
                req.ReqSuccessCallback = () =>
                {
                    RequestSuccessCallback(_callback);
                };
                req.HttpRequest();
            }
            else
            {
                RequestSuccessCallback(_callback);
            }
        }
    }

    private void RequestSuccessCallback(Callback _callback)
    {
        RecRankList = ProxyUser.Instance.RecRank;
        // 机器人照搬竞技场同名次玩家的阵容，机器人与榜上玩家合计不超过竞技场上榜人数
        int jiqirenNum = Math.Min(RecRankList.ranklist.Count, 50) - RoyalDuelRank.ranklist.Count;
        List<RoyalDuelRankInfo> jiqirenList = new List<RoyalDuelRankInfo>();
        for (int i = 0; i < jiqirenNum; i++)
        {
            RoyalDuelRankInfo tmpinfo = new RoyalDuelRankInfo();
            CreateJiQIRen(tmpinfo);
            jiqirenList.Add(tmpinfo);
        }

        // After the robots are inserted, the list is serialised once. Two separate objects are
        // created from it, one for each save, and the same text is stored Base64-encoded under
        // RoyalDuelRankKey.
        string _RoyalDuelRank = Newtonsoft.Json.JsonConvert.SerializeObject(RoyalDuelRank);
        RecRoyalDuelRank taRoyalDuelRank = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRoyalDuelRank>(_RoyalDuelRank);
        RecRoyalDuelRank laRoyalDuelRank = Newtonsoft.Json.JsonConvert.DeserializeObject<RecRoyalDuelRank>(_RoyalDuelRank);
        Singleton<ProxyRoyalDuel>.instance.WebRoyalDuelSaveInfo.RoyalDuelRank = taRoyalDuelRank;
        Singleton<ProxyRoyalDuel>.instance.LocalRoyalDuelSaveInfo.RoyalDuelRank = laRoyalDuelRank;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        UnityEngine.PlayerPrefs.SetString(RoyalDuelRankKey, StringExtension.Base64Encode(_RoyalDuelRank));

        // The callback is invoked with no null check, so callers must supply one.
        _callback();
    }

    private void CreateJiQIRen(RoyalDuelRankInfo _tmpInfo)
    {
        _tmpInfo.continueday = 1;
        // levelcount is drawn from 10 to 25. starnum is drawn from 5 to just under 9 per level;
        // for example, 20 levels give 100 to 179.
        _tmpInfo.levelcount = UnityEngine.Random.Range(10, 26);
        _tmpInfo.starnum = UnityEngine.Random.Range(_tmpInfo.levelcount * 5, _tmpInfo.levelcount * 9);
        ResetRankList(_tmpInfo);
        _tmpInfo.TeamLst = new List<TeamInfoBase>();
        // ResetRankList has just set Rank, so the robot copies the arena team of the entry with
        // the same rank.
        RankInfo _rankInfo = GetRankInfo(_tmpInfo.Rank);
        // Names are used once each, starting from the front of RandomNames.
        _tmpInfo.Name = this.RandomNames[0];
        RandomNames.RemoveAt(0);
        // Each arena card string has the form "cardId:star". The card id is mapped to its first
        // skin, and the star number is kept.
        _tmpInfo.TeamLst.Add(new TeamInfoBase(this.FindSkinIdbyCardId(int.Parse(_rankInfo.card1.Split(':')[0])), int.Parse(_rankInfo.card1.Split(':')[1])));
        _tmpInfo.TeamLst.Add(new TeamInfoBase(this.FindSkinIdbyCardId(int.Parse(_rankInfo.card2.Split(':')[0])), int.Parse(_rankInfo.card2.Split(':')[1])));
        _tmpInfo.TeamLst.Add(new TeamInfoBase(this.FindSkinIdbyCardId(int.Parse(_rankInfo.card3.Split(':')[0])), int.Parse(_rankInfo.card3.Split(':')[1])));
    }
    public void OnRandomNameSuccess()
    {
        // Appends, so names from several successful requests pile up until robots use them.
        for (int i = 0, len = ProxyUser.Instance.RandomNames.Count; i < len; i++)
        {
            String adfs = string.Format("{0}",ProxyUser.Instance.RandomNames[i]);
            RandomNames.Add(adfs);
        }
    }
    private void ResetRankList(RoyalDuelRankInfo _tmpInfo)
    {
        bool isInsert = false;
        // The robot goes in front of the first entry it beats and takes over that entry's rank.
        // Every entry after it then moves down one rank.
        for (int i = 0, len = RoyalDuelRank.ranklist.Count; i < len; i++)
        {
            if (CheckInsertCondition(_tmpInfo,RoyalDuelRank.ranklist[i]))
            {
                _tmpInfo.Rank = RoyalDuelRank.ranklist[i].Rank;
                RoyalDuelRank.ranklist.Insert(i, _tmpInfo);
                ResetTailList(i + 1);
                isInsert = true;
                break;
            }
        }
        // If the robot beats no one, it is appended with a rank one past the last entry, or rank 1
        // when the list is empty.
        if (!isInsert)
        {
            if (RoyalDuelRank.ranklist.Count == 0)
            {
                _tmpInfo.Rank = 1;
            }
            else
            {
                _tmpInfo.Rank = RoyalDuelRank.ranklist[RoyalDuelRank.ranklist.Count - 1].Rank + 1;
            }
            RoyalDuelRank.ranklist.Add(_tmpInfo);
        }
    }
    private void ResetTailList(int i)
    {
        // Every entry from index i onwards drops one rank. The player's own rank is bumped too
        // when it is at least i.
        for (int j = i, len = RoyalDuelRank.ranklist.Count; j < len; j++)
		{
            RoyalDuelRank.ranklist[j].Rank += 1;
		}
        if (RoyalDuelRank.myrank >= i)
        {
            RoyalDuelRank.myrank += 1;
        }
    }
    private bool CheckInsertCondition(RoyalDuelRankInfo tmp1,RoyalDuelRankInfo tmp2)
    {
        // More stars wins. With equal stars, more levels wins, and a full tie does not place the
        // robot ahead.
        if (tmp1.starnum > tmp2.starnum)
        {
            return true;
        }
        if (tmp1.levelcount > tmp2.levelcount && tmp1.starnum == tmp2.starnum)
        {
            return true;
        }
        return false;
    }
    private int FindSkinIdbyCardId(int _cardId)
    {
        // Returns the first skin row for the character, or −1 if none exists.
        for (int i = 0, len = DataManager.SkinData.Length; i < len; i++)
        {
            if (DataManager.SkinData[i].CharacterId == _cardId)
            {
                return DataManager.SkinData[i].Id;
            }
        }
        return -1;
    }
    private RankInfo GetRankInfo(int rank)
    {
        // A linear search of the arena rank list by rank. It returns null when no entry has that
        // rank.
        for (int i = 0; i < RecRankList.ranklist.Count; i++)
        {
            if (RecRankList.ranklist[i].rank == rank)
            {
                return RecRankList.ranklist[i];
            }
        }
        return null;
    }

    // 提交排行榜信息
    public void OnSubmitRoyalDuelUserInfo(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            PGDebug.LogError("提交决战皇宫玩家数据失败！");
            return;
        }
        PGDebug.LogError("提交决战皇宫玩家数据成功！");
    }

    // 请求战斗失败
    public void ReqRoyalDuelBattleLose(List<int> deadXiakes)
    {
        // The dead list is kept for OnReqRoyalDuelBattleLose, which applies it to the Local save.
        _loseDeadXiakes = new List<int>();
        ReqRoyalDuelBattleLose req = new ReqRoyalDuelBattleLose();
        req.DeadXiaKes = deadXiakes;
        this._loseDeadXiakes = deadXiakes;
        req.HttpRequest();
    }

    // 战败时存储逻辑
    public void OnBattleLoseChangeInfo(RoyalDuelSaveInfo saveInfo, List<int> deadXiakes)
    {
        for (int i = 0, len = deadXiakes.Count; i < len; i++)
        {
            RemoveXiaKe(saveInfo, deadXiakes[i]);
        }
        // After a loss the layer is no longer a first attempt, so a later win there earns only the
        // BeatEnemy star.
        saveInfo.IsFirstBattle = false;
    }

    public void OnReqRoyalDuelBattleLose(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)ProtoErrorDef.Success)
        {
            return;
        }
        // Only the Local copy loses the dead xiake here.
        OnBattleLoseChangeInfo(LocalRoyalDuelSaveInfo, _loseDeadXiakes);
    }

    // 扫荡回调
    private void _OnReqRoyalDuelMopbattle(RecWebBase msg)
    {
        // Any other message type is ignored. On a win the result is reported as a layer pass; on a
        // loss the enemy HP and the dead team are saved.
        RecRoyalDuelMopBattle req = msg as RecRoyalDuelMopBattle;
        if (req == null)
        {
            return;
        }
        // 获取战斗结果
        bool result = req.MopResult;

        // 成功
        if (result)
        {
            List<LevelStarConditionType> Lst = new List<LevelStarConditionType>();
            List<int> deadIds = new List<int>();

            bool hasZeroDeadXieKe = false;
            int CurHP = 0;
            int MaxHP = 0;

            // HP is summed over the whole team, and any member at 0 HP counts as dead.
            for (int i = 0, len = req.SelfMopInfoLst.Count; i < len; i++)
            {
                MopCharSelfData data = req.SelfMopInfoLst[i];
                CurHP += data.CurHP;
                MaxHP += data.MaxHP;
                if (data.CurHP <= 0)
                {
                    hasZeroDeadXieKe = true;
                    deadIds.Add(data.CharacterDataID);    
                }
            }

            float HealthCondition = CurHP * 1f / MaxHP * 100;

            // A retry earns only BeatEnemy. A first attempt can also earn the HP star (for
            // example, 3000 of 5000 HP is 60 percent, which qualifies) and the no-deaths star.
            if (this.LocalRoyalDuelSaveInfo.IsFirstBattle == false)
            {
                Lst.Add(LevelStarConditionType.BeatEnemy);
            }
            else
            {
                Lst.Add(LevelStarConditionType.BeatEnemy);
                if (HealthCondition >=m_StarConditionHP*100)
                {
                    Lst.Add(LevelStarConditionType.SixtyPctBloodRemain);
                }
                if (hasZeroDeadXieKe == false)
                {
                    Lst.Add(LevelStarConditionType.NoXiaKeDead);
                }
            }
            RoyalDuelFightParam param = new RoyalDuelFightParam();
            param.Conditions = Lst;
            param.BloodRemianPct = (int)HealthCondition;
            param.DieXieKes = deadIds;

            RoyalDuelGroupInfo curGroupInfo = Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo;
            // The difficulty enum's int value is passed as the star multiple, so harder groups
            // give more stars per condition.
            Singleton<ProxyRoyalDuel>.Instance.ReqPassOneLayer(param.Conditions
                , (int)curGroupInfo.Diffcilty
                , param.BloodRemianPct
                , param.DieXieKes);
            BroadcastMsg.Instance.Broadcast<RoyalDuelFightParam>(MSG_HUD.ROYALDUES_FASTBATTLE_SUCCESS.ToString(), param);
        }
        else
        {
            // 失败
            List<int> deadIds = new List<int>();
            // On a loss the whole team is reported dead, whatever HP each member had left.
            for (int i = 0,len = req.SelfMopInfoLst.Count; i < len; i++)
            {
                deadIds.Add(req.SelfMopInfoLst[i].CharacterDataID);
            }

            List<SimpleTuple<int, int>> dataList = new List<SimpleTuple<int, int>>();
            for (int i = 0,len = req.EnemyMopInfoLst.Count; i < len; i++)
            {
                MopCharEnemyData curEnemyData = req.EnemyMopInfoLst[i];
                // Enemy HP is saved as a whole percentage, never below 1. An enemy at 0 or 0.5
                // percent is stored as 1, so it is still spawned on the next try.
                int cur = (int)(curEnemyData.CurHP * 1.0f / curEnemyData.MaxHP * 100) <= 1 ? 1 : (int)(curEnemyData.CurHP * 1.0f / curEnemyData.MaxHP * 100);
                dataList.Add(new SimpleTuple<int, int>(curEnemyData.CharacterID, cur));
            }

            RoyalDuelGroupInfo curGroupInfo = Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo;
            // One save request is sent per enemy, each tagged with the group's difficulty.
            for (int i = 0; i < dataList.Count; i++)
            {
                Singleton<ProxyRoyalDuel>.Instance.ReqSaveRoyalDuelEnemyInfo((int)curGroupInfo.Diffcilty,dataList[i].Item1,dataList[i].Item2);
            }

            RoyalDuelFightParam param = new RoyalDuelFightParam();
            param.Conditions = new List<LevelStarConditionType>();
            Singleton<ProxyRoyalDuel>.Instance.ReqRoyalDuelBattleLose(deadIds);
            BroadcastMsg.Instance.Broadcast<RoyalDuelFightParam>(MSG_HUD.ROYALDUES_FASTBATTLE_SUCCESS.ToString(), param);
            // The end-of-day line is queued when the usable pool is empty; otherwise an
            // encouraging line is queued.
            if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Count <= 0)
            {
                Singleton<ProxyRoyalDuel>.Instance.InsertChatAtLast(Singleton<ProxyRoyalDuel>.Instance.ChatEndStr[UnityEngine.Random.Range(0, Singleton<ProxyRoyalDuel>.Instance.ChatEndStr.Length)]);
            }
            else
            {
                Singleton<ProxyRoyalDuel>.Instance.InsertChatAtLast(Singleton<ProxyRoyalDuel>.Instance.ChatFailStr[UnityEngine.Random.Range(0, Singleton<ProxyRoyalDuel>.Instance.ChatFailStr.Length)]);
            }
        }
    }

    // 刷新三人小队
    public void RefreshBattleXiake()
    {
        // Tops up both teams from their own usable pools and queues one save.
        Singleton<ProxyRoyalDuel>.Instance.RefreshGoBattleXiaKes(Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo);
        Singleton<ProxyRoyalDuel>.Instance.RefreshGoBattleXiaKes(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    #endregion


    #region 业务逻辑
    // 检查三人小队侠客数量和需要派遣的数量是否匹配
    public void RemoveExtraXiake(RoyalDuelGroupInfo groupInfo)
    {
        // Both copies are cut to the allowed count using the Local length. For example, 3 members
        // with 2 allowed removes the member at index 2.
        if (groupInfo.GoBattleCardNum < LocalRoyalDuelSaveInfo.BattleXiake.Count)
        {
            int curNum = LocalRoyalDuelSaveInfo.BattleXiake.Count;
            LocalRoyalDuelSaveInfo.BattleXiake.RemoveRange(groupInfo.GoBattleCardNum, curNum - groupInfo.GoBattleCardNum);
            WebRoyalDuelSaveInfo.BattleXiake.RemoveRange(groupInfo.GoBattleCardNum, curNum - groupInfo.GoBattleCardNum);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    // 清空三人小队
    public void RemoveBattleXiake()
    {
        LocalRoyalDuelSaveInfo.BattleXiake.Clear();
        WebRoyalDuelSaveInfo.BattleXiake.Clear();
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    // 进入战斗
    public void GoBattle(RoyalDuelGroupInfo groupInfo)
    {
        // Sets the fight group and trims the team even when a load is already under way. Only the
        // first call while IsOpenning is false starts the scene load.
        List<CardInfo> HeroList = new List<CardInfo>();

        Instance.CurFightGroupInfo = groupInfo;
        CheckRemoveXiake(groupInfo);

        if (IsOpenning == false)
        {
            // The battle runs as a single test level: the group's level id goes into ConfigManager
            // and the Test scene is loaded.
            ConfigManager.Instance.TestLevel = groupInfo.LevelData().Id;

            ProxyRoom.Instance.RoomState = null;

            GameRunningData.Instance.ClickBattleFightModeType = global::FightModeType.SingleTest;

            HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, 0, false);

            IsOpenning = true;
        }
    }

    // 检查扫荡侠客添加和移除逻辑
    public void CheckRemoveXiake(RoyalDuelGroupInfo groupInfo)
    {
        // Does the same trimming as RemoveExtraXiake, and also records the group as the one about
        // to be fought.
        Instance.CurFightGroupInfo = groupInfo;
        if (groupInfo.GoBattleCardNum < LocalRoyalDuelSaveInfo.BattleXiake.Count)
        {
            int curNum = LocalRoyalDuelSaveInfo.BattleXiake.Count;
            LocalRoyalDuelSaveInfo.BattleXiake.RemoveRange(groupInfo.GoBattleCardNum, curNum - groupInfo.GoBattleCardNum);
            WebRoyalDuelSaveInfo.BattleXiake.RemoveRange(groupInfo.GoBattleCardNum, curNum - groupInfo.GoBattleCardNum);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    // 刷新可用侠客数据
    public void RefreshCanUseXiakeData(RoyalDuelSaveInfo saveInfo)
    {
        if (saveInfo.CanUseXiake == null)
        {
            saveInfo.CanUseXiake = new List<int>();
        }
        saveInfo.CanUseXiake.Clear();
        // Rebuilds the pool from every card in the Web login data; the Contains check keeps
        // duplicates out.
        foreach (KeyValuePair<int, EncryptInt> item in WebServerMonitor.Instance.LoginData.UserInfo.Cards)
        {
            if (!saveInfo.CanUseXiake.Contains(item.Key))
            {
                saveInfo.CanUseXiake.Add(item.Key);
            }
        }
    }

    // 刷新三小人小队
    public void RefreshGoBattleXiaKes(RoyalDuelSaveInfo saveInfo)
    {
        // Fills empty team slots, up to three, with the highest-ZDL usable xiake not already in
        // the team. If the pool is null, it is built from owned cards first.
        if (saveInfo.BattleXiake == null)
        {
            saveInfo.BattleXiake = new List<int>();
        }

        // BatterXiake数量不满3个才插入
        if (saveInfo.BattleXiake.Count < 3)
        {
            List<RoyalDuelXiaKeData> preLsg = new List<RoyalDuelXiaKeData>();
            if (saveInfo.CanUseXiake == null)
            {
                RefreshCanUseXiakeData(saveInfo);
            }
            foreach (int item in saveInfo.CanUseXiake)
            {
                preLsg.Add(new RoyalDuelXiaKeData(item, CalCardZDL(item)));
            }

            if (preLsg.Count > 0)
            {
                // 降序排序
                RoyalDuelXiaKeData temp = null;
                for (int i = 0; i < preLsg.Count - 1; i++)
                {
                    for (int j = i; j < preLsg.Count; j++)
                    {
                        if (preLsg[i].ZDL < preLsg[j].ZDL)
                        {
                            temp = preLsg[i];
                            preLsg[i] = preLsg[j];
                            preLsg[j] = temp;
                        }
                    }
                }
            }

            // 数量少于3个添加进去
            int applyNum = 3 - saveInfo.BattleXiake.Count;
            // Example: a team holding A, with the pool ordered A 900, B 800, C 700, D 600, gets B
            // and C.
            int nowNum = 0;
            for (int i = 0; i < preLsg.Count; i++)
            {
                if (saveInfo.BattleXiake.Contains(preLsg[i].Id)|| nowNum >= applyNum)
                {
                    continue;
                }
                saveInfo.BattleXiake.Add(preLsg[i].Id);
                nowNum++;
            }

        }
    }

    // 根据CardId计算侠客的战斗力
    public int CalCardZDL(int cardId)
    {
        CardData curTmpInfo = Ex.GetObject<CardData>(DataManager.CardData, cardId);
        Vector3 unit = Vector3.zero;
        // The star value is calculated but does not enter the result. ZDL comes only from
        // CalculateSingleCardValue on the card's static row.
        int star = WebServerMonitor.Instance.LoginData.UserInfo.Cards[cardId] + curTmpInfo.CardStarShowAdd;
        unit = ProxyUser.Instance.CalculateSingleCardValue(curTmpInfo);

        return (int)Common.CalculateFightingCapacity((int)unit.x, (int)unit.y, (int)unit.z);
    }

    // 息侠客从出战列表中移除
    public void TakeDownXiaKeFromBattleLst(RoyalDuelSaveInfo saveInfo, int cardId)
    {
        // The card goes back into the usable pool if it was not there.
        if (saveInfo.BattleXiake.Contains(cardId))
        {
            saveInfo.BattleXiake.Remove(cardId);
        }

        if (!saveInfo.CanUseXiake.Contains(cardId))
        {
            saveInfo.CanUseXiake.Add(cardId);
        }
    }

    // 侠客增加至出战列表中
    public void SetXiaKeUpToBattleLst(RoyalDuelSaveInfo saveInfo, int cardId)
    {
        // Adding a card to the team also makes sure it is in the usable pool.
        if (!saveInfo.BattleXiake.Contains(cardId))
        {
            saveInfo.BattleXiake.Add(cardId);
        }

        if (!saveInfo.CanUseXiake.Contains(cardId))
        {
            saveInfo.CanUseXiake.Add(cardId);
        }
    }

    // 侠客扫荡死亡
    public void RemoveXiaKe(RoyalDuelSaveInfo saveInfo, int cardId)
    {
        if (saveInfo.BattleXiake.Contains(cardId))
        {
            saveInfo.BattleXiake.Remove(cardId);
        }

        if (saveInfo.CanUseXiake.Contains(cardId))
        {
            saveInfo.CanUseXiake.Remove(cardId);
        }

        // Once the pool is empty, each further removal lowers LeftBattleCount again.
        if (saveInfo.CanUseXiake.Count <= 0)
        {
            saveInfo.LeftBattleCount -= 1;
        }
    }

    // 伪造新手关卡数据
    public NewLevelData FakeNewLevelData(RoyalDuelStageDiffculty diff, List<RoyalDuelEnemyInfo> enemys, int RecZDL)
    {
        // Fills a template level row for the chosen difficulty with the recommended ZDL, the
        // spawner string and a map list. An unknown difficulty returns null after logging.
        NewLevelData newlevelData = null;
        int SceneID = 0;
        switch (diff)
        {
            case RoyalDuelStageDiffculty.None:
                break;
            case RoyalDuelStageDiffculty.Easy:
                // The level template and the scene are indexed the opposite way round; for
                // example, Easy uses level [0] with scene [2].
                newlevelData = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, LEVEL_INSTANCE_ID[0]);
                SceneID = SCENE_IDS[2];
                break;
            case RoyalDuelStageDiffculty.Normal:
                newlevelData = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, LEVEL_INSTANCE_ID[1]);
                SceneID = SCENE_IDS[1];
                break;
            case RoyalDuelStageDiffculty.Difficult:
                newlevelData = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, LEVEL_INSTANCE_ID[2]);
                SceneID = SCENE_IDS[0];
                break;
            default:
                break;
        }

        if (newlevelData == null)
        {
            PGDebug.LogError("找不到决战皇宫的指定模板关卡数据！！");
            return null;
        }

        // 同步推荐战斗力
        newlevelData.RecommendedFighting = RecZDL;

        // 同步怪物数据
        newlevelData.RoundSpawnerIds = string.Empty;

        // Also assigns each enemy its CharacterSpawnerID, which ChangeEnemyInfos and the mop
        // battle later match on.
        newlevelData.RoundSpawnerIds = GetSpawnerByEnemyInfo(enemys);

        // 初始化场景
        string MapStr = string.Empty;
        // The scene id is repeated twice per enemy; for example, three Easy enemies give six
        // copies of 3701 joined by '|'.
        for (int i = 0, len = enemys.Count * 2; i < len; i++)
        {
            if (string.IsNullOrEmpty(MapStr))
            {
                MapStr = SceneID.ToString();
            }
            else
            {
                MapStr = MapStr + '|' + SceneID.ToString();
            }
        }
        newlevelData.Maps = MapStr;

        PGDebug.LogError("随机出的场景Id: " + SceneID);

        return newlevelData;
    }

    // 根据决战皇宫的信息获取相应的spawner字符串
    public string GetSpawnerByEnemyInfo(List<RoyalDuelEnemyInfo> enemys)
    {
        string resultStr = string.Empty;

        #region 使用新的模板替换原本的怪物 同步相关敌人数据
        // Enemies take the six spawner template ids in list order, and the enemy's character id is
        // written into the row the lookup returns.
        CharacterSpawnerData curTmpSpawner = null;
        int InstanceIndex = 0;
        int ResultWave = 1;

        foreach (RoyalDuelEnemyInfo item in enemys)
        {
            item.CharacterSpawnerID = SPAWNER_INSTANCE_IDS[InstanceIndex];
            Ex.GetObject<CharacterSpawnerData>(DataManager.CharacterSpawnerData, SPAWNER_INSTANCE_IDS[InstanceIndex]).SceneCharacterId = item.SceneCharacterDataID;
            curTmpSpawner = Ex.GetObject<CharacterSpawnerData>(DataManager.CharacterSpawnerData, SPAWNER_INSTANCE_IDS[InstanceIndex]);
            InstanceIndex++;

            // A defeated enemy is skipped but still uses up its spawner slot, so survivors keep
            // the same spawner ids between retries.
            if (item.CurHPPct <= 0)
            {
                continue;
            }

            // 判断波次并添加spawner字符串
            if (item.Wave == ResultWave)
            {
                if (string.IsNullOrEmpty(resultStr))
                {
                    resultStr = curTmpSpawner.Id.ToString();
                }
                else
                {
                    resultStr = resultStr + ';' + curTmpSpawner.Id.ToString();
                }
            }
            else
            {
                // Ids in the same wave are joined by ';' and a new wave starts with '|'. For
                // example, waves 1, 1 and 2 give "70004;70005|70006", or "70005|70006" if the
                // first enemy is dead.
                if (!string.IsNullOrEmpty(resultStr))
                {
                    resultStr = resultStr + '|' + curTmpSpawner.Id.ToString();
                }
                else
                {
                    resultStr = curTmpSpawner.Id.ToString();
                }
                ResultWave = item.Wave;
            }
        }
        #endregion

        return resultStr;
    }

    // 加入决战皇宫
    public void JoinBattleHud()
    {
        // Marks both copies and queues a save.
        LocalRoyalDuelSaveInfo.HasJoinBattleHud = true;
        WebRoyalDuelSaveInfo.HasJoinBattleHud = true;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void ChangeEventPopState(bool active)
    {
        // Sets the event popup flag to the same value on both copies.
        this.LocalRoyalDuelSaveInfo.NeedPopEventUI = active;
        this.WebRoyalDuelSaveInfo.NeedPopEventUI = active;

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void RemoveEvents(List<int> ids)
    {
        for (int i = 0, len = ids.Count; i < len; i++)
        {
            // Every id must exist in both saved-event dictionaries; otherwise the indexer throws.
            this.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[ids[i]].IsTimeOut = true;
            this.WebRoyalDuelSaveInfo.RoyalDuelEventSaveDic[ids[i]].IsTimeOut = true;
        }
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void FinishEvents(int id, int _chooseId = 0)
    {
        // Marks the event finished and records the chosen option on both copies.
        this.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[id].IsFinished = true;
        this.WebRoyalDuelSaveInfo.RoyalDuelEventSaveDic[id].IsFinished = true;
        this.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[id].ChooseID = _chooseId;
        this.WebRoyalDuelSaveInfo.RoyalDuelEventSaveDic[id].ChooseID = _chooseId;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void ResetWuXue(RoyalDuelSaveInfo _info)
    {
        // Unlike WuXueReset, this clears the list first and copies from the Web login data. A null
        // or empty equipped list leaves WuXueList empty.
        _info.WuXueList.Clear();
        if (WebServerMonitor.Instance.LoginData.UserInfo.EquipedWuGong != null && WebServerMonitor.Instance.LoginData.UserInfo.EquipedWuGong.Count > 0)
        {
            for (int i = 0, len = WebServerMonitor.Instance.LoginData.UserInfo.EquipedWuGong.Count; i < len; i++)
            {
                _info.WuXueList.Add(WebServerMonitor.Instance.LoginData.UserInfo.EquipedWuGong[i]);
            }
        }
    }
    public Dictionary<int, RoyalDuelEventInfo> GetVaildEvents(out int finishCount)
    {
        Dictionary<int, RoyalDuelEventInfo> dir = new Dictionary<int, RoyalDuelEventInfo>();
        finishCount = 0;
        // Returns only events that have not timed out. finishCount counts the finished ones among
        // them.
        foreach (KeyValuePair<int, RoyalDuelEventInfo> item in LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic)
        {
            if (!item.Value.IsTimeOut)
            {
                dir.Add(item.Key, item.Value);
                if (item.Value.IsFinished)
                {
                    finishCount++;
                }
            }
        }
        return dir;
    }

    public int GetFinishCount()
    {
        int count = 0;
        // Counts finished events, including ones that have since timed out.
        foreach (KeyValuePair<int, RoyalDuelEventInfo> item in LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic)
        {
            if (item.Value.IsFinished)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Counts the timed-out events.
    /// </summary>
    public int GetTimeOutEventCount()
    {
        int count = 0;
        foreach (KeyValuePair<int, RoyalDuelEventInfo> item in LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic)
        {
            if (item.Value.IsTimeOut)
            {
                count++;
            }
        }
        return count;
    }
    #endregion
}

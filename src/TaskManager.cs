/*
 * Builds the rows of the daily and activity task list and tells each row's state, title and
 * statistics. A lazily created singleton holds a table of title templates keyed by task id, plus
 * template rows taken once by id from DataManager.DailyTaskData and then removed from that list.
 * The Create/Refresh methods turn server or activity-manager data into cloned rows and add them to
 * DataManager.DailyTaskData. The ChongZhi, XinShouChongZhi, ContinueCharge, XiaoHao, ZhaoMu and
 * BigLiBao builders remember their rows, so a rebuild first removes the rows it added last time.
 * Callers filter rows with GetTaskDatasByType and PassDate, then get each row's state from
 * ProxyUser claim and progress records and its formatted title. Other methods count battles, owned
 * cards, WuGong and HunShi and push those counts to ProxyUser.Instance.UserStatistics.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class TaskManager
{
    /// <summary>
    /// Backing field for Instance; it stays null until the property is first read.
    /// </summary>
    private static TaskManager _instance;

    public TaskManager() { }

    /// <summary>
    /// Creates the object on first read and runs Init right after, so TaskTitles is filled only on
    /// the object reached through this property. An object made with the public constructor has an
    /// empty table, and GetDailyTaskTitle reads Instance.TaskTitles in any case. Running Init twice
    /// on one object would throw, because Dictionary.Add rejects a key that is already present.
    /// </summary>
    public static TaskManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Scratch fields used by GetDailyTaskItemStateType. They live on the shared instance, so a
    /// value stays from one call to the next until a later call overwrites it.
    /// </summary>
    private bool _tempIsGetted = false;
    private int _curValue1 = 0;
    private int _curValue2 = 0;
    private TaskItemStateType _tempTaskItemStateType = TaskItemStateType.None;
    /// <summary>服务端数据是否变化标志</summary>
    public bool ChangeServerFlag = false;

    /// <summary>
    /// Scratch for PassDate; it holds the day from Common.GetStandardCurDay of the last dated
    /// check.
    /// </summary>
    private int _curDate = 0;

    /// <summary>
    /// Keyed by DailyTaskData.Id. In GetDailyTaskTitle, {0} is filled with AchieveValue1 or with a
    /// derived number such as a day or a VIP level. {1}, where present, is filled with a resolved
    /// name or with AchieveValue2. An id missing from the table makes the row show its own Title.
    /// </summary>
    public Dictionary<int, string> TaskTitles = new Dictionary<int, string>();
    /// <summary>
    /// Reused buffer of character ids for UserStatisticsFight; it is cleared at the start of each
    /// call, so nothing carries over between fights.
    /// </summary>
    private List<int> _tempCharacterIds = new List<int>();
    /// <summary>
    /// Template rows, fetched by id on first need and then removed from DataManager.DailyTaskData,
    /// so a template never shows up as a task itself. The builders only clone them.
    /// </summary>
    private DailyTaskData _cloneXiaoHaoTaskData;
    private DailyTaskData _cloneTaskData;
    private DailyTaskData _cloneZhaoMuTaskData;
    private DailyTaskData _cloneBigLiBaoTaskData;
    /// <summary>
    /// Keyed by ConsumeGain activity id. Each list holds the rows RefreshXiaoHaoTaskDatas added for
    /// that activity, so they can be found and removed on the next refresh.
    /// </summary>
    private Dictionary<int, List<DailyTaskData>> _xiaohaoTaskDatas = new Dictionary<int, List<DailyTaskData>>();
    /// <summary>
    /// Rows added by the ChongZhi, XinShouChongZhi and ContinueCharge builders, kept so the
    /// matching builder can remove exactly its earlier rows from DataManager.DailyTaskData before
    /// it adds new ones.
    /// </summary>
    private List<DailyTaskData> _oldChongZhiTaskDatas = new List<DailyTaskData>();
    public List<DailyTaskData> _oldXinShouChongZhiTaskDatas = new List<DailyTaskData>();
    private List<DailyTaskData> _oldContinueChargeTaskDatas = new List<DailyTaskData>();
    /// <summary>招募和大礼包的日常任务列表专用需要每次清除</summary>
    private List<DailyTaskData> _ZhaoMuTaskDatas = new List<DailyTaskData>();
    /// <summary>
    /// Tracking list for the rows CreateBigLiBaoTaskDatas adds, cleared and removed from the global
    /// list on each rebuild.
    /// </summary>
    private List<DailyTaskData> _BigLiBaoTaskDatas = new List<DailyTaskData>();
    /// <summary>
    /// Template rows for ids 50 and 51, fetched again on every CreateVipDailyAwardsTaskDatas call.
    /// They may be null when the table has no such row.
    /// </summary>
    private DailyTaskData _originCurVipAwardsTaskData;
    private DailyTaskData _originNextVipAwardsTaskData;

    /// <summary>
    /// Fills the title table once. Ids with no entry here (for example 26, 45 to 49, 52 to 59 and
    /// 61) make GetDailyTaskTitle fall back to the row's own Title. Bracketed codes inside the
    /// strings are markup that is kept as written.
    /// </summary>
    private void Init()
    {
        TaskTitles.Add(1, "[634037]装备升级[A12828]{0}[-]次[-]");
        TaskTitles.Add(2, "[634037]道具商城任意购买[A12828]{0}[-]次[-]");
        TaskTitles.Add(3, "[634037]通关精英副本[A12828]{0}[-]次[-]");
        TaskTitles.Add(4, "[634037]通关普通副本[A12828]{0}[-]次[-]");
        TaskTitles.Add(5, "[634037]绝学升级[A12828]{0}[-]次[-]");
        TaskTitles.Add(6, "[634037]情缘定情[A12828]{0}[-]次[-]");
        TaskTitles.Add(7, "[634037]情缘修炼[A12828]{0}[-]次[-]");
        TaskTitles.Add(8, "[634037]战力排行榜点赞[A12828]{0}[-]次[-]");
        TaskTitles.Add(9, "[634037]赏金进行[A12828]{0}[-]次[-]");
        TaskTitles.Add(10, "[634037]历练进行[A12828]{0}[-]次[-]");
        TaskTitles.Add(11, "[634037]英雄大会挑战[A12828]{0}[-]次[-]");
        TaskTitles.Add(12, "[634037]生死论剑挑战[A12828]{0}[-]次[-]");
        TaskTitles.Add(13, "[634037]装备进阶[A12828]{0}[-]次[-]");
        TaskTitles.Add(14, "[634037]绝学进阶[A12828]{0}[-]次[-]");
        TaskTitles.Add(15, "[634037][A12828]月卡用户[-][-]");
        TaskTitles.Add(16, "[634037]任意英雄升星[A12828]{0}[-]次[-]");
        TaskTitles.Add(17, "[634037]试用任意英雄[A12828]{0}[-]次[-]");
        TaskTitles.Add(18, "[634037]补充体力[A12828]{0}[-]次[-]");
        TaskTitles.Add(19, "[634037]出战[A12828]{1}[-]\"英雄大会\"胜利[A12828]{0}[-]次[-]");
        TaskTitles.Add(20, "[634037]出战[A12828]{1}[-]\"冒险\"通关[A12828]{0}[-]次[-]");
        TaskTitles.Add(21, "[634037]出战[A12828]{1}[-]\"英雄岛\"通关[A12828]{0}[-]次[-]");
        TaskTitles.Add(22, "[634037]出战[A12828]{1}[-]\"生死论剑\"胜利[A12828]{0}[-]次[-]");
        TaskTitles.Add(23, "[634037]累计一键修炼[A12828]{0}[-]次[-]");
        TaskTitles.Add(24, "[634037]收集[A12828]{0}[-]名{1}[-]");
        TaskTitles.Add(25, "[634037]拥有[A12828]{0}[-]个{1}");
        TaskTitles.Add(27, "[634037]用户等级达到[A12828]{0}级[-][-]");
        TaskTitles.Add(28, "[634037]解锁[A12828]{0}[-]位修炼人物[-]");
        TaskTitles.Add(29, "[634037]{1}好感度达到[A12828]{0}级[-][-]");
        TaskTitles.Add(30, "[634037]累计充值[A12828]{0}[-][-]");
        TaskTitles.Add(31, "[634037]累计充值[A12828]{0}[-][-]");
        TaskTitles.Add(32, "[634037]拥有[A12828]{0}个[-]{1}级魂石[-]");
        TaskTitles.Add(33, "[634037]累计消耗{0}{1}[-]");
        TaskTitles.Add(60, "[634037]招募:[A12828]{0}次[-][-]");
        TaskTitles.Add(50, "[634037]vip[-][A12828]{0}[-][634037]专属礼包[-]");
        TaskTitles.Add(51, "[634037]vip[-][A12828]{0}[-][634037]专属礼包[-]");
        // Adds ten entries with ids 34 to 43, all using the same day template.
        // CreateContinueChargeTaskDatas gives day Dayth the id 34 + (Dayth - 1), so days 1 to 10
        // land on these keys.
        for (int i = 34; i < 44; i++) {
            TaskTitles.Add(i, "[634037]第{0}天[-]");
        }
        // Id 44 has no placeholder. It is the final-reward row of a ContinueCharge activity, so
        // formatting it only returns the fixed text.
        TaskTitles.Add(44, "[634037]连续充值送好礼[-]");
        TaskTitles.Add(62, "[623323]赠送好友体力{0}次[-]");
        TaskTitles.Add(63, "[623323]皇宫挑战{0}次[-]");
        TaskTitles.Add(64, "[623323]剑冢挑战{0}次[-]");
        TaskTitles.Add(65, "[623323]参与摇钱树{0}次[-]");
        TaskTitles.Add(66, "[623323]试炼塔挑战{0}次[-]");
        TaskTitles.Add(67, "[623323]神兵抽奖{0}次[-]");
        TaskTitles.Add(68, "[623323]英雄招募{0}次[-]");
        TaskTitles.Add(69, "[623323]神兵锻造{0}次[-]");
    }

    /// <summary>
    /// 得到玩家的日常任务状态
    /// </summary>
    /// <param name="taskData"></param>
    public TaskItemStateType GetDailyTaskItemStateType(DailyTaskData taskData)
    {
        // The claimed flag is read first and takes priority over everything else: a claimed row is
        // HasGet whatever its progress is.
        _tempIsGetted = ProxyUser.Instance.IsFinishDailyTask(taskData) ? true : false;  //领取情况
        // Progress is read for every row type, even those whose state below ignores it, such as
        // BigLiBao and the two VIP award types.
        _curValue1 = ProxyUser.Instance.UserStatistics.GetStatistics(taskData);  //达成的进度 

        #region 逻辑处理
        //已领取
        if (_tempIsGetted) {
            // HasGet wins over every other branch, including the VIP early returns below, so a
            // claimed VIP award never shows as claimable.
            _tempTaskItemStateType = TaskItemStateType.HasGet;
        } else if (taskData.DailyTaskType == DailyTaskType.BigLiBaoTask) {
            // BigLiBao rows are keyed by taskData.Level, which CreateBigLiBaoTaskDatas sets to 20
            // - item Id. The state comes from buy and get counts, not from statistics.
            if (ProxyUser.Instance.RecLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic.ContainsKey(taskData.Level)) {
                BigLiBaoItemInfo temp = ProxyUser.Instance.RecLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic[taskData.Level];
                // Worked cases with AchieveValue1 = 3. BuyCount 2 and GetCount 1 gives CanGet,
                // because a bought pack is still unclaimed. BuyCount 1 and GetCount 1 gives
                // NeedToDo, because more can be bought. BuyCount 3 and GetCount 3 gives HasGet,
                // because the limit is used up.
                if (temp.BuyCount > temp.GetCount) {
                    _tempTaskItemStateType = TaskItemStateType.CanGet;
                } else if (temp.BuyCount == temp.GetCount && temp.BuyCount < taskData.AchieveValue1) {
                    _tempTaskItemStateType = TaskItemStateType.NeedToDo;
                } else {
                    _tempTaskItemStateType = TaskItemStateType.HasGet;
                }
            } else {
                // No purchase record for this level means nothing has been bought yet, so the row
                // offers to go and buy.
                _tempTaskItemStateType = TaskItemStateType.NeedToDo;
            }
        } else {
            //"本vip限时复制 当天可直接领取
            if (taskData.TaskAchieveType == TaskAchieveType.CurVipDailyAward) {
                // The current-level VIP award needs no progress: if it is unclaimed it is
                // claimable. These early returns leave _tempTaskItemStateType unchanged.
                return TaskItemStateType.CanGet;
            }
            //"下个vip会员限时福利", 变成前往
            else if (taskData.TaskAchieveType == TaskAchieveType.NextVipDailyAward) {
                // The next-level VIP award can never be claimed here; it always shows as NeedToDo.
                return TaskItemStateType.NeedToDo;
            }

            //未领取 & 未满足
            if (!_tempIsGetted && _curValue1 < taskData.AchieveValue1) {
                // Rows without a GoToHud have nowhere to send the player, so they show as
                // UnFinished instead of NeedToDo.
                if (string.IsNullOrEmpty(taskData.GoToHud)) {
                    _tempTaskItemStateType = TaskItemStateType.UnFinished;
                } else {
                    _tempTaskItemStateType = TaskItemStateType.NeedToDo;
                }
            }
                //未领取 & 满足
            else if (!_tempIsGetted && _curValue1 >= taskData.AchieveValue1) {
                // Progress equal to the target counts as done. For example, progress 5 with
                // AchieveValue1 5 gives CanGet.
                _tempTaskItemStateType = TaskItemStateType.CanGet;
            }
        }
        #endregion 逻辑处理

        // Returns the value set by whichever branch ran. The shared field is overwritten on every
        // path that reaches this line.
        return _tempTaskItemStateType;
    }

    /// <summary>
    /// Picks a title template by id, then chooses the arguments by task type and achieve type. The
    /// order of the branches matters: the first match wins, so ContinueCharge and VIP rows are
    /// caught before the generic placeholder branches. A null row gives an empty string.
    /// </summary>
    public string GetDailyTaskTitle(DailyTaskData dailyTaskData)
    {
        string result = string.Empty;

        if (dailyTaskData == null) {
            return result;
        }

        // Rows whose id has no template (for example BigLiBao id 61, whose Title
        // CreateBigLiBaoTaskDatas sets to the item description) show the Title stored on the row
        // unchanged.
        if (!Instance.TaskTitles.ContainsKey(dailyTaskData.Id)) {
            result = dailyTaskData.Title;//特殊的直接取表中数据
        }

        else if (dailyTaskData.DailyTaskType == DailyTaskType.ContinueChargeTask) {
            // Level is 10 - Dayth for day rows, so 10 - Level gives the day back. Day 3 gets Level
            // 7, and the title shows 3. The final row has Level 10, which gives 0, but its
            // template (id 44) has no placeholder.
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], 10 - dailyTaskData.Level);
        }        //特殊处理vip福利
        else if (dailyTaskData.DailyTaskType == DailyTaskType.MeiRiTask && dailyTaskData.TaskAchieveType == TaskAchieveType.CurVipDailyAward) {
            // The VIP level is read live from the login data, so the title follows the player's
            // current level rather than the level when the row was built.
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], ProxyUser.Instance.RecLogin.UserInfo.VipLv);
        } else if (dailyTaskData.DailyTaskType == DailyTaskType.MeiRiTask && dailyTaskData.TaskAchieveType == TaskAchieveType.NextVipDailyAward) {
            // The next-level award title shows the current VIP level + 1. For example, at VIP 4
            // the title shows 5.
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], ProxyUser.Instance.RecLogin.UserInfo.VipLv + 1);
        }

        //字符串替换1;
        else if ((dailyTaskData.TaskAchieveType == TaskAchieveType.ByFixedCharacter
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_S
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_A
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_B
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_C
            || dailyTaskData.TaskAchieveType == TaskAchieveType.AllCharacter
            || dailyTaskData.TaskAchieveType == TaskAchieveType.LoveId
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_1Star
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_2Star
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_3Star
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_4Star
            || dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_5Star
            || dailyTaskData.TaskAchieveType == TaskAchieveType.WuXueColor
            || dailyTaskData.TaskAchieveType == TaskAchieveType.XiaoHaoItem)) {
            // temp becomes {1}, a name built from AchieveValue2. When AchieveValue2 is 0, nothing
            // is looked up and a generic label is chosen below.
            string temp = string.Empty;
            CardData card = null;
            WuGongData wuxue = null;
            QUALITY_EMUM quality = QUALITY_EMUM.QUALITY_NONE;

            // A nonzero AchieveValue2 is a data id or a quality value, depending on the achieve
            // type. A zero AchieveValue2 leaves card, wuxue and quality at their defaults.
            if (dailyTaskData.AchieveValue2 != 0) {
                if (dailyTaskData.TaskAchieveType == TaskAchieveType.FixedWuXue) {
                    wuxue = Ex.GetObject(DataManager.WuGongData, dailyTaskData.AchieveValue2);
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.WuXueColor) {
                    // For WuXueColor, AchieveValue2 is the quality itself.
                    // AddWuGongQualityStatistics records its counts under the same (int) quality
                    // key.
                    quality = (QUALITY_EMUM)dailyTaskData.AchieveValue2;
                } else {
                    // Every other listed type, XiaoHaoItem included, first tries AchieveValue2 as
                    // a CardData id. If that finds no card, the branch below builds a name by type
                    // instead.
                    card = Ex.GetObject(DataManager.CardData, dailyTaskData.AchieveValue2);
                }
            }

            // A resolved WuGong name comes first, then a generic label by type when no card
            // matched, and otherwise the card's own name.
            if (wuxue != null) {
                temp = wuxue.Name;
            } else if (card == null) {
                if (dailyTaskData.TaskAchieveType == TaskAchieveType.AllCharacter) {
                    temp = "任意英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_S) {
                    temp = "S级英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_A) {
                    temp = "A级英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_B) {
                    temp = "B级英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_C) {
                    temp = "C级英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.LoveId) {
                    // For LoveId the name comes from LoveData. ConfigManager.Instance.HaveIp
                    // chooses between Name and NameNoIp. If the id is missing, temp stays empty.
                    LoveData love = Ex.GetObject(DataManager.LoveData, dailyTaskData.AchieveValue2);
                    if (love != null) {
                        if (ConfigManager.Instance.HaveIp) {
                            temp = love.Name;
                        } else {
                            temp = love.NameNoIp;
                        }
                    }
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_1Star) {
                    temp = "一星英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_2Star) {
                    temp = "二星英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_3Star) {
                    temp = "三星英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_4Star) {
                    temp = "四星英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.ByCard_5Star) {
                    temp = "五星英雄";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.WuXueColor) {
                    if (quality == QUALITY_EMUM.QUALITY_NONE) {
                        temp = "绝学";
                    } else {
                        // The quality value is cast to QUALITY_CHINESE_EMUM, and ToString gives
                        // that member's name, which is put before the fixed suffix. A quality left
                        // at QUALITY_NONE, for example when AchieveValue2 is 0, gives only the
                        // suffix.
                        temp = ((QUALITY_CHINESE_EMUM)quality).ToString() + "绝学";
                    }
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.LvHunShi) {
                    temp = dailyTaskData.AchieveValue2.ToString() + "级魂石";
                } else if (dailyTaskData.TaskAchieveType == TaskAchieveType.XiaoHaoItem) {
                    // AchieveValue2 here is the consumed item id that RefreshXiaoHaoTaskDatas
                    // copied from the first consume entry. The counter word is put in front so
                    // that template 33 reads as the amount, then the counter word, then the item
                    // name.
                    NewItemData itemInfo = DataManager.GetItemInfo(dailyTaskData.AchieveValue2);
                    temp = "个" + itemInfo.Name;
                }
            } else {
                // A matched card shows its name, passed through Common.GetNameByIp and wrapped in
                // double quotes.
                temp = string.Format("\"{0}\"", Common.GetNameByIp(card.Name));
            }
            try {
                // Only this format call is guarded. If it throws, the error is logged and the
                // method returns result, which is still empty at that point.
                result = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1, temp);
            } catch (Exception e) {
                PG.PGDebug.LogError(e.ToString());
                return result;
            }

        }
        //字符串替换2
        else if (Instance.TaskTitles[dailyTaskData.Id].Contains("{1}")) {
            // A generic two-placeholder template is filled with the raw AchieveValue1 and
            // AchieveValue2, with no name lookup. For example, id 32 becomes the count and then
            // the level.
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1, dailyTaskData.AchieveValue2);
        }

        else if (dailyTaskData.DailyTaskType == DailyTaskType.ChongZhiTask ||
            dailyTaskData.DailyTaskType == DailyTaskType.XinShouChongZhiTask ||
            dailyTaskData.DailyTaskType == DailyTaskType.ContinueChargeTask) {
            // The ChongZhi and XinShouChongZhi targets are amounts, so AchieveValue1 is turned
            // into a display money string with a unit. The template first goes through
            // LocalizationManager.HandLocalizationStr with the given keyword. ContinueCharge rows
            // whose id has a template were already handled by the earlier branch.
            string money = Singleton<ProxyLocalPay>.Instance.Convert2CurMoneyAddUnit(dailyTaskData.AchieveValue1);
            result = string.Format(Singleton<LocalizationManager>.Instance.HandLocalizationStr(Instance.TaskTitles[dailyTaskData.Id], "充值"),
                                        money);
        } else if (dailyTaskData.DailyTaskType == DailyTaskType.BigLiBaoTask) {
            result = dailyTaskData.Title;
        } else {
            // The fallback is a one-placeholder template filled with AchieveValue1. Templates
            // without any placeholder come out unchanged.
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1);
        }
        return result;
    }

    /// <summary>
    /// Fills a template by id alone. It uses two arguments when the template contains {1} and one
    /// otherwise. It reads TaskTitles without checking the key, so an unknown id throws
    /// KeyNotFoundException.
    /// </summary>
    private string GetTaskTitle2(DailyTaskData dailyTaskData)
    {
        string result = string.Empty;
        if (Instance.TaskTitles[dailyTaskData.Id].Contains("{1}")) {
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1, dailyTaskData.AchieveValue2);
        } else {
            result = string.Format(Instance.TaskTitles[dailyTaskData.Id], dailyTaskData.AchieveValue1);
        }
        return result;
    }

    /// <summary>
    /// 统计玩家日常任务数据
    /// </summary>
    /// <param name="systemType"></param>
    /// <param name="count"></param>
    public void UserStatisticsFight(SystemType systemType, int count = 1)
    {
        // Picks the statistic for the finished mode. A system type not listed below keeps the
        // initial WuLinWinCount.
        UserStatisticsType statisticsType = UserStatisticsType.WuLinWinCount;
        if (systemType == SystemType.JiFenShai) {
            statisticsType = UserStatisticsType.WuLinWinCount;
        } else if (systemType == SystemType.Level_FuBen) {
            statisticsType = UserStatisticsType.MaoXianWinCount;
        } else if (systemType == SystemType.EliteSystem) {
            statisticsType = UserStatisticsType.EliteWinCount;
        } else if (systemType == SystemType.JueDouChang) {
            statisticsType = UserStatisticsType.HuaShanWinCount;
        }

        // The buffer is cleared first, so it holds only the characters of this fight.
        _tempCharacterIds.Clear();
        // In Level_FuBen the lineup comes from the player's BattleCards. Zero entries are skipped
        // because they mark empty slots in the list.
        if (statisticsType == UserStatisticsType.MaoXianWinCount) {
            if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards != null) {
                for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; i++) {
                    if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i] != 0) {
                        _tempCharacterIds.Add(ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i]);
                    }
                }
            }
        } else {
            // Other modes read the current room and keep only nonzero character ids that belong to
            // the local player's UserId. Other players' characters in the same room are never
            // counted.
            if (ProxyRoom.Instance.RoomState != null && ProxyRoom.Instance.RoomState.RoomUserInfos != null) {
                for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++) {
                    for (int j = 0; j < ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId.Count; j++) {
                        if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId[j] != 0
                            && ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId == ProxyUser.Instance.UserId) {
                            _tempCharacterIds.Add(ProxyRoom.Instance.RoomState.RoomUserInfos[i].CharacterId[j]);
                        }
                    }
                }
            }
        }

        // Each fielded character adds count three ways: under its own id, under its card level
        // bucket, and under AllCharacter. For example, a lineup of two S cards and one A card with
        // count 1 gives +1 to each character id, +2 to ByCard_S, +1 to ByCard_A and +3 to
        // AllCharacter.
        for (int i = 0; i < _tempCharacterIds.Count; i++) {
            ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, _tempCharacterIds[i], TaskAchieveType.ByFixedCharacter);

            // A character id with no CardData still gets its per-character and AllCharacter
            // counts; only the level bucket is skipped.
            CardData tempCardData = Ex.GetObject(DataManager.CardData, _tempCharacterIds[i]);
            if (tempCardData != null) {
                if (tempCardData.Level == (int)CARD_LEVEL.S) {
                    ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, 0, TaskAchieveType.ByCard_S);
                } else if (tempCardData.Level == (int)CARD_LEVEL.A) {
                    ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, 0, TaskAchieveType.ByCard_A);
                } else if (tempCardData.Level == (int)CARD_LEVEL.B) {
                    ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, 0, TaskAchieveType.ByCard_B);
                } else if (tempCardData.Level == (int)CARD_LEVEL.C) {
                    ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, 0, TaskAchieveType.ByCard_C);
                }
            }
            ProxyUser.Instance.UserStatistics.AddStatistics(statisticsType, count, 0, TaskAchieveType.AllCharacter);
        }
    }

    /// <summary>
    /// Decides whether a row belongs to today's list. GetTaskDatasByType uses it to filter.
    /// </summary>
    public bool PassDate(DailyTaskData dailyTaskData)
    {
        // A Date of -1 marks a row with no date, which always passes, even before server time is
        // synced.
        if (dailyTaskData.Date == -1) {
            return true;
        }
        // Until ServerTime has synced, a dated row is hidden, because the local day could differ
        // from the server day.
        if (!ServerTime.Instance.syncTimeFlag) {
            return false;
        }
        // A dated row passes only on the exact day it carries, matched against
        // Common.GetStandardCurDay.
        _curDate = Common.GetStandardCurDay();
        if (dailyTaskData.Date == _curDate) {
            return true;
        }
        return false;
    } 


    /// <summary>消耗获得的日常任务列表专用需要每次清除</summary>
    public DailyTaskData CloneXiaoHaoTaskData
    {
        // Fetches template 33 on first use and removes it from the global list, so only clones
        // from RefreshXiaoHaoTaskDatas are ever listed.
        get
        {
            if (_cloneXiaoHaoTaskData == null) {
                _cloneXiaoHaoTaskData = DataManager.GetOneDailyTaskData(33);
                DataManager.DailyTaskData.Remove(_cloneXiaoHaoTaskData);
            }
            return _cloneXiaoHaoTaskData;
        }
    }
    public Dictionary<int, List<DailyTaskData>> XiaohaoTaskDatas
    {
        get { return _xiaohaoTaskDatas; }
    }
    /// <summary>
    /// Rebuilds the XiaoHao rows from RecServerControl.ConsumeGainActivity. It first removes every
    /// row added last time, so repeated calls never pile up duplicates.
    /// </summary>
    public void RefreshXiaoHaoTaskDatas()
    {
        foreach (var item in _xiaohaoTaskDatas) {
            for (int j = 0; j < item.Value.Count; j++) {
                if (DataManager.DailyTaskData.Contains(item.Value[j])) {
                    DataManager.DailyTaskData.Remove(item.Value[j]);
                }
            }
        }
        // Clearing comes before the null or empty check, so an empty server list leaves no XiaoHao
        // rows and no activity keys.
        _xiaohaoTaskDatas.Clear();

        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null ||
            ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0) {
            return;
        }

        for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; i++) {
            // The activity key is added even when the activity has no items, so callers still find
            // an empty list for it.
            if (!_xiaohaoTaskDatas.ContainsKey(ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id)) {
                _xiaohaoTaskDatas.Add(ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id, new List<DailyTaskData>());
            }
            if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem == null) {
                continue;
            }
            for (int j = 0; j < ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem.Count; j++) {
                ConsumeGainItem vItem = ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem[j];
                // Each ConsumeGainItem becomes a clone of template 33. The consume and gain
                // strings are parsed as ';'-separated entries of ':'-separated fields.
                DailyTaskData item = CloneXiaoHaoTaskData.Clone();
                List<NewItemStruct> consumeItemStruct = ExchangeItemData.ParseStrToNewItemStructList(vItem.ConsumeItem, ';', ':');
                List<NewItemStruct> gainItemList = ExchangeItemData.ParseStrToNewItemStructList(vItem.GainItem, ';', ':');
                // Only the first consume entry is used: its id becomes AchieveValue2, which
                // resolves the item name in the title, and its amount becomes AchieveValue1, the
                // target. An empty consume list would fail at index 0.
                item.AchieveValue2 = (int)consumeItemStruct[0].id;
                item.AchieveValue1 = (int)consumeItemStruct[0].num;
                // Gain entries fill the reward slots by position, up to five. An entry with id 0
                // or less leaves that slot as it was in the template, and entries after the fifth
                // are ignored.
                for (int k = 0; k < gainItemList.Count; k++) {
                    if (k == 0 && (int)gainItemList[k].id > 0) {
                        item.RewardId1 = (int)gainItemList[k].id;
                        item.RewardNum1 = (int)gainItemList[k].num;
                    } else if (k == 1 && (int)gainItemList[k].id > 0) {
                        item.RewardId2 = (int)gainItemList[k].id;
                        item.RewardNum2 = (int)gainItemList[k].num;
                    } else if (k == 2 && (int)gainItemList[k].id > 0) {
                        item.RewardId3 = (int)gainItemList[k].id;
                        item.RewardNum3 = (int)gainItemList[k].num;
                    } else if (k == 3 && (int)gainItemList[k].id > 0) {
                        item.RewardId4 = (int)gainItemList[k].id;
                        item.RewardNum4 = (int)gainItemList[k].num;
                    } else if (k == 4 && (int)gainItemList[k].id > 0) {
                        item.RewardId5 = (int)gainItemList[k].id;
                        item.RewardNum5 = (int)gainItemList[k].num;
                    }
                }
                // The row is recorded under its activity before it goes into the global list, so
                // the next refresh can remove it.
                _xiaohaoTaskDatas[ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id].Add(item);
                if (!DataManager.DailyTaskData.Contains(item)) {
                    DataManager.DailyTaskData.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Returns the template row for id 30, which stays null until one of the charge builders has
    /// run.
    /// </summary>
    public DailyTaskData GetCloneChongZhiTaskData()
    {
        return _cloneTaskData;
    }
    /// <summary>累计充值的日常任务列表专用需要每次清除</summary>
    public void CreateChongZhiTaskDatas()
    {
        // With no AccumulateChargeList entries the method returns before anything else, so the
        // earlier ChongZhi rows stay in the global list.
        if (ProxyUser.Instance.RecServerControl.AccumulateChargeList.Count <= 0) {
            return;
        }
        // Removes last time's ChongZhi rows by reference before adding new ones.
        if (_oldChongZhiTaskDatas.Count > 0) {
            for (int i = 0; i < _oldChongZhiTaskDatas.Count; i++) {
                if (DataManager.DailyTaskData.Contains(_oldChongZhiTaskDatas[i])) {
                    DataManager.DailyTaskData.Remove(_oldChongZhiTaskDatas[i]);
                }
            }
            _oldChongZhiTaskDatas.Clear();
        }

        AccumulateChargeActitivy temp = null;
        for (int i = 0, length = ProxyUser.Instance.RecServerControl.AccumulateChargeList.Count;
            i < length; i++) {
            temp = ProxyUser.Instance.RecServerControl.AccumulateChargeList[i];

            // Template 30 is fetched lazily here. XinShouChongZhi and ContinueCharge share the
            // same field, so whichever builder runs first fetches it.
            if (_cloneTaskData == null) {
                _cloneTaskData = DataManager.GetOneDailyTaskData(30);
                DataManager.DailyTaskData.Remove(_cloneTaskData);
            }

            List<XinShouChongZhiData> xinShouChongZhiDataList = Singleton<HuoDongXinShouChongZhiManager>.Instance.XinShouChongZhiDataList;
            for (int j = 0; j < temp.Awards.Count; j++) {
                // Skips an activity with id 0 or whose first award string is empty. The check is
                // on Awards[0] for every j, so one empty first entry skips the whole activity.
                if (temp.ActivityInfo.Id == 0 || temp.Awards.Count == 0 || string.IsNullOrEmpty(temp.Awards[0].Awards)) {
                    continue;
                }
                // One row per award tier: the target is that tier's ChargeNum, and AchieveValue2
                // is 0.
                DailyTaskData item = _cloneTaskData.Clone();
                item.TaskAchieveType = TaskAchieveType.ChongZhi;
                item.AchieveValue1 = (int)temp.Awards[j].ChargeNum;
                item.AchieveValue2 = 0;
                // The award string is split on ';' into reward entries; each entry is later split
                // on ':' into id and amount.
                string[] chongzhiStrArray = Util.GetStringArrayFromString( temp.Awards[j].Awards , ';');
                if (chongzhiStrArray == null || chongzhiStrArray.Length <= 0) {
                    return;
                }
                // The activity's CliID goes into AdditionalKey, so GetTaskDatasByType can return
                // the rows of one activity when a key is given.
                item.AdditionalKey = temp.ActivityInfo.CliID.ToString();
                // The reward ids are reset, so template rewards never leak into a tier that lists
                // fewer rewards.
                item.RewardId1 = 0;
                item.RewardId2 = 0;
                item.RewardId3 = 0;
                item.RewardId4 = 0;
                item.RewardId5 = 0;
                for (int k = 0; k < chongzhiStrArray.Length; k++) {
                    // An entry with fewer than two numbers is skipped, and its slot keeps the 0 id
                    // set above. Entries after the fifth are ignored.
                    int[] chongzhiSub = Util.GetIntArrayFromString(chongzhiStrArray[k], ':');

                    if (chongzhiSub != null && chongzhiSub.Length >= 2) {
                        if (k == 0)
                        {
                            item.RewardId1 = chongzhiSub[0];
                            item.RewardNum1 = chongzhiSub[1];
                        }
                        else if (k == 1)
                        {
                            item.RewardId2 = chongzhiSub[0];
                            item.RewardNum2 = chongzhiSub[1];
                        }
                        else if (k == 2)
                        {
                            item.RewardId3 = chongzhiSub[0];
                            item.RewardNum3 = chongzhiSub[1];
                        }
                        else if (k == 3)
                        {
                            item.RewardId4 = chongzhiSub[0];
                            item.RewardNum4 = chongzhiSub[1];
                        }
                        else if (k == 4)
                        {
                            item.RewardId5 = chongzhiSub[0];
                            item.RewardNum5 = chongzhiSub[1];
                        }
                    }
                }
                // Each built row goes both into the global list and into the tracking list, which
                // is what the next rebuild removes.
                DataManager.DailyTaskData.Add(item);
                _oldChongZhiTaskDatas.Add(item);
            }
        }
    }
    /// <summary>新手充值的日常任务列表专用需要每次清除</summary>
    public void CreateXinShouChongZhiTaskDatas()
    {
        // Unlike CreateChongZhiTaskDatas, this runs the removal step even when there is no new
        // data, so an empty source list clears the earlier rows.
        if (_cloneTaskData == null) {
            _cloneTaskData = DataManager.GetOneDailyTaskData(30);
            DataManager.DailyTaskData.Remove(_cloneTaskData);
        }

        if (_oldXinShouChongZhiTaskDatas.Count > 0) {
            for (int i = 0; i < _oldXinShouChongZhiTaskDatas.Count; i++) {
                if (DataManager.DailyTaskData.Contains(_oldXinShouChongZhiTaskDatas[i])) {
                    DataManager.DailyTaskData.Remove(_oldXinShouChongZhiTaskDatas[i]);
                }
            }
            _oldXinShouChongZhiTaskDatas.Clear();
        }

        List<XinShouChongZhiData> xinShouChongZhiDataList = Singleton<HuoDongXinShouChongZhiManager>.Instance.XinShouChongZhiDataList;
        if (xinShouChongZhiDataList != null) {
            for (int i = 0; i < xinShouChongZhiDataList.Count; i++) {
                XinShouChongZhiData temp = xinShouChongZhiDataList[i];
                DailyTaskData item = _cloneTaskData.Clone();
                // These rows are forced to id 31, so GetDailyTaskTitle uses template 31 and,
                // through the charge branch, shows AchieveValue1 as money.
                item.Id             = 31;
                item.DailyTaskType  = DailyTaskType.XinShouChongZhiTask;
                item.TaskAchieveType= TaskAchieveType.Normal;
                // The target and the first three reward pairs are copied straight from
                // XinShouChongZhiData. Slots 4 and 5 keep their values from the template.
                item.AchieveValue1  = temp.AchieveValue;
                item.AchieveValue2  = 0;
                item.RewardId1      = temp.RewardId1;
                item.RewardNum1     = temp.RewardNum1;
                item.RewardId2      = temp.RewardId2;
                item.RewardNum2     = temp.RewardNum2;
                item.RewardId3      = temp.RewardId3;
                item.RewardNum3     = temp.RewardNum3;
                DataManager.DailyTaskData.Add(item);
                _oldXinShouChongZhiTaskDatas.Add(item);
            }
        }
    }
    /// <summary>连续充值的日常任务列表专用需要每次清除</summary>
    public void CreateContinueChargeTaskDatas()
    {
        if (_cloneTaskData == null) {
            _cloneTaskData = DataManager.GetOneDailyTaskData(30);
            DataManager.DailyTaskData.Remove(_cloneTaskData);
        }

        // Earlier ContinueCharge rows are removed before the null check below, so a missing
        // activity list clears them.
        if (_oldContinueChargeTaskDatas.Count > 0) {
            for (int i = 0; i < _oldContinueChargeTaskDatas.Count; i++) {
                if (DataManager.DailyTaskData.Contains(_oldContinueChargeTaskDatas[i])) {
                    DataManager.DailyTaskData.Remove(_oldContinueChargeTaskDatas[i]);
                }
            }
            _oldContinueChargeTaskDatas.Clear();
        }


        // Each ContinueCharge activity gives one row per reward day plus an optional final row.
        // All of them share that activity's CliID as AdditionalKey.
        List<ContinueChargeActivity> datas = Singleton<HuoDongContinueChargeManager>.Instance.m_ContinueChargeActivitys;
        if (datas == null || datas.Count == 0) {
            return;
        }

        for (int i = 0; i < datas.Count; i++) {
            List<ContinueChargeItem> list = datas[i].m_RewardList;
            if (list != null) {
                ContinueChargeItem temp;
                for (int j = 0, len = list.Count; j < len; j++) {
                    temp = list[j];
                    DailyTaskData item = _cloneTaskData.Clone();
                    // The day is mapped to an id from 34 upward. For example, day 1 gives 34 and
                    // day 10 gives 43, the ten keys that Init adds for the day template.
                    item.Id = 34 + (temp.Dayth - 1);
                    item.DailyTaskType = DailyTaskType.ContinueChargeTask;
                    item.TaskAchieveType = TaskAchieveType.ContinueCharge;
                    item.AchieveValue1 = temp.ChargeNum;
                    item.AchieveValue2 = 0;
                    item.AdditionalKey = datas[i].ActivityInfo.CliID.ToString();
                    item.ProgressTitle = "充值金额";
                    // Level is stored as 10 - Dayth, and GetDailyTaskTitle turns it back with 10 -
                    // Level to show the day number. Day 3 stores Level 7.
                    item.Level = 10 - temp.Dayth;

                    // The reward text is split on ';' and ':' into a flat array that is read as
                    // alternating id and amount.
                    int[] rewrad = Singleton<SplitUtils>.Instance.SplitToIntArr2(temp.Rewards, ';', ':');
                    List<int> lstReward = new List<int>();
                    lstReward.AddRange(rewrad);
                    // Pads the list to at least six numbers, so the first three pairs can always
                    // be read. For example, four numbers [a, b, c, d] get two zeros, and slot 3
                    // becomes id 0 with amount 0.
                    for (int index = 0, max = 6 - lstReward.Count; index < max; index++) {
                        lstReward.Add(0);
                    }

                    item.RewardId1 = lstReward[0];
                    item.RewardNum1 = lstReward[1];
                    item.RewardId2 = lstReward[2];
                    item.RewardNum2 = lstReward[3];
                    item.RewardId3 = lstReward[4];
                    item.RewardNum3 = lstReward[5];
                    // Slots 4 and 5 are filled only when the list holds more than 6 or more than 8
                    // numbers; otherwise they keep their template values.
                    if (lstReward.Count > 6) {
                        item.RewardId4 = lstReward[6];
                        item.RewardNum4 = lstReward[7];
                    }
                    if (lstReward.Count > 8) {
                        item.RewardId5 = lstReward[8];
                        item.RewardNum5 = lstReward[9];
                    }

                    DataManager.DailyTaskData.Add(item);
                    _oldContinueChargeTaskDatas.Add(item);
                }
            }
            // 以下是服务器的最终奖励
            ContinueChargeFinalItem item1 = Singleton<HuoDongContinueChargeManager>.Instance.m_ContinueChargeActivitys[i].m_FinalReward;
            // The final reward is built only when it has reward text and a nonzero TotalDays,
            // which becomes the target.
            if (item1 != null && !string.IsNullOrEmpty(item1.Rewards) && item1.TotalDays != 0) {
                DailyTaskData item = _cloneTaskData.Clone();
                // Id 44 picks the fixed final title. Level 10 makes the day formula give 0, which
                // that template does not show.
                item.Id = 44;
                item.DailyTaskType = DailyTaskType.ContinueChargeTask;
                item.TaskAchieveType = TaskAchieveType.ContinueChargeFinal;
                item.AchieveValue1 = item1.TotalDays;
                item.AchieveValue2 = 0;
                item.AdditionalKey = datas[i].ActivityInfo.CliID.ToString() ;
                item.ProgressTitle = "充值天数";
                item.Level = 10;
                int[] rewrad = Singleton<SplitUtils>.Instance.SplitToIntArr2(item1.Rewards, ';', ':');
                List<int> lstReward = new List<int>();
                lstReward.AddRange(rewrad);
                for (int index = 0, max = 6 - lstReward.Count; index < max; index++) {
                    lstReward.Add(0);
                }

                item.RewardId1 = lstReward[0];
                item.RewardNum1 = lstReward[1];
                item.RewardId2 = lstReward[2];
                item.RewardNum2 = lstReward[3];
                item.RewardId3 = lstReward[4];
                item.RewardNum3 = lstReward[5];
                if (lstReward.Count > 6) {
                    item.RewardId4 = lstReward[6];
                    item.RewardNum4 = lstReward[7];
                }
                if (lstReward.Count > 8) {
                    item.RewardId5 = lstReward[8];
                    item.RewardNum5 = lstReward[9];
                }
                DataManager.DailyTaskData.Add(item);
                _oldContinueChargeTaskDatas.Add(item);
            }
        }
    }

    public void CreateZhaoMuTaskDatas()
    {
        // Template 60 is fetched once and removed from the global list; later calls only clone it.
        if (_cloneZhaoMuTaskData == null)
        {
            _cloneZhaoMuTaskData = DataManager.GetOneDailyTaskData(60);
            DataManager.DailyTaskData.Remove(_cloneZhaoMuTaskData);
        }

        if (_ZhaoMuTaskDatas.Count > 0)
        {
            for (int i = 0; i < _ZhaoMuTaskDatas.Count; i++)
            {
                if (DataManager.DailyTaskData.Contains(_ZhaoMuTaskDatas[i]))
                {
                    DataManager.DailyTaskData.Remove(_ZhaoMuTaskDatas[i]);
                }
            }
            _ZhaoMuTaskDatas.Clear();
        }

        NewLotteryActivity datas = Singleton<HuoDongZhaoMuManager>.Instance.m_ZhaoMuActivitys;
        // A null activity, or one with no integral reward items, leaves no ZhaoMu rows, because
        // the old rows are already removed above.
        if (datas == null || datas.LotteryIntegralRewardItems.Count == 0)
        {
            return;
        }

        NewLotteryRewardItem temp;
        for (int i = 0, length = datas.LotteryIntegralRewardItems.Count;
            i < length; i++)
        {
            temp = datas.LotteryIntegralRewardItems[i];
            DailyTaskData item = _cloneZhaoMuTaskData.Clone();
            // Each reward item becomes a row with id 60. Its target is the item's Count, which
            // template 60 shows as {0}.
            item.Id = 60;
            item.DailyTaskType = DailyTaskType.ZhaoMuTask;
            item.TaskAchieveType = TaskAchieveType.ZhaoMu;
            item.AchieveValue1 = temp.Count;
            item.AchieveValue2 = 0;
            item.ProgressTitle = "进度:";
            // Level is stored as 10 - item Id.
            item.Level = 10 - temp.Id;
            // AdditionalKey is empty, so these rows are found only through the no-key path of
            // GetTaskDatasByType.
            item.AdditionalKey = string.Empty;

            // ZhaoMu rewards use '|' and ';' as separators instead of the ';' and ':' used by
            // ContinueCharge. The result is still read as id and amount pairs and padded to six
            // numbers.
            int[] rewrad = Singleton<SplitUtils>.Instance.SplitToIntArr2(temp.Rewards, '|', ';');
            List<int> lstReward = new List<int>();
            lstReward.AddRange(rewrad);
            for (int index = 0, max = 6 - lstReward.Count; index < max; index++)
            {
                lstReward.Add(0);
            }

            item.RewardId1 = lstReward[0];
            item.RewardNum1 = lstReward[1];
            item.RewardId2 = lstReward[2];
            item.RewardNum2 = lstReward[3];
            item.RewardId3 = lstReward[4];
            item.RewardNum3 = lstReward[5];
            if (lstReward.Count > 6)
            {
                item.RewardId4 = lstReward[6];
                item.RewardNum4 = lstReward[7];
            }
            if (lstReward.Count > 8)
            {
                item.RewardId5 = lstReward[8];
                item.RewardNum5 = lstReward[9];
            }

            DataManager.DailyTaskData.Add(item);
            _ZhaoMuTaskDatas.Add(item);
        }
    }

    public void CreateBigLiBaoTaskDatas()
    {
        // Template 61 is fetched once. Id 61 has no entry in TaskTitles, so these rows show the
        // Title set below.
        if (_cloneBigLiBaoTaskData == null)
        {
            _cloneBigLiBaoTaskData = DataManager.GetOneDailyTaskData(61);
            DataManager.DailyTaskData.Remove(_cloneBigLiBaoTaskData);
        }

        if (_BigLiBaoTaskDatas.Count > 0)
        {
            for (int i = 0; i < _BigLiBaoTaskDatas.Count; i++)
            {
                if (DataManager.DailyTaskData.Contains(_BigLiBaoTaskDatas[i]))
                {
                    DataManager.DailyTaskData.Remove(_BigLiBaoTaskDatas[i]);
                }
            }
            _BigLiBaoTaskDatas.Clear();
        }

        BigLiBaoActivity datas = Singleton<HuoDongBigLiBaoManager>.Instance.m_BigLiBaoActivitys;
        // A null activity or an empty reward list stops here, after the old rows were removed.
        if (datas == null || datas.BigLiBaoRewardItems.Count == 0)
        {
            return;
        }

        BigLiBaoRewardItem temp;
        for (int i = 0, length = datas.BigLiBaoRewardItems.Count;
            i < length; i++)
        {
            temp = datas.BigLiBaoRewardItems[i];
            DailyTaskData item = _cloneBigLiBaoTaskData.Clone();
             item.Id = 61;
            // The item description becomes the row Title, which GetDailyTaskTitle shows as is,
            // because id 61 has no template.
            item.Title = temp.Description;
            item.DailyTaskType = DailyTaskType.BigLiBaoTask;
            item.TaskAchieveType = TaskAchieveType.BigLiBao;
            item.AchieveValue1 = temp.Count;
            item.AchieveValue2 = 0;
            // type 0 and any other value choose between the two progress labels.
            item.ProgressTitle = temp.type == 0  ? "每天购买次数" : "剩余购买次数";
            // Level is 20 - item Id. GetDailyTaskItemStateType uses this Level as the key into
            // BigLiBaoItemdic, so the two must stay in step.
            item.Level = 20 - temp.Id;
            // AdditionalKey stores type and BuyId joined by '|'.
            item.AdditionalKey = temp.type.ToString() + "|" + temp.BuyId.ToString();

            // true and false in the reward text are replaced with 1 and 0 before the split, so
            // each reward is three integers: id, amount and switch.
            int[] rewrad = Singleton<SplitUtils>.Instance.SplitToIntArr3(temp.Rewards.Replace("false", "0").Replace("true", "1"), '|', ';');
            List<int> lstReward = new List<int>();
            lstReward.AddRange(rewrad);
            // Pads the list to at least fifteen numbers, so all five triples can be read. A
            // two-reward list of six numbers gets nine zeros, and slots 3 to 5 become id 0 with
            // their switch off.
            for (int index = 0, max = 15 - lstReward.Count; index < max; index++)
            {
                lstReward.Add(0);
            }

            item.RewardId1 = lstReward[0];
            item.RewardNum1 = lstReward[1];
            // A switch is on only when its number is exactly 1.
            item.Switch1 =  lstReward[2] == 1? true : false;
            item.RewardId2 = lstReward[3];
            item.RewardNum2 = lstReward[4];
            item.Switch2 = lstReward[5] == 1 ? true : false;
            item.RewardId3 = lstReward[6];
            item.RewardNum3 = lstReward[7];
            item.Switch3 = lstReward[8] == 1 ? true : false;
            item.RewardId4 = lstReward[9];
            item.RewardNum4 = lstReward[10];
            item.Switch4 = lstReward[11] == 1 ? true : false;
            item.RewardId5 = lstReward[12];
            item.RewardNum5 = lstReward[13];
            item.Switch5 = lstReward[14] == 1 ? true : false;
            DataManager.DailyTaskData.Add(item);
            _BigLiBaoTaskDatas.Add(item);
        }
    }


    public DailyTaskData OriginCurVipAwardsTaskData
    {
        get { return _originCurVipAwardsTaskData; }
    }
    //原始数据拷贝
    public void CreateVipDailyAwardsTaskDatas()
    {
        List<Vector2> list = new List<Vector2>();
        // The template is fetched and then removed on every call. When the table has no id 50 row,
        // the current-level award is skipped and the next-level part still runs.
        _originCurVipAwardsTaskData = DataManager.GetOneDailyTaskData(50);
        DataManager.DailyTaskData.Remove(_originCurVipAwardsTaskData);
        if (_originCurVipAwardsTaskData != null) {
            // Rewards come from the VipData row whose Id equals the current VIP level.
            int curVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
            list = GetVipDailyAwardsByVipLv(curVipLv);

            DailyTaskData item = _originCurVipAwardsTaskData.Clone();
            item.Id = 50;
            item.DailyTaskType = DailyTaskType.MeiRiTask;
            item.TaskAchieveType = TaskAchieveType.CurVipDailyAward;
            // The target is 1. The state does not depend on it, because GetDailyTaskItemStateType
            // returns CanGet for unclaimed CurVipDailyAward rows.
            item.AchieveValue1 = 1;
            item.AchieveValue2 = 0;

            // Each Vector2 is read as x = reward id and y = amount. The float values are cast to
            // int, and missing entries zero their slot.
            if (list.Count > 0) {
                item.RewardId1 = (int)list[0].x;
                item.RewardNum1 = (int)list[0].y;
            } else {
                item.RewardId1 = 0;
                item.RewardNum1 = 0;
            }
            if (list.Count > 1) {
                item.RewardId2 = (int)list[1].x;
                item.RewardNum2 = (int)list[1].y;
            } else {
                item.RewardId2 = 0;
                item.RewardNum2 = 0;
            }
            if (list.Count > 2) {
                item.RewardId3 = (int)list[2].x;
                item.RewardNum3 = (int)list[2].y;
            } else {
                item.RewardId3 = 0;
                item.RewardNum3 = 0;
            }
            if (list.Count > 3) {
                item.RewardId4 = (int)list[3].x;
                item.RewardNum4 = (int)list[3].y;
            } else {
                item.RewardId4 = 0;
                item.RewardNum4 = 0;
            }
            if (list.Count > 4) {
                item.RewardId5 = (int)list[4].x;
                item.RewardNum5 = (int)list[4].y;
            } else {
                item.RewardId5 = 0;
                item.RewardNum5 = 0;
            }

            DataManager.DailyTaskData.Add(item);
            // Stores progress 1 under this row's progress key, which marks the award as complete
            // for today.
            PlayerPrefsUtil.SetInt(
                PlayerPrefsEnum.DVal.ToString() + "_" + Common.GetDailyTaskProgressKey(item), 1);
        }


        // The next-level award comes from VipData with Id current level + 1.
        _originNextVipAwardsTaskData = DataManager.GetOneDailyTaskData(51);
        DataManager.DailyTaskData.Remove(_originNextVipAwardsTaskData);
        if (_originNextVipAwardsTaskData != null) {
            int nextVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
            list = GetVipDailyAwardsByVipLv(nextVipLv + 1);
            // When the next level has no rewards, for example above the highest level, no
            // next-level row is added and no progress is stored.
            if (list.Count == 0) {
                return;
            }

            DailyTaskData item = _originNextVipAwardsTaskData.Clone();
            item.Id = 51;
            item.DailyTaskType = DailyTaskType.MeiRiTask;
            item.TaskAchieveType = TaskAchieveType.NextVipDailyAward;
            item.AchieveValue1 = 1;
            item.AchieveValue2 = 0;
            if (list.Count > 0) {
                item.RewardId1 = (int)list[0].x;
                item.RewardNum1 = (int)list[0].y;
            } else {
                item.RewardId1 = 0;
                item.RewardNum1 = 0;
            }
            if (list.Count > 1) {
                item.RewardId2 = (int)list[1].x;
                item.RewardNum2 = (int)list[1].y;
            } else {
                item.RewardId2 = 0;
                item.RewardNum2 = 0;
            }
            if (list.Count > 2) {
                item.RewardId3 = (int)list[2].x;
                item.RewardNum3 = (int)list[2].y;
            } else {
                item.RewardId3 = 0;
                item.RewardNum3 = 0;
            }
            if (list.Count > 3) {
                item.RewardId4 = (int)list[3].x;
                item.RewardNum4 = (int)list[3].y;
            } else {
                item.RewardId4 = 0;
                item.RewardNum4 = 0;
            }
            if (list.Count > 4) {
                item.RewardId5 = (int)list[4].x;
                item.RewardNum5 = (int)list[4].y;
            } else {
                item.RewardId5 = 0;
                item.RewardNum5 = 0;
            }

            DataManager.DailyTaskData.Add(item);
            // Progress 0 is stored for the next-level row; its state is NeedToDo in any case.
            PlayerPrefsUtil.SetInt(
                PlayerPrefsEnum.DVal.ToString() + "_" + Common.GetDailyTaskProgressKey(item), 0);
        }
    }
    /// <summary>
    /// Finds the VipData row by linear search on Id. A missing level or an empty VipDailyAwards
    /// string gives an empty list, never null.
    /// </summary>
    public List<Vector2> GetVipDailyAwardsByVipLv(int vipLv)
    {
        List<Vector2> list = new List<Vector2>();;
        VipData vipData = null;
        foreach (VipData item in DataManager.VipData) {
            if (item.Id == vipLv) {
                vipData = item;
                break;
            }
        }

        if (vipData != null) {
            string vipDailyAwardsStr = vipData.VipDailyAwards;
            if (!string.IsNullOrEmpty(vipDailyAwardsStr)) {
                // The award text is parsed with '|' and ';'. Each Vector2 holds the reward id in x
                // and the amount in y.
                list = Common.GetRewardItemsByStr(vipDailyAwardsStr, '|', ';');
            }
        }
        return list;
    }

    public void GetTaskDatasByType(DailyTaskType dailyTaskType, ref List< DailyTaskData> dailyTaskDatas, int otherParam, string additionalKey = "")
    {
        // Without a key, rows are filtered by type and date, and optionally by AchieveValue2.
        // Results are appended, so the caller must clear the list first if needed.
        if (string.IsNullOrEmpty(additionalKey)) {
            foreach (DailyTaskData item in DataManager.DailyTaskData) {
                if (item.DailyTaskType == dailyTaskType && PassDate(item)) {
                    // otherParam -1 turns off the AchieveValue2 filter. Any other value keeps only
                    // rows whose AchieveValue2 equals it, such as a ConsumeGain activity's item
                    // id.
                    if (otherParam == -1) {
                        dailyTaskDatas.Add(item);
                    } else if (item.AchieveValue2 == otherParam) {
                        dailyTaskDatas.Add(item);
                    }
                }
            }
        } else {
            foreach (DailyTaskData item in DataManager.DailyTaskData) {
                // With a key, otherParam is ignored and rows must match AdditionalKey exactly, for
                // example one charge activity's CliID string.
                if (item.DailyTaskType == dailyTaskType && PassDate(item) && item.AdditionalKey.Equals(additionalKey)) {
                    dailyTaskDatas.Add(item);
                }
            }
        }
    }

    //用户统计数据
    public Dictionary<TaskAchieveType, int> GetCardUserStatistics()
    {
        // Counts owned cards into star, level and AllCharacter buckets under the same
        // TaskAchieveType keys that GetDailyTaskTitle formats.
        Dictionary<TaskAchieveType, int> cardCounts = new Dictionary<TaskAchieveType, int>();

        // Cards with no CardData are skipped completely and add to no bucket.
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards) {
            CardData cardData = Ex.GetObject(DataManager.CardData, item.Key);
            if (cardData == null) {
                continue;
            }

            TaskAchieveType taskAchieveType = TaskAchieveType.None;
            // The shown star is the stored value plus CardStarShowAdd. For example, 2 + 1 gives
            // ByCard_3Star. A sum outside 1 to 5 adds to no star bucket, but the card still counts
            // for its level and for AllCharacter.
            if (item.Value + cardData.CardStarShowAdd == 1) {
                taskAchieveType = TaskAchieveType.ByCard_1Star;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (item.Value + cardData.CardStarShowAdd == 2) {
                taskAchieveType = TaskAchieveType.ByCard_2Star;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (item.Value + cardData.CardStarShowAdd == 3) {
                taskAchieveType = TaskAchieveType.ByCard_3Star;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (item.Value + cardData.CardStarShowAdd == 4) {
                taskAchieveType = TaskAchieveType.ByCard_4Star;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (item.Value + cardData.CardStarShowAdd == 5) {
                taskAchieveType = TaskAchieveType.ByCard_5Star;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            }
            if (cardData.Level == (int)CARD_LEVEL.S) {
                taskAchieveType = TaskAchieveType.ByCard_S;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (cardData.Level == (int)CARD_LEVEL.A) {
                taskAchieveType = TaskAchieveType.ByCard_A;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            }else if (cardData.Level == (int)CARD_LEVEL.B) {
                taskAchieveType = TaskAchieveType.ByCard_B;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            } else if (cardData.Level == (int)CARD_LEVEL.C) {
                taskAchieveType = TaskAchieveType.ByCard_C;
                _addCardToUserStatics(cardCounts, taskAchieveType);
            }
            // Every card that has CardData adds one to AllCharacter, whatever its star or level.
            taskAchieveType = TaskAchieveType.AllCharacter;
            _addCardToUserStatics(cardCounts, taskAchieveType);
        }
        return cardCounts;
    }

    /// <summary>
    /// Increments a bucket and creates it at 0 on first use, so absent keys mean no cards.
    /// </summary>
    private void _addCardToUserStatics(Dictionary<TaskAchieveType, int> cardCounts, TaskAchieveType type)
    {
        if (!cardCounts.ContainsKey(type)) {
            cardCounts.Add(type, 0);
        }
        cardCounts[type]++;
    }

    /// <summary>添加武学品质日常统计数据</summary>
    public void AddWuGongQualityStatistics()
    {
        // Does nothing when the player has no WuGong entries, so no GetWuGong statistics are
        // pushed at all.
        if (ProxyUser.Instance.RecLogin.UserInfo.WuGong != null
         && ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count > 0) {
            Dictionary<QUALITY_EMUM, int> qualityAndCount = new Dictionary<QUALITY_EMUM, int>();
            foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.WuGong) {
                WuGongData wuGongData = Ex.GetObject(DataManager.WuGongData, item.Key);
                // The quality of each owned WuGong is looked up from its data row and tallied.
                if (!qualityAndCount.ContainsKey((QUALITY_EMUM)wuGongData.Quality)) {
                    qualityAndCount.Add((QUALITY_EMUM)wuGongData.Quality, 0);
                }
                qualityAndCount[(QUALITY_EMUM)wuGongData.Quality]++;
            }
            // This takes the stored count of the purple quality, the number of purple skills owned.
            int purpleCount = 0;
            foreach (var item in qualityAndCount)
            {
                if (item.Key == QUALITY_EMUM.QUALITY_PUREPLE) {
                    purpleCount += item.Value;
                }
                // Pushes each quality's count with the quality as key, matching the AchieveValue2
                // that WuXueColor titles use.
                ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.GetWuGong,
                        item.Value, (int)item.Key, TaskAchieveType.WuXueColor, true);
            }
            // The total owned count is pushed under key 0. GetDailyTaskTitle shows rows with
            // AchieveValue2 0 with the generic label only.
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.GetWuGong,
                ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count, 0, TaskAchieveType.WuXueColor, true);
            // Sends the purple count to the seven-day statistics, which are kept separate from the
            // daily ones.
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetZiSeWuGon, purpleCount, false);
        }
    }

    /// <summary> 添加魂石相关日常统计数据 </summary>
    public void AddLvHunShiStatistics()
    {
        // The WuGong part runs only when the player owns some WuGong. The equip part below is
        // gated on its own list.
        if (ProxyUser.Instance.RecLogin.UserInfo.WuGong != null
          && ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count > 0)
        {
            Dictionary<int/*lv*/, int/*count*/> lvAndUnUsedHunShiCount = new Dictionary<int, int>();
            foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.UnUsedHunShiInfosDic)
            {
                foreach (var cItem in item.Value)
                {
                    // Unused HunShi are stored by outer key and inner key and resolved through
                    // GetHunShiDataByTypeAndExp. Entries with no data row are skipped.
                    HunShiData data = DataManager.GetHunShiDataByTypeAndExp(item.Key, cItem.Key);
                    if (data == null) {
                        continue;
                    }
                    if (!lvAndUnUsedHunShiCount.ContainsKey(data.Level))
                    {
                        lvAndUnUsedHunShiCount[data.Level] = 0;
                    }
                    lvAndUnUsedHunShiCount[data.Level]++;
                }
            }

            // Per-level counts of used HunShi whose decoded id belongs to WuXueSystem. Only this
            // dictionary feeds the level-4 seven-day count.
            Dictionary<int/*可以装备护甲的魂石等级*/, int/*count*/> lvEquipAndUsedHunShiCount = new Dictionary<int, int>();
            foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos)
            {
                HunShiData data = DataManager.GetHunShiDataByHunShiInfo(item.Value);
                if (data == null) {
                    continue;
                }
                // Used HunShi are also added to lvAndUnUsedHunShiCount, so the per-level totals
                // pushed below cover both unused and used stones.
                if (!lvAndUnUsedHunShiCount.ContainsKey(data.Level))
                {
                    lvAndUnUsedHunShiCount.Add(data.Level, 0);
                }
                lvAndUnUsedHunShiCount[data.Level]++;

                
                // HunShiInfo.DecodeID gives a tuple whose Item1 is the system the stone is set in.
                if (HunShiInfo.DecodeID(item.Value.Id).Item1 == SystemType.WuXueSystem)
                {
                    if (!lvEquipAndUsedHunShiCount.ContainsKey(data.Level)) {
                        lvEquipAndUsedHunShiCount.Add(data.Level, 0);
                    }
                    lvEquipAndUsedHunShiCount[data.Level]++;
                }
            }
            // Sums the counts of WuXueSystem stones at level 4 or higher. For example, {3:2, 4:1,
            // 5:2} gives 3.
            int count = 0;
            foreach (var item in lvEquipAndUsedHunShiCount) {
                if (item.Key >= 4) {
                    count += item.Value;
                }
            }
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WuGongKeYing4BaoShiCount, count, false);

            // Pushes one GetLvHunShi value per level, with the level as key, to match LvHunShi
            // rows whose AchieveValue2 is the level.
            foreach (var item in lvAndUnUsedHunShiCount)
            {
                ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.GetLvHunShi,
                    item.Value, item.Key, TaskAchieveType.LvHunShi, true);
            }
        }

        // Recounts used HunShi for EquipSystem alone. This is gated on owning Equip, not WuGong,
        // so it runs even when the part above was skipped.
        if (ProxyUser.Instance.RecLogin.UserInfo.Equip != null && ProxyUser.Instance.RecLogin.UserInfo.Equip.Count > 0) {
            Dictionary<int/*可以装备护甲的魂石等级*/, int/*count*/> lvEquipAndUsedHunShiCount = new Dictionary<int, int>();
            foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos) {
                HunShiData data = DataManager.GetHunShiDataByHunShiInfo(item.Value);
                if (data == null) {
                    continue;
                }

                if (HunShiInfo.DecodeID(item.Value.Id).Item1 == SystemType.EquipSystem) {
                    if (!lvEquipAndUsedHunShiCount.ContainsKey(data.Level)) {
                        lvEquipAndUsedHunShiCount.Add(data.Level, 0);
                    }
                    lvEquipAndUsedHunShiCount[data.Level]++;
                }
            }
            // Two thresholds on the same tallies. For example, {2:1, 3:2, 4:1} gives count 4 for
            // level 2 or higher and count1 3 for level 3 or higher.
            int count = 0;
            int count1 = 0;
            foreach (var item in lvEquipAndUsedHunShiCount) {
                if (item.Key >= 2) {
                    count += item.Value;
                }
                if (item.Key >= 3) {
                    count1 += item.Value;
                }
            }
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.EquipKeYing2BaoShiCount, count, false);
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.EquipKeYing3BaoShiCount, count1, false);
        }
    }
}

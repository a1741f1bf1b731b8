/*
 * Tracks consecutive-day charge activities. Progress for each activity lives in
 * UserInfo.ContinueChargeInfoDic, keyed by CliID, as a count of claimed days plus the last claim
 * time. OnAddConsumption adds spending to the counter for the next unclaimed day and sends a claim
 * request once that day's target is met; the claim response then raises the count. The reset
 * response clears progress for each activity whose Id is missing from the list saved in player
 * prefs, then saves the current Id list. AddListener must have run for either response to be
 * handled.
 */
using System.Collections.Generic;
using PG;
using System.Text;
using Broadcast;

/// <summary>
/// 活动充充值数据管理
/// </summary>
public class HuoDongContinueChargeManager : Singleton<HuoDongContinueChargeManager>
{
    /// <summary>
    /// Read by IsInActivityTime and GetChargeItemByDayth. Nothing in this class adds to it.
    /// </summary>
    public List<ContinueChargeActivity> m_ContinueChargeActivitys = new List<ContinueChargeActivity>();
    public bool m_CheckClearOnLogin;
    public bool m_NeedClearOnLogin;
    /// <summary>
    /// Only one pending request is remembered. A response updates the index of the request that
    /// was sent.
    /// </summary>
    private int achieveActIndex;
    public override void Init()
    {

    }

    public void AddListener()
    {
        // Routes the claim and reset responses to their handlers. ReleaseListener removes the same
        // two delegates.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK.ToString(), _OnReqAchieveContinueTask);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_RESET.ToString(), _OnContinueChargeReset);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK.ToString(), _OnReqAchieveContinueTask);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_RESET.ToString(), _OnContinueChargeReset);
    }

    /// <summary>
    /// 添加huodong活动数据
    /// </summary>
    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        // Result comes from HuoDongManager, given the server's activity list, the activity and
        // task hud types, the panel name and the red-point type.
        return HuoDongManager.instance.AddActivityData_Multi<HuoDongContinueChargePanel, ContinueChargeActivity>(hudHuoDong, ProxyUser.Instance.RecServerControl.ContinueChargeActivityList, (int)HudType.ContinueChargeHud, (int)HudType.ContinueChargeTaskHud, "ContinueChargeTaskPanel", RedPointType.活动_连续充值);
    }

    public bool IsInActivityTime(ContinueChargeActivity continueChargeActivity)
    {
        // Returns false while the manager's list is empty, whatever the argument's times.
        if (m_ContinueChargeActivitys == null || m_ContinueChargeActivitys.Count == 0)
        {
            return false;
        }
        return HuoDongManager.instance.IsActivityInTime(continueChargeActivity.ActivityInfo.StartTime, continueChargeActivity.ActivityInfo.EndTime);
    }

    /// <summary>
    /// 获取第几天的充值档
    /// </summary>
    public ContinueChargeItem GetChargeItemByDayth(int actIndex, int dayth)
    {
        if (m_ContinueChargeActivitys == null || m_ContinueChargeActivitys.Count == 0)
        {
            return null;
        }
        ContinueChargeItem temp = null;
        // Finds the activity by CliID, then the first reward item with the wanted Dayth. For
        // example, actIndex 1 and dayth 3 return the day-3 item of the activity with CliID 1, or
        // null when there is none.
        for (int i = 0; i < m_ContinueChargeActivitys.Count; i++)
        {
            if (m_ContinueChargeActivitys[i].ActivityInfo.CliID == actIndex)
            {
                for (int j = 0, count = m_ContinueChargeActivitys[i].m_RewardList.Count; j < count; j++)
                {
                    temp = m_ContinueChargeActivitys[i].m_RewardList[j];
                    if (temp.Dayth == dayth)
                    {
                        return temp;
                    }
                }
            }
        }
        return null;
    }

    public int GetHasChargeNumByDayth(DailyTaskData taskData)
    {
        // The prefs key is the DVal name, an underscore, then Common's progress key for the task.
        // A missing key reads as 0.
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.DVal.ToString() + "_" + Common.GetDailyTaskProgressKey(taskData), 0);
    }

    /// <summary>
    /// 增加消费
    /// </summary>
    public void OnAddConsumption(int addCostMoney)
    {
        // Each saved activity is handled on its own. One whose last claim is not on another day is
        // skipped.
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.ContinueChargeInfoDic)//遍历存储的活动
        {
            int actIndexKey = item.Key;
            ContinueChargeSaveInfo value = item.Value;
            if (Common.IsReallyAnotherDay(value.LastAchieveTime))
            {
                // The counter index is ContinueCharge1 plus the days already claimed. With
                // HasAchievedCount 2, the money goes to ContinueCharge3, the third day's counter.
                ProxyUser.Instance.UserStatistics.AddStatistics((UserStatisticsType)((int)(UserStatisticsType.ContinueCharge1 + value.HasAchievedCount)), addCostMoney, 0, TaskAchieveType.ContinueCharge, false, null, actIndexKey.ToString());
                // The next day to claim is HasAchievedCount + 1. If the activity has no item for
                // that day, the case is logged and skipped.
                ContinueChargeItem currItem = GetChargeItemByDayth(actIndexKey, value.HasAchievedCount + 1);
                if (currItem == null)
                {
                    PGDebug.LogError("chargeItem is null");
                    continue;
                }
                // Rebuilds the same index from Dayth: Dayth 3 gives ContinueCharge1 + 2, which
                // matches the counter added to above.
                int b = (int)UserStatisticsType.ContinueCharge1 + (currItem.Dayth - 1);
                DailyTaskData copyData = DataManager.GetDailyTaskDataById(b, TaskAchieveType.ContinueCharge, 0, currItem.ChargeNum, actIndexKey.ToString());
                int hasChargeNum = GetHasChargeNumByDayth(copyData);
                // When stored progress reaches the day's ChargeNum, say 30 of 30, a claim is
                // requested. The count only moves when the response arrives.
                if (hasChargeNum >= currItem.ChargeNum)
                {
                    ReqAchieveContinueTask(actIndexKey);
                }
            }
        }
    }

    public int GetStatistics_ContinueFinal(DailyTaskData dailyTaskData)
    {
        if (dailyTaskData == null)
        {
            PGDebug.LogError("数据不能为空");
            return 0;
        }
        // Only final-reward tasks are accepted. Other types log an error and return 0.
        if (dailyTaskData.TaskAchieveType != TaskAchieveType.ContinueChargeFinal)
        {
            PGDebug.LogError("类型必须为TaskAchieveType.ContinueChargeFinal");
            return 0;
        }
        int tmpActIndex = 0;
        // A non-numeric AdditionalKey leaves the index at 0, which is then looked up like any
        // other.
        int.TryParse(dailyTaskData.AdditionalKey, out tmpActIndex);
        ContinueChargeSaveInfo tmpSaveInfo = null;
        if (ProxyUser.Instance.RecLogin.UserInfo.ContinueChargeInfoDic.TryGetValue(tmpActIndex, out tmpSaveInfo))
        {
            // Result is the number of days claimed so far for that activity.
            return tmpSaveInfo.HasAchievedCount;
        }
        else
        {
            PGDebug.LogError("不存在这个活动");
        }
        return 0;
    }

    /// <summary>
    /// 发送请求，连续充值任务领取成功
    /// </summary>
    public void ReqAchieveContinueTask(int actIndex)
    {
        // A claim is not sent while another is on its way, so that one's index is kept.
        if (ReqWebBase.RequestingMsgTypes.Contains(WEB_MSG_TYPE.REQ_CONTINUE_CHARGE_ACHIEVE_TASK))
        {
            return;
        }
        ReqContinueChargeActivity requestData = new ReqContinueChargeActivity();
        requestData.ActIndex = actIndex;
        // Stored before sending so that the response handler knows which activity to advance.
        achieveActIndex = actIndex;
        requestData.HttpRequest();
    }
    private void _OnReqAchieveContinueTask(RecWebBase msg)
    {
        // Advances only ProxyUser's copy, using the index remembered when the request was sent.
        UpdateContinueSaveInfo(ProxyUser.Instance.RecLogin.UserInfo, achieveActIndex);
    }
    public void UpdateContinueSaveInfo(UserInfo userInfo,int achieveActIndex)
    {
        ContinueChargeSaveInfo tmpSaveInfo = null;
        // An unknown index changes nothing.
        if (userInfo.ContinueChargeInfoDic.TryGetValue(achieveActIndex, out tmpSaveInfo))
        {
            // The server time is stored as text; OnAddConsumption later passes it to
            // IsReallyAnotherDay.
            tmpSaveInfo.LastAchieveTime = ServerTime.Instance.GetTime().ToString();
            tmpSaveInfo.HasAchievedCount++;
        }
    }

    public void ReqResetContinueCharge()
    {
        ReqContinueChargeReset requestData = new ReqContinueChargeReset();
        requestData.HttpRequest();
    }
    private void _OnContinueChargeReset(RecWebBase msg)
    {
        // The reset must run before the new Id list is saved, because it compares activities
        // against the previously saved list.
        UpdateSaveInfo_Reset(ProxyUser.Instance.RecLogin);
        List<ContinueChargeActivity> actlist = ProxyUser.Instance.RecServerControl.ContinueChargeActivityList;
        if (actlist == null || actlist.Count == 0)
        {
            return;
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Each Id is followed by a semicolon, so activities 110 and 111 are saved as "110;111;".
        for (int i = 0, count = actlist.Count; i < count; i++)
        {
            ContinueChargeActivity tmpActivity = actlist[i];
            stringBuilder.Append(tmpActivity.ActivityInfo.Id.ToString() + ";");
        }
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.ContinueChargeID.ToString(), stringBuilder.ToString());
    }

    /// <summary>
    /// 更新连续充值活动存储数据（只针对重新开启一轮活动时重置数据）
    /// </summary>
    public void UpdateSaveInfo_Reset(RecLogin recLogin)
    {
        List<ContinueChargeActivity> actlist = ProxyUser.Instance.RecServerControl.ContinueChargeActivityList;
        if (actlist == null || actlist.Count == 0)
        {
            return;
        }
        // Reads the semicolon list saved for this login, with an empty string as the default.
        List<int> savedIdList = Util.GetIntLstFromString(PlayerPrefsUtil.GetString(PlayerPrefsEnum.ContinueChargeID.ToString(), string.Empty, false, recLogin), ';');
        for (int i = 0, count = actlist.Count; i < count; i++)
        {
            ContinueChargeActivity tmpActivity = actlist[i];
            // The saved list is checked by server Id, but the progress record is reset by CliID.
            if (!savedIdList.Contains(tmpActivity.ActivityInfo.Id))//重置存储信息
            {
                UpdateContinueSaveInfo_Reset(recLogin.UserInfo, tmpActivity.ActivityInfo.CliID);
                // A clone of the charge task template is pointed at this activity so that the
                // statistics calls below address its per-day counters.
                DailyTaskData copyTaskData = TaskManager.Instance.GetCloneChongZhiTaskData().Clone();
                copyTaskData.AdditionalKey = tmpActivity.ActivityInfo.CliID.ToString();
                copyTaskData.TaskAchieveType = TaskAchieveType.ContinueCharge;
                // For each of ContinueCharge1 through ContinueCharge10, sets the clone's Id to
                // that value and calls AddStatistics with amount 0 and its boolean argument true.
                for (int j = (int)UserStatisticsType.ContinueCharge1; j <= (int)UserStatisticsType.ContinueCharge10; j++)
                {
                    copyTaskData.Id = j;
                    ProxyUser.Instance.UserStatistics.AddStatistics((UserStatisticsType)j, 0, 0, TaskAchieveType.ContinueCharge, true, copyTaskData, string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// 重置活动信息
    /// </summary>
    public void UpdateContinueSaveInfo_Reset(UserInfo userInfo,int actIndex)
    {
        // Clears this activity's finished-task entries, then makes sure a progress record exists
        // and zeroes it, creating the dictionary first if it is null.
        _ClearSaveData(userInfo, actIndex);
        if (userInfo.ContinueChargeInfoDic == null)
        {
            userInfo.ContinueChargeInfoDic = new Dictionary<int, ContinueChargeSaveInfo>();
        }
        ContinueChargeSaveInfo tmpSaveInfo = null;
        // A missing record is created, so every reset activity ends up with a record at count 0
        // and an empty last-claim time.
        if (!userInfo.ContinueChargeInfoDic.TryGetValue(actIndex, out tmpSaveInfo))
        {
            tmpSaveInfo = new ContinueChargeSaveInfo();
            userInfo.ContinueChargeInfoDic.Add(actIndex, tmpSaveInfo);
        }
        tmpSaveInfo.HasAchievedCount = 0;
        tmpSaveInfo.LastAchieveTime = string.Empty;
    }

    private void _ClearSaveData(UserInfo userInfo, int actIndex)
    {
        if (userInfo.HasFinishDailyTasks != null)
        {
            // Walks backward so that RemoveAt does not skip entries.
            for (int i = userInfo.HasFinishDailyTasks.Count - 1; i >= 0; i--)
            {
                string tmpRemoveStr = userInfo.HasFinishDailyTasks[i];
                for (int j = (int)UserStatisticsType.ContinueCharge1; j <= (int)UserStatisticsType.ContinueCharge10; ++j)
                {
                    // A day entry is removed when it starts with a ContinueCharge1 to
                    // ContinueCharge10 number plus an underscore and ends with the activity index
                    // text.
                    if (tmpRemoveStr.StartsWith(j.ToString() + "_") && tmpRemoveStr.EndsWith(actIndex.ToString()))
                    {
                        userInfo.HasFinishDailyTasks.RemoveAt(i);
                        break;
                    }
                }
                // Final-reward entries are removed whatever activity they belong to, not just
                // actIndex.
                if (tmpRemoveStr.StartsWith(((int)(UserStatisticsType.ContinueChargeFinal)).ToString() + "_"))
                {
                    userInfo.HasFinishDailyTasks.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// 获取模拟连续充值活动
    /// </summary>
    public ContinueChargeActivity TestCreateContinueChargeActivity()
    {
        // Fixture with five days targeting 10, 20, 30, 50 and 100, and a final reward with
        // TotalDays 2. Reward strings are stored unparsed.
        ContinueChargeActivity activity = new ContinueChargeActivity();
        activity.ActivityTitle = "测试连续充值标题";

        HuoDong hd = new HuoDong();
        hd.Id = 110;
        hd.ActivityType = "TestActivity";
        hd.StartTime = "2017-12-20 3:32:30";
        hd.EndTime = "2017-12-30 15:32:30";
        hd.BgImg = "TestImg";
        hd.JumpToUI = "Test";
        hd.UITriggerArea = "TestArea";
        hd.WebUrl = "www.baidu.com";
        hd.Title = "test连续";
        hd.Description = "测试";
        hd.PopType = 1;
        hd.PopIndex = 10;
        hd.isSingleTab = true;

        activity.ActivityInfo = hd;

        activity.m_RewardList = new List<ContinueChargeItem>();
        activity.m_RewardList.Add(_TestCreateContinueChargeItem(1, 1, 10, "1:1"));
        activity.m_RewardList.Add(_TestCreateContinueChargeItem(2, 2, 20, "1:2"));
        activity.m_RewardList.Add(_TestCreateContinueChargeItem(3, 3, 30, "1:3"));
        activity.m_RewardList.Add(_TestCreateContinueChargeItem(4, 4, 50, "1:4"));
        activity.m_RewardList.Add(_TestCreateContinueChargeItem(5, 5, 100, "1:5"));

        activity.m_FinalReward = _TestFinalItem(1, 2, "2:1");

        return activity;
    }

    /// <summary>
    /// Copies the arguments directly onto a day item, with ChargeNum as that day's charge target.
    /// </summary>
    private ContinueChargeItem _TestCreateContinueChargeItem(int ID, int Dayth, int ChargeNum, string rewardsStr)
    {
        return new ContinueChargeItem
        {
            ID = ID,
            Dayth = Dayth,
            Rewards = rewardsStr,//奖励道具
            ChargeNum = ChargeNum,//充值数量
        };
    }

    /// <summary>
    /// Builds the final reward item from an ID, a required day total and a reward string.
    /// </summary>
    private ContinueChargeFinalItem _TestFinalItem(int ID, int TotalDays, string rewardsStr)
    {
        return new ContinueChargeFinalItem
        {
            ID = ID,
            TotalDays = TotalDays,
            Rewards = rewardsStr,//奖励道具
        };
    }
}

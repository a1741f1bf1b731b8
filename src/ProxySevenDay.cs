/*
 * Runs the seven-day celebration on two copies of the player's UserInfo, WebServerMonitor's
 * LoginData and ProxyUser's RecLogin. StartSevenDayCele stamps the start and end times into both
 * copies and resets the claim record and the seven-day statistics. The status checks and GetDayth
 * read only the RecLogin copy. Task progress comes from UserStatistics; CheckSevenDayCeleStatus
 * and CheckSevenDayRewardStatus combine it with the saved claims. GetItemRewards and GetRewards
 * write a claim into both copies before requesting the items. Each claimed task adds one point to
 * Integral, and Integral decides which score rewards can be taken.
 */
using System.Collections.Generic;
using System;
using Broadcast;

/// <summary>
/// 七日庆典：系统解锁时开始，持续7天；任务进度来自UserStatistics的七日统计，领取记录存在SevenDayCelebrationSaveInfo
/// </summary>
public class ProxySevenDay : Singleton<ProxySevenDay>
{
    /// <summary>
    /// 活动持续天数
    /// </summary>
    private const int CELE_DAYS = 7;

    public ProxySevenDay()
    {
    }

    /// <summary>
    /// 开始七日庆典：记下开始和结束时间，清空上次的进度与领取记录
    /// </summary>
    public void StartSevenDayCele()
    {
        // One timestamp serves both copies, so their start and end strings match exactly.
        DateTime now = ServerTime.Instance.GetTime(true);
        _StartSync(WebServerMonitor.Instance.LoginData.UserInfo, now);
        _StartSync(ProxyUser.Instance.RecLogin.UserInfo, now);

        // Statistics are cleared before the seeding below, so counts from an earlier run are not
        // carried over.
        ProxyUser.Instance.UserStatistics.ClearSevenDayStatistics();
        // 已有的侠客计入统计
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetXiaKe, ProxyUser.Instance.RecLogin.UserInfo.Cards.Count, false, false);
        AddXiakeStatics();

        // Set once both copies have changed, as GetItemRewards and GetRewards also do.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void _StartSync(UserInfo info, DateTime now)
    {
        // An existing activity object is reused and only its fields are overwritten.
        if (info.SevenDayCeleActivity == null)
        {
            info.SevenDayCeleActivity = new SevenDayCeleActivity();
        }
        info.SevenDayCeleActivity.IsStart = true;
        // Times are stored as text, which GetDayth parses back. The end is exactly seven days
        // after the start: 10:00 on day 1 ends at 10:00 on day 8.
        info.SevenDayCeleActivity.StartTime = now.ToString("yyyy-MM-dd HH:mm:ss");
        info.SevenDayCeleActivity.EndTime = now.AddDays(CELE_DAYS).ToString("yyyy-MM-dd HH:mm:ss");
        // The claim record is replaced with a new instance, so earlier task claims, reward claims
        // and Integral are not kept.
        info.SevenDayCelebrationSaveInfo = new SevenDayCelebrationSaveInfo();
    }

    /// <summary>
    /// 统计拥有的3、4、5星侠客数和A级、S级侠客数（只增不减）
    /// </summary>
    public void AddXiakeStatics()
    {
        int star3 = 0;
        int star4 = 0;
        int star5 = 0;
        int levelA = 0;
        int levelS = 0;
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            // item.Key is looked up as a CardData id, and any card missing from the table is
            // skipped.
            CardData cardData = Ex.GetObject(DataManager.CardData, item.Key);
            if (cardData == null)
            {
                continue;
            }
            // The shown star is the owned value plus the table's CardStarShowAdd. The counts are
            // cumulative: cards at 3 and 5 stars give star3 = 2, star4 = 1, star5 = 1.
            int star = item.Value + cardData.CardStarShowAdd;
            if (star >= 3) star3++;
            if (star >= 4) star4++;
            if (star >= 5) star5++;
            // 等级数值越小越高：S为1，A为2
            if (cardData.Level <= (int)CARD_LEVEL.A) levelA++;
            if (cardData.Level == (int)CARD_LEVEL.S) levelS++;
        }
        UserStatistics statistics = ProxyUser.Instance.UserStatistics;
        statistics.AddSevenDayStatistics(SevenDayCeleType.Get3StarXiakeCount, star3, false, true);
        statistics.AddSevenDayStatistics(SevenDayCeleType.Get4StarXiakeCount, star4, false, true);
        statistics.AddSevenDayStatistics(SevenDayCeleType.Get5StarXiakeCount, star5, false, true);
        statistics.AddSevenDayStatistics(SevenDayCeleType.GetALevelXiaKe, levelA, false, true);
        statistics.AddSevenDayStatistics(SevenDayCeleType.GetSLevelXiaKe, levelS, false, true);
    }

    /// <summary>
    /// 当前处于第几天
    /// </summary>
    /// <param name="_dayTh">第几天</param>
    /// <param name="_LastDayTh">还剩几天结束</param>
    /// <param name="_lastTime">剩余时间</param>
    /// <returns>活动是否进行中</returns>
    public bool GetDayth(out DaythType _dayTh, out DaythType _LastDayTh, out TimeSpan _lastTime)
    {
        _dayTh = DaythType.None;
        _LastDayTh = DaythType.None;
        _lastTime = new TimeSpan();

        SevenDayCeleActivity activity = ProxyUser.Instance.RecLogin.UserInfo.SevenDayCeleActivity;
        if (activity == null || !activity.IsStart)
        {
            return false;
        }
        // On every false return the outputs keep their defaults of None and a zero TimeSpan.
        if (string.IsNullOrEmpty(activity.StartTime) || string.IsNullOrEmpty(activity.EndTime))
        {
            return false;
        }

        DateTime Now = ServerTime.Instance.GetTime(true);
        // DateTime.Parse throws if a stored time is not valid date text.
        DateTime Start = DateTime.Parse(activity.StartTime);
        DateTime End = DateTime.Parse(activity.EndTime);
        // Both bounds are inclusive, so the exact start and end instants still count as running.
        if (Now < Start || Now > End)
        {
            return false;
        }

        // 从1数起，最多第7天
        _dayTh = (DaythType)((Now - Start).Days + 1 >= CELE_DAYS ? CELE_DAYS : (Now - Start).Days + 1);
        // Whole days left, plus one. With the end at 10:00 on day 8 and now at 09:00 on day 3, End
        // - Now is 5 days 1 hour, giving 6.
        _LastDayTh = (DaythType)((End - Now).Days + 1);
        _lastTime = End - Now;
        return true;
    }

    /// <summary>
    /// 检查单个任务的完成情况
    /// </summary>
    public SevenDayCeleResult CheckSevenDayCeleStatus(int _id)
    {
        SevenDayCeleResult result = new SevenDayCeleResult();
        SevenDaysActivty data = DataManager.GetObject(DataManager.SevenDaysActivty, _id);
        int value = ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(data);

        // 进度最多显示到目标值
        result.FenZi = value < data.EventValue ? value : data.EventValue;
        result.FengMu = data.EventValue;

        Dictionary<int, SevenDayCeleStatus> itemDic = ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.Itemdic;
        // Progress is checked first, so a task below its target reads UnFinish even if a claim is
        // saved. Once the target is reached, a saved status wins over CanGet.
        if (value < data.EventValue)
        {
            result.status = SevenDayCeleStatus.UnFinish;
        }
        else if (itemDic.ContainsKey(_id))
        {
            result.status = itemDic[_id];
        }
        else
        {
            result.status = SevenDayCeleStatus.CanGet;
        }
        return result;
    }

    /// <summary>
    /// 检查积分奖励的领取状态
    /// </summary>
    public SevenDayRewardStatus CheckSevenDayRewardStatus(int _id)
    {
        SevenDaysActivtyReward data = DataManager.GetObject(DataManager.SevenDaysActivtyReward, _id);
        SevenDayCelebrationSaveInfo saveInfo = ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo;

        // A saved status is returned before the score is compared, so a claimed tier keeps its
        // saved status.
        if (saveInfo.RewardDic.ContainsKey(_id))
        {
            return saveInfo.RewardDic[_id];
        }
        // The score only needs to equal MissionScore: with Integral 5 and MissionScore 5 the
        // result is CanGet.
        if (data.MissionScore > saveInfo.Integral)
        {
            return SevenDayRewardStatus.UnFinish;
        }
        return SevenDayRewardStatus.CanGet;
    }

    /// <summary>
    /// 领取任务奖励，每领一个任务积分+1
    /// </summary>
    public void GetItemRewards(int _itemId, Callback callBack, int index)
    {
        SevenDaysActivty data = DataManager.GetObject(DataManager.SevenDaysActivty, _itemId);

        // The reward text is parsed before any state changes, so a parse exception leaves both
        // copies untouched.
        Dictionary<int, int> rewardItem = _ParseRewards(data.MissionReward);

        _GetItemRewardsSync(WebServerMonitor.Instance.LoginData.UserInfo, _itemId);
        _GetItemRewardsSync(ProxyUser.Instance.RecLogin.UserInfo, _itemId);

        _reqRewards(rewardItem, callBack);
        // index is sent as the payload of the flag broadcast. GetRewards sends no such broadcast.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), index);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void _GetItemRewardsSync(UserInfo info, int _itemId)
    {
        if (info.SevenDayCelebrationSaveInfo.Itemdic.ContainsKey(_itemId))
        {
            info.SevenDayCelebrationSaveInfo.Itemdic[_itemId] = SevenDayCeleStatus.Finish;
        }
        else
        {
            info.SevenDayCelebrationSaveInfo.Itemdic.Add(_itemId, SevenDayCeleStatus.Finish);
        }
        // One point is added on each call, separately in each copy.
        info.SevenDayCelebrationSaveInfo.Integral += 1;
    }

    /// <summary>
    /// 发放奖励（不扣物品），完成后回调
    /// </summary>
    private void _reqRewards(Dictionary<int, int> rewardItem, Callback callBack)
    {
        // The tip text is set before the request is built.
        ProxyUser.Instance.ExChangeItemTip = "七日庆典";
        // The cost dictionary is empty and rewardItem is the gain, so nothing is taken from the
        // player; callBack is passed through to the request.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE,
                                                        SourceGetChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        new Dictionary<int, int>(),
                                                        rewardItem,
                                                        1,
                                                        false,
                                                        callBack,
                                                        null, true, true, false);
    }

    /// <summary>
    /// 领取积分奖励
    /// </summary>
    public void GetRewards(int _rewardId, Callback callBack)
    {
        SevenDaysActivtyReward data = DataManager.GetObject(DataManager.SevenDaysActivtyReward, _rewardId);

        Dictionary<int, int> rewardItem = _ParseRewards(data.MissionReward);

        // Score rewards only record the claim; unlike task claims, they leave Integral unchanged.
        _GetRewardsSync(WebServerMonitor.Instance.LoginData.UserInfo, _rewardId);
        _GetRewardsSync(ProxyUser.Instance.RecLogin.UserInfo, _rewardId);

        _reqRewards(rewardItem, callBack);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void _GetRewardsSync(UserInfo info, int _rewardId)
    {
        if (info.SevenDayCelebrationSaveInfo.RewardDic.ContainsKey(_rewardId))
        {
            info.SevenDayCelebrationSaveInfo.RewardDic[_rewardId] = SevenDayRewardStatus.Finish;
        }
        else
        {
            info.SevenDayCelebrationSaveInfo.RewardDic.Add(_rewardId, SevenDayRewardStatus.Finish);
        }
    }

    /// <summary>
    /// "itemId;count|itemId;count"，同ID数量累加
    /// </summary>
    private Dictionary<int, int> _ParseRewards(string rewards)
    {
        Dictionary<int, int> rewardItem = new Dictionary<int, int>();
        // "101;2|205;1|101;3" gives {101: 5, 205: 1}.
        string[] temp = rewards.Split('|');
        for (int i = 0; i < temp.Length; i++)
        {
            string[] info = temp[i].Split(';');
            // An entry without a ';', such as an empty trailing segment, is skipped. Fields after
            // the second are ignored.
            if (info.Length < 2)
            {
                continue;
            }
            // int.Parse throws on non-numeric text, so one bad entry stops the whole parse.
            int id = int.Parse(info[0]);
            int count = int.Parse(info[1]);
            if (rewardItem.ContainsKey(id))
            {
                rewardItem[id] += count;
            }
            else
            {
                rewardItem.Add(id, count);
            }
        }
        return rewardItem;
    }
}

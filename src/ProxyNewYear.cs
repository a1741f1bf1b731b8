/*
 * Runs the client side of a seven-day celebration event. It checks per-task progress and reward
 * states, grants task and cumulative rewards, works out the current event day, and resets saved
 * progress when a new event id arrives. Progress counts live in ProxyUser's UserStatistics, which
 * the Add methods feed. Claim states live in NewYearCelebrationSaveInfo, which is written twice
 * per change: once on WebServerMonitor's login data and once on ProxyUser's RecLogin copy. Rewards
 * go out through ProxyUser.ReqExchangeItem with an empty cost dictionary, and each grant or reset
 * ends by setting WebServerMonitor's SaveLoginMsgPerFrame flag.
 */
using System.Collections.Generic;
using System;
using Broadcast;

/// <summary>
/// 新年活动
/// </summary>
public class ProxyNewYear : Singleton<ProxyNewYear>
{
    public ProxyNewYear()
    {

    }

    #region 七日活动

    /// <summary>
    /// 检查单日任务完成情况
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public SevenDayCeleResult CheckSevenDayCeleStatus(int _id)
    {
        // FenZi/FengMu form a progress fraction capped at the target. With a target of 5, a count
        // of 3 gives 3/5 and a count of 8 gives 5/5.
        SevenDayCeleResult result = new SevenDayCeleResult();
        NewYearSevenDayMissons data = DataManager.GetObject(DataManager.NewYearSevenDayMissons, _id);
        int value = ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(data);

        if (value < data.EventValue)
        {
            result.FenZi = value;
            result.FengMu = data.EventValue;
        }
        else
        {
            result.FenZi = data.EventValue;
            result.FengMu = data.EventValue;
        }

        // Below the target the task is unfinished. Once the target is reached, a stored state for
        // this id wins; GetItemRewardsSync sets that state to Finish on claim. With no stored
        // state, the task can be claimed.
        if (value < data.EventValue)
        {
            result.status = SevenDayCeleStatus.UnFinish;
        }
        else if (value >= data.EventValue && ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Itemdic.ContainsKey(_id))
        {
            result.status = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Itemdic[_id];
        }
        else
        {
            result.status = SevenDayCeleStatus.CanGet;
        }

        return result;
    }

    /// <summary>
    /// 检查每日总奖励的领取状态
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public SevenDayRewardStatus CheckSevenDayRewardStatus(int _id)
    {
        SevenDayRewardStatus status = SevenDayRewardStatus.UnFinish;
        SevenDaysActivtyReward data = DataManager.GetObject(DataManager.SevenDaysActivtyReward, _id);

        // A reward with no stored state stays UnFinish while its MissionScore exceeds the saved
        // Integral. A stored state is returned as is; otherwise the reward can be claimed. For
        // example, score 30 with Integral 20 and no entry gives UnFinish, and Integral 30 gives
        // CanGet.
        if (!ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.RewardDic.ContainsKey(_id) &&
data.MissionScore > ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.Integral)
        {
            status = SevenDayRewardStatus.UnFinish;
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.RewardDic.ContainsKey(_id))
        {
            status = ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.RewardDic[_id];
        }
        else
        {
            status = SevenDayRewardStatus.CanGet;
        }

        return status;
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="_itemId"></param>
    /// <param name="callBack"></param>
    /// <param name="index"></param>
    public void GetItemRewards(int _itemId, Callback callBack, int index)
    {
        NewYearSevenDayMissons data = DataManager.GetObject(DataManager.NewYearSevenDayMissons, _itemId);

        Dictionary<int, int> expendItem = new Dictionary<int, int>();
        Dictionary<int, int> rewardItem = new Dictionary<int, int>();

        // MissionReward is a '|'-separated list of 'itemId;count' pairs, so "1001;5|1002;1" grants
        // 5 of item 1001 and 1 of item 1002. A repeated item id makes Dictionary.Add throw, and a
        // pair without a count makes the index access throw.
        string[] temp = data.MissionReward.Split('|');
        for (int i = 0, count = temp.Length; i < count; i++)
        {
            string[] info = temp[i].Split(';');
            rewardItem.Add(int.Parse(info[0]), int.Parse(info[1]));
        }
        // Both save copies are marked Finish and gain 1 Integral before the exchange request is
        // issued.
        GetItemRewardsSync(WebServerMonitor.Instance.LoginData.UserInfo, _itemId);
        GetItemRewardsSync(ProxyUser.Instance.RecLogin.UserInfo, _itemId);

        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        //新春庆典 - 任务领取 - 累计活动奖励菜单任务（完成活动任务）+1
        AddStaticLeiJi(NewYearCeleType.FinishAllTask, 1);
        // The expense dictionary stays empty, so this request only lists rewardItem as gains.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE,
                                                        SourceGetChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        expendItem,
                                                        rewardItem,
                                                        1,
                                                        false,
                                                        callBack,
                                                        null, true, true, false);
        // Sends the caller's index with the Finish_SevenDayCele_Flag message after the request is
        // issued.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), index);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void GetItemRewardsSync(UserInfo info, int _rewardId)
    {
        if (info.NewYearCelebrationSaveInfo.Itemdic.ContainsKey(_rewardId))
        {
            info.NewYearCelebrationSaveInfo.Itemdic[_rewardId] = SevenDayCeleStatus.Finish;
        }
        else
        {
            info.NewYearCelebrationSaveInfo.Itemdic.Add(_rewardId, SevenDayCeleStatus.Finish);
        }

        // Each claimed task adds 1 to the Integral of the copy passed in, which is the value
        // CheckSevenDayRewardStatus compares against.
        info.NewYearCelebrationSaveInfo.Integral += 1;
    }

    /// <summary>
    /// 获当前处于第几天
    /// </summary>
    /// <param name="_dayTh"></param>
    /// <param name="_LastDayTh">还剩几天结束</param>
    /// <param name="_lastTime">剩余几小时</param>
    /// <returns></returns>
    public bool GetDayth(out DaythType _dayTh, out DaythType _LastDayTh, out TimeSpan _lastTime)
    {
        // Without an activity or with blank times, all outputs are empty and the method returns
        // false.
        if (ProxyUser.Instance.RecServerControl.SevenDayCeleActivity == null)
        {
            _dayTh = DaythType.None;
            _LastDayTh = DaythType.None;
            _lastTime = new TimeSpan();
            return false;
        }

        if (string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.SevenDayCeleActivity.StartTime) ||
            string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.SevenDayCeleActivity.EndTime))
        {
            _dayTh = DaythType.None;
            _LastDayTh = DaythType.None;
            _lastTime = new TimeSpan();
            return false;
        }

        DateTime Now = ServerTime.Instance.GetTime(true);
        // DateTime.Parse uses the current culture and throws on text it cannot parse.
        DateTime Start = DateTime.Parse(ProxyUser.Instance.RecServerControl.SevenDayCeleActivity.StartTime);
        DateTime End = DateTime.Parse(ProxyUser.Instance.RecServerControl.SevenDayCeleActivity.EndTime);

        // The window excludes the start instant itself and includes the end instant.
        if (Now <= Start || Now > End)
        {
            _dayTh = DaythType.None;
            _LastDayTh = DaythType.None;
            _lastTime = new TimeSpan();
            return false;
        }

        // The day number is whole days since start plus one, capped at 7. Two days and five hours
        // after start gives day 3, and ten days after start gives 7.
        _dayTh = (DaythType)((Now - Start).Days + 1 >= 7 ? 7 : (Now - Start).Days + 1);
        // The remaining count is whole days to End plus one: 1 day 20 hours left gives 2, and
        // under a day gives 1.
        _LastDayTh = (((DaythType)(End - Now).Days) + 1);
        _lastTime = End - Now;
        return true;
    }

    /// <summary>
    /// 领取每日总数奖励
    /// </summary>
    /// <param name="_data"></param>
    /// <returns></returns>
    public void GetProcessRewards(NewYearSevenDayTotalReward _data, int _num, Callback callBack = null)
    {
        Dictionary<int, int> expendItem = new Dictionary<int, int>();
        Dictionary<int, int> rewardItem = new Dictionary<int, int>();

        // Each of the five reward items gets _num; if two of them share an id, Dictionary.Add
        // throws.
        rewardItem.Add(_data.RewardItemA, _num);
        rewardItem.Add(_data.RewardItemB, _num);
        rewardItem.Add(_data.RewardItemC, _num);
        rewardItem.Add(_data.RewardItemD, _num);
        rewardItem.Add(_data.RewardItemE, _num);


        // HasGetCount grows by _num on both save copies before the request.
        GetProcessRewardsSync(WebServerMonitor.Instance.LoginData.UserInfo, _num);
        GetProcessRewardsSync(ProxyUser.Instance.RecLogin.UserInfo, _num);

        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE,
                                                        SourceGetChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        SourceUseChineseType.NONE,
                                                        expendItem,
                                                        rewardItem,
                                                        1,
                                                        false,
                                                        callBack,
                                                        null, true, true, false);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void GetProcessRewardsSync(UserInfo info, int _num)
    {
        info.NewYearCelebrationSaveInfo.HasGetCount += _num;
    }
    /// <summary>
    /// 请求更新任务存档数据
    /// </summary>
    public void ReqUpdateSevenDaySaveInfo()
    {
        NewYearCeleActivity activityData = ProxyUser.Instance.RecServerControl.SevenDayCeleActivity;
        // The method returns quietly when the activity, login data, or a nonzero activity id is
        // absent.
        if (activityData == null) { return; }
        if (WebServerMonitor.Instance.LoginData == null) { return; }
        if (activityData.Id == 0) { return; }

        // The last event id handled is kept in PlayerPrefs; a different id from the server means a
        // new event.
        int activityId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SevenDayCeleID.ToString(), 0, false, WebServerMonitor.Instance.LoginData);
        if (activityData.Id != activityId)
        {
            // Resets both save copies, both shop save infos, and the statistics, then stores the
            // new id. Because of that order, the reset runs once per new id, and TaskGiven is
            // recorded again afterward.
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin.UserInfo);
            ProxyShopBase<ProxyNewYearShop>.Instance.ResetAllShopItem(ProxyShopBase<ProxyNewYearShop>.Instance.WebShopSaveInfo);
            ProxyShopBase<ProxyNewYearShop>.Instance.ResetAllShopItem(ProxyShopBase<ProxyNewYearShop>.Instance.LocalShopSaveInfo);
            ProxyUser.Instance.UserStatistics.ClearNewYearSevenDayStatistics();
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SevenDayCeleID.ToString(), activityData.Id, false);

            ProxyNewYear.Instance.AddTaskGiven();
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        }
    }

    private void _ResetSaveInfo(UserInfo recLogin)
    {
        if (recLogin == null) { return; }
        // Replaces the whole save info, which drops claim states, Integral, HasGetCount and the
        // nested shop save info.
        recLogin.NewYearCelebrationSaveInfo = new NewYearCelebrationSaveInfo();
    }

    #endregion


    /// <summary>
    /// 发布新任务（狩猎令附赠）
    /// </summary>
    public void AddTaskGiven()
    {
        // Records TaskGiven with 999, passing false for both flags where the other counters pass
        // true then false.
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.TaskGiven, 999, false, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 猫仙来访 - 套圈成功“猫仙”（每天最多2次）
    /// </summary>
    /// <param name="_count"></param>
    public void AddMaoXianCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.MaoXianCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 扫荡华山派成就 - 刷3次手册【华山任务」获得倒置成就
    /// </summary>
    /// <param name="_count"></param>
    public void AddHuaShan3ACount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.HuaShan3ACount, _count, true, false);
    }


    /// <summary>
    /// 新春庆典 - 任务发布 - 五林养果人 - 三次成功摘到青果
    /// </summary>
    /// <param name="_count"></param>
    public void AddWuLinYangGuoCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.WuLinYangGuoCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 好友活跃 - 领取好友精力 - 领取5次好友精力
    /// </summary>
    /// <param name="_count"></param>
    public void AddFriendTiLiCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.FriendTiLiCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 游侠奇闻录 - 小道士恶人谷冲关 - 一次通关小道士恶人谷】
    /// </summary>
    /// <param name="_count"></param>
    public void AddCaveRushPassCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.CaveRushPassCount, _count, true, false);
    }

    /// <summary>
    ///  新春庆典 - 任务发布 - 使用绝学回血 - 使用移医之术次数
    /// </summary>
    /// <param name="_count"></param>
    public void AddUseJueXueYiYangZhiCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.UseJueXueYiYangZhiCount, _count, true, false);
    }


    /// <summary>
    /// 新春庆典 - 任务发布 - 多金的林公子 - 花费黄金次数
    /// </summary>
    /// <param name="_count"></param>
    public void AddConstGoldCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.ConstGoldCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 大比斗厅 - 夏克岛之战【大比斗厅」获得围观奖励
    /// </summary>
    /// <param name="_count"></param>
    public void AddXiaKeDaoPassCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.XiaKeDaoPassCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 住武林阏客栈 - 五林龙二【住武林客栈」获得下次成功概率提升+1%
    /// </summary>
    /// <param name="_count"></param>
    public void AddWuLinLongErCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.WuLinLongErCount, _count, true, false);
    }

    /// <summary>
    /// 新春庆典 - 任务发布 - 华容商人 - 收集寻宝卡（累计）
    /// </summary>
    /// <param name="_count"></param>
    public void AddZhaoMuCount(int _count)
    {
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(NewYearCeleType.ZhaoMuCount, _count, true, false);
    }

    /// <summary>
    /// 累计添加记录
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_count"></param>
    public void AddStaticLeiJi(NewYearCeleType _type, int _count)
    {
        // Generic form of the counters above; GetItemRewards uses it with FinishAllTask.
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(_type, _count, true, false);
    }
}

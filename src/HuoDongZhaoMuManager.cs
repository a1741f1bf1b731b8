/*
 * Handles the recruitment (NewLottery) activity. AddActivityData passes the server's
 * NewLotteryActivity straight to HuoDongManager. ReqUpdateZhaoMuSaveInfo compares the server's
 * activity ID with the one stored in PlayerPrefs. When they differ, it zeroes LotterySpecialCount
 * in LotteryPoolManager's web and user save info and strips matching daily-task entries from both
 * user-info copies. It then stores the new ID and asks for the login data to be saved.
 * IsInActivityTime checks the manager's own reward list first, then the time window of the
 * activity passed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuoDongZhaoMuManager : Singleton<HuoDongZhaoMuManager>
{
    public bool m_CheckClearOnLogin = false;
    /// <summary>
    /// Starts as a new empty activity, and IsInActivityTime reads its LotteryIntegralRewardItems.
    /// </summary>
    public NewLotteryActivity m_ZhaoMuActivitys = new NewLotteryActivity();
    public bool m_NeedClearOnLogin = false;

    public override void Init()
    { }

    public void AddListener()
    {
    }
    public void ReleaseListener()
    {
    }

    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        // Unlike the other managers, passes the activity object itself rather than a list, with a
        // single style value.
        return Singleton<HuoDongManager>.instance.AddActivityData_Multi<HuoDongZhaoMuTaskPanel, NewLotteryActivity>(hudHuoDong, ProxyUser.Instance.RecServerControl.NewLotteryActivity,
            (int)HuoDongStyle.NewLottery, "ZhaoMuTaskPanel", RedPointType.活动_招募活动);
    }

    public bool IsInActivityTime(NewLotteryActivity continueChargeActivity)
    {
        // An empty reward list on the field returns false without checking time; the time check
        // uses the argument's StartTime and EndTime strings.
        if (m_ZhaoMuActivitys == null || m_ZhaoMuActivitys.LotteryIntegralRewardItems.Count == 0)
        {
            return false;
        }
        return  Singleton<HuoDongManager>.instance.IsActivityInTime(continueChargeActivity.ActivityInfo.StartTime, continueChargeActivity.ActivityInfo.EndTime, true);
    }

    /// <summary>
    /// 储存的ID是否与拉去到的ID一致，可以交给服务器统一处理，是否清空保存的ID5
    /// </summary>
    public void ReqUpdateZhaoMuSaveInfo()
    {
        var recServerActivity = ProxyUser.Instance.RecServerControl.NewLotteryActivity;
        if (recServerActivity == null)
        {
            return;
        }
        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }
        if (recServerActivity.ActivityInfo.Id == 0)
        {
            return;
        }
        // Returns 0 when nothing is stored. Since an Id of 0 has already returned, a first run
        // always resets.
        var storageID = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZhaoMuID.ToString(), 0, false,
                                               WebServerMonitor.Instance.LoginData);
        if (recServerActivity.ActivityInfo.Id != storageID) //没找到存储的数据ID
        {
            _ResetSaveInfo(Singleton<LotteryPoolManager>.instance.WebSaveInfo);
            _ResetSaveInfo(Singleton<LotteryPoolManager>.instance.UserSaveInfo);
            // Both the web copy and the ProxyUser copy of the user info are cleaned so they stay
            // in step.
            _ClearSaveData(WebServerMonitor.Instance.LoginData.UserInfo);
            _ClearSaveData(ProxyUser.Instance.RecLogin.UserInfo);

            // Stores the new ID so repeat calls during the same activity do nothing.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ZhaoMuID.ToString(), recServerActivity.ActivityInfo.Id, false);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    private void _ResetSaveInfo(LotteryPoolSaveInfo recLogin)
    {
        if (recLogin == null)
        {
            return;
        }
        // Only LotterySpecialCount is reset; other pool save fields are kept.
        recLogin.LotterySpecialCount = 0;
    }

    /// <summary>
    /// 每日任务
    /// </summary>
    /// <param name="userInfo"></param>
    private void _ClearSaveData(UserInfo userInfo)
    {
        if (userInfo.HasFinishDailyTasks != null)
        {
            // Walks backwards so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = userInfo.HasFinishDailyTasks.Count - 1; i >= 0; i--)
            {
                string str = userInfo.HasFinishDailyTasks[i];
                // Removes only entries whose text starts with the 累计充值 enum value as a number
                // followed by an underscore; all other daily-task entries stay.
                if (str.StartsWith(((int) TaskType.累计充值) + "_"))
                {
                    userInfo.HasFinishDailyTasks.RemoveAt(i);
                }
            }
        }
    }

    public NewLotteryActivity TestZhaoMuChargeActivity()
    {
        // Builds a local activity with ID 110 and five reward tiers with Count values 10, 20, 30,
        // 50 and 100.
        var newLottery = new NewLotteryActivity();
        newLottery.ActivityTitle = "测试招募充值标题";
        var multiActivity = new HuoDong();
        multiActivity.Id = 110;
        multiActivity.ActivityType = "TestActivity";
        multiActivity.StartTime = "2017-12-20 3:32:30";
        multiActivity.EndTime = "2019-12-30 15:32:30";
        multiActivity.BgImg = "TestImg";
        multiActivity.JumpToUI = "Test";
        multiActivity.UITriggerArea = "TestArea";
        multiActivity.WebUrl = "www.baidu.com";
        multiActivity.Title = "test招募";
        multiActivity.Description = "测试";
        multiActivity.PopType = 1;
        multiActivity.PopIndex = 10;
        multiActivity.isSingleTab = true;
        multiActivity.HuoDongStyle = 2;
        newLottery.ActivityInfo = multiActivity;

        newLottery.LotteryIntegralRewardItems = new List<NewLotteryRewardItem>();
        newLottery.LotteryIntegralRewardItems.Add(_TestCreateContinueChargeItem(1, 10, "1;1|1;1"));
        newLottery.LotteryIntegralRewardItems.Add(_TestCreateContinueChargeItem(2, 20, "1;1|1;1"));
        newLottery.LotteryIntegralRewardItems.Add(_TestCreateContinueChargeItem(3, 30, "1;1|1;1"));
        newLottery.LotteryIntegralRewardItems.Add(_TestCreateContinueChargeItem(4, 50, "1;1|1;1"));
        newLottery.LotteryIntegralRewardItems.Add(_TestCreateContinueChargeItem(5, 100, "1;1|1;1"));
        return newLottery;
    }

    /// <summary>
    /// ChargeNum is stored in Count, and the rewards string is kept without parsing.
    /// </summary>
    private NewLotteryRewardItem _TestCreateContinueChargeItem(int ID, int ChargeNum, string RewardsStr)
    {
        var chargeItem = new NewLotteryRewardItem();
        chargeItem.Id = ID;
        chargeItem.Rewards = RewardsStr;
        chargeItem.Count = ChargeNum;
        return chargeItem;
    }
}

/*
 * Connects the multi-day login activity to the activity HUD and keeps its save data (activity ID,
 * claim count and last claim time) in step with server responses. AddActivityData wraps the
 * server's MultiDayLoginActivity in a list and hands it to HuoDongManager.AddActivityData_Multi.
 * The two request methods send HTTP requests and return at once. The responses come back as
 * broadcasts to the handlers registered in AddListener, so AddListener must run first. Those
 * handlers change the MultiLoginInfo held on ProxyUser.Instance.RecLogin.UserInfo.
 */
using UnityEngine;

public class HuoDongMultiLoginManager : Singleton<HuoDongMultiLoginManager>
{
    public override void Init()
    { }

    public void AddListener()
    {
        // Handlers are keyed by the enum's string name, and ReleaseListener must pass the same
        // delegates to unregister them.
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO.ToString(), _OnReqUpdateMultiDayLoginInfo);
        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_GET_REWARD.ToString(), _OnMultiDayLoginGetReward);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO.ToString(), _OnReqUpdateMultiDayLoginInfo);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_GET_REWARD.ToString(), _OnMultiDayLoginGetReward);
    }

    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        // The list stays empty when RecServerControl or its MultiDayLoginActivity is null, and it
        // is still passed on, so AddActivityData_Multi decides the result for that case.
        var activityDatas = new System.Collections.Generic.List<MultiDayLoginActivity>();

        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.MultiDayLoginActivity != null)
        {
            activityDatas.Add(ProxyUser.Instance.RecServerControl.MultiDayLoginActivity);
        }

        // The same HuoDongType value fills both int arguments, and the prefab name and red-point
        // type pick the panel and badge for this tab.
        return Singleton<HuoDongManager>.Instance.AddActivityData_Multi<HuoDongMultiLoginPanel, MultiDayLoginActivity>(hudHuoDong, activityDatas,
            (int)HuoDongType.MultiLogin, (int)HuoDongType.MultiLogin, "HuoDongMultiLoginPanel", RedPointType.活动_多日连续登陆);
    }

    //拉取多日登陆保存数据
    public void ReqUpdateMultiDayLoginInfo()
    {
        // The result is not read here; it arrives through the REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO
        // broadcast and is handled by _OnReqUpdateMultiDayLoginInfo.
        var reqLogin = new ReqMultiDayLoginUpdateInfo();
        reqLogin.HttpRequest();
    }

    private void _OnReqUpdateMultiDayLoginInfo(RecWebBase msg)
    {
        // The msg payload is ignored, and the save info is read from the login data held by
        // ProxyUser.
        UpdateMultiDayLoginSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo);
    }

    /// <summary>
    /// 此活动的保存数据要注意，活动期间多日连续登陆保存数据要清空，当到第1期、第2期活动开始时，需要重置登陆天数。
    /// ➢保存数据1：一个活动ID，用来保存现在处理的是第几期的活动
    /// ➢保存数据2：累积领奖登陆的次数，各档位的奖励按照先低后高的顺序领取，当初始的登陆天数小于到达了下一个奖励档位时，可以领取下一个奖励
    /// ➢保存数据3：上次领取奖励的日期
    /// </summary>
    public void UpdateMultiDayLoginSaveInfo(MultiDayLoginSaveInfo saveInfo)
    {
        var actiData = ProxyUser.Instance.RecServerControl.MultiDayLoginActivity;
        if (saveInfo != null && actiData != null)
        {
            // Example: a stored ID of 2 with a current activity of 3 sets the ID to 3, the count
            // to 0 and the time to empty. A matching ID leaves all three fields as they were, and
            // a null saveInfo or activity changes nothing.
            if (saveInfo.MultiLoginActivityID != actiData.ActivityInfo.Id) //还未清空保存数据、查看是否是第1、2、3期
            {
                saveInfo.MultiLoginActivityID = actiData.ActivityInfo.Id;
                saveInfo.MultiLoginGetRewardCount = 0;
                saveInfo.MultiLoginLastGetRewardTime = string.Empty;
            }
        }
    }

    //领取奖励
    public void ReqMultiDayLoginGetReward()
    {
        var reqLogin = new ReqMultiDayLoginGetReward();
        reqLogin.HttpRequest();
    }

    private void _OnMultiDayLoginGetReward(RecWebBase msg)
    {
        // As with the update handler, msg is ignored and the stored login data is changed in
        // place.
        UpdateMultiDayLoginOnGetReward(ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo);
    }

    public void UpdateMultiDayLoginOnGetReward(MultiDayLoginSaveInfo saveInfo)
    {
        // The claim time is stored as the string form of the server time, and the count rises by
        // one for each reward response, with no upper limit checked here.
        saveInfo.MultiLoginLastGetRewardTime = ServerTime.Instance.GetTime(true).ToString();
        saveInfo.MultiLoginGetRewardCount++;
    }

    public MultiDayLoginActivity TestCreateData()
    {
        // Builds a local activity with ID 3 and three reward tiers, where tier n has Dayth n and n
        // reward pairs.
        var multiDayLoginActivity = new MultiDayLoginActivity();
        multiDayLoginActivity.ActivityTitle = "多日登陆活动";
        var multiActivity = new HuoDong();
        multiActivity.Id = 3;
        multiActivity.ActivityType = "TestActivity";
        multiActivity.StartTime = "2017-09-5 15:32:30";
        multiActivity.EndTime = "2017-09-7 15:32:30";
        multiActivity.BgImg = "TestImg";
        multiActivity.JumpToUI = "Test";
        multiActivity.UITriggerArea = "TestArea";
        multiActivity.WebUrl = "www.baidu.com";
        multiActivity.Title = "多日登陆";
        multiActivity.Description = "测试";
        multiActivity.PopType = 1;
        multiActivity.PopIndex = 10;
        multiActivity.isSingleTab = true;

        multiDayLoginActivity.ActivityInfo = new HuoDong();
        // ActivityInfo ends up as the multiActivity filled in above, replacing the empty HuoDong
        // assigned on the previous line.
        multiDayLoginActivity.ActivityInfo = multiActivity;

        var rewardItem1 = _TestCreateRewardItem(1, 1, "1:2");
        var rewardItem2 = _TestCreateRewardItem(2, 2, "1:2;3:4");
        var rewardItem3 = _TestCreateRewardItem(3, 3, "1:2;3:4;5:6");
        multiDayLoginActivity.m_RewardList = new System.Collections.Generic.List<MultiDayLoginRewardItem>();
        multiDayLoginActivity.m_RewardList.Add(rewardItem1);
        multiDayLoginActivity.m_RewardList.Add(rewardItem2);
        multiDayLoginActivity.m_RewardList.Add(rewardItem3);

        return multiDayLoginActivity;
    }

    /// <summary>
    /// ID and Dayth are set separately, and the rewards string is stored without parsing.
    /// </summary>
    private MultiDayLoginRewardItem _TestCreateRewardItem(int ID,int dayth, string rewards)
    {
        var item = new MultiDayLoginRewardItem();
        item.ID = ID;
        item.Dayth = dayth;
        item.Rewards = rewards;
        return item;
    }
}

/*
 * Keeps the big gift pack activity's records in step with the server's current activity.
 * ReqUpdateBigLiBaoSaveInfo compares the server activity Id with the Id saved in player prefs.
 * When they differ, it clears the pack item records and the pack's finished-task entries in both
 * login data copies, WebServerMonitor's and ProxyUser's. SaveBiLiBaoInfo records a purchase into
 * the same two copies. Both paths set WebServerMonitor.SaveLoginMsgPerFrame after writing.
 * AddActivityData hands panel setup to HuoDongManager, and the test methods build a local fixture
 * activity.
 */
using System.Collections.Generic;

/// <summary>
/// 活动大礼包
/// </summary>
public class HuoDongBigLiBaoManager : Singleton<HuoDongBigLiBaoManager>
{
    /// <summary>
    /// Only IsInActivityTime reads this field, and only to see whether it has reward items. The
    /// activity whose time is checked is the argument, not this field.
    /// </summary>
    public BigLiBaoActivity m_BigLiBaoActivitys = new BigLiBaoActivity();

    public override void Init()
    {
        
    }

    public void AddListener()
    {
    }

    public void ReleaseListener()
    {
    }

    /// <summary>
    /// 添加huodong活动数据 大礼包
    /// </summary>
    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        // Result is whatever HuoDongManager returns for the server's single pack activity, given
        // its hud type, panel name and red-point type.
        return HuoDongManager.instance.AddActivityData_Multi<HuoDongBigLiBaoTaskPanel, BigLiBaoActivity>(hudHuoDong, ProxyUser.Instance.RecServerControl.BigLiBaoActivity, (int)HudType.BigLiBaoHud, "BigLiBaoTaskPanel", RedPointType.活动_大礼包);
    }

    public bool IsInActivityTime(BigLiBaoActivity continueChargeActivity)
    {
        // Returns false while this manager's own activity has no reward items, even if the
        // argument would be in time. Otherwise the argument's start and end strings decide.
        if (m_BigLiBaoActivitys == null || m_BigLiBaoActivitys.BigLiBaoRewardItems.Count == 0)
        {
            return false;
        }
        return HuoDongManager.instance.IsActivityInTime(continueChargeActivity.ActivityInfo.StartTime, continueChargeActivity.ActivityInfo.EndTime);
    }

    public void ReqUpdateBigLiBaoSaveInfo()
    {
        BigLiBaoActivity item = ProxyUser.Instance.RecServerControl.BigLiBaoActivity;
        if (item == null)
        {
            return;
        }

        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }
        // An activity Id of 0 returns early, so nothing is reset or saved.
        if (item.ActivityInfo.Id == 0)
        {
            return;
        }
        // The saved Id defaults to 0 when absent, so the first real activity seen (say Id 110)
        // differs from it and triggers a reset.
        int savedBigLiBaoId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.BigLiBaoID.ToString(), 0, false, WebServerMonitor.Instance.LoginData);
        if (item.ActivityInfo.Id != savedBigLiBaoId)//重置
        {
            // Both login data copies are reset so they agree. The second call returns early if
            // ProxyUser has no RecLogin.
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData, item.ActivityInfo.Id);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin, item.ActivityInfo.Id);
            // Storing the new Id afterwards makes the reset run once per new activity: the next
            // call finds 110 equal to 110 and does nothing.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.BigLiBaoID.ToString(), item.ActivityInfo.Id, false);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    /// <summary>
    /// Empties the pack item records, stamps them with the new activity Id, then drops the pack's
    /// finished-task entries.
    /// </summary>
    private void _ResetSaveInfo(RecLogin recLogin, int Id)
    {
        if (recLogin == null)
        {
            return;
        }
        recLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic.Clear();
        recLogin.UserInfo.BigLiBaoInfo.Id = Id;
        _ClearSaveData(recLogin.UserInfo);
    }

    private void _ClearSaveData(UserInfo userInfo)
    {
        if (userInfo.HasFinishDailyTasks != null)
        {
            // Walks backward so that RemoveAt does not shift unvisited entries and skip one.
            for (int i = userInfo.HasFinishDailyTasks.Count - 1; i >= 0; i--)
            {
                string tmpRemoveStr = userInfo.HasFinishDailyTasks[i];
                // Entries begin with a task type number and an underscore. The underscore keeps a
                // type number that merely starts with the same digits from matching.
                if (tmpRemoveStr.StartsWith(((int)(TaskAchieveType.BigLiBao)).ToString() + "_"))
                {
                    userInfo.HasFinishDailyTasks.RemoveAt(i);
                }
            }
        }
    }

    public  void GetRewards(RecLogin recLogin, int id)
    {
        // Expects a record for id to exist already. It counts a claim by raising GetCount on the
        // given login data only.
        recLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic[id].GetCount++;
    }

    /// <summary>
    /// 保存购买信息
    /// </summary>
    public void SaveBiLiBaoInfo(BuyData payItem)
    {
        if (payItem == null)
        {
            return;
        }
        BigLiBaoActivity bigLiBaoActivity = ProxyUser.Instance.RecServerControl.BigLiBaoActivity;
        if (bigLiBaoActivity == null)
        {
            return;
        }
        // Every item whose BuyId matches the purchase is recorded, because the loop does not stop
        // at the first match.
        for (int i = 0, count = bigLiBaoActivity.BigLiBaoRewardItems.Count; i < count; ++i)
        {
            BigLiBaoRewardItem tmpItem = bigLiBaoActivity.BigLiBaoRewardItems[i];
            if (bigLiBaoActivity.BigLiBaoRewardItems[i].BuyId == payItem.Id)
            {
                // The purchase is written into both login data copies so they stay equal.
                SaveItemsInfo(WebServerMonitor.Instance.LoginData.UserInfo, tmpItem);
                SaveItemsInfo(ProxyUser.Instance.RecLogin.UserInfo, tmpItem);
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }
        }
    }

    public void SaveItemsInfo(UserInfo saveInfo, BigLiBaoRewardItem itemInfo)
    {
        // Records are keyed by 20 minus the item Id. Item Id 3 lands under key 17, and a repeat
        // purchase raises that record's BuyCount from 1 to 2.
        if (saveInfo.BigLiBaoInfo.BigLiBaoItemdic.ContainsKey(20 - itemInfo.Id))
        {
            saveInfo.BigLiBaoInfo.BigLiBaoItemdic[20 - itemInfo.Id].BuyCount++;
        }
        else
        {
            // A first purchase creates the record with count 1, the item's type, Count and BuyId,
            // and 0 for the fourth argument.
            saveInfo.BigLiBaoInfo.BigLiBaoItemdic.Add(20 - itemInfo.Id, new BigLiBaoItemInfo(20 - itemInfo.Id, 1, itemInfo.type, 0, itemInfo.Count, itemInfo.BuyId));
        }
    }

    /// <summary>
    /// Builds a local fixture with five reward items. Their reward strings are stored as given, not
    /// parsed.
    /// </summary>
    public BigLiBaoActivity TestBigLiBaoActivity()
    {
        BigLiBaoActivity activity = new BigLiBaoActivity();
        activity.ActivityTitle = "测试大礼包充值标题";

        HuoDong hd = new HuoDong();
        hd.Id = 110;
        hd.ActivityType = "TestActivity";
        hd.StartTime = "2017-12-20 3:32:30";
        hd.EndTime = "2019-12-30 15:32:30";
        hd.BgImg = "TestImg";
        hd.JumpToUI = "Test";
        hd.UITriggerArea = "TestArea";
        hd.WebUrl = "www.baidu.com";
        hd.Title = "test礼包";
        hd.Description = "测试";
        hd.PopType = 1;
        hd.PopIndex = 10;
        hd.isSingleTab = true;
        hd.HuoDongStyle = 1;

        activity.ActivityInfo = hd;

        activity.BigLiBaoRewardItems = new List<BigLiBaoRewardItem>();
        activity.BigLiBaoRewardItems.Add(_TestCreateContinueChargeItem(1, 10, "868;1;true|2;1;false", "1元", 100011,2));
        activity.BigLiBaoRewardItems.Add(_TestCreateContinueChargeItem(2, 10, "1;1;true|2;1;false", "1元", 100012, 1));
        activity.BigLiBaoRewardItems.Add(_TestCreateContinueChargeItem(3, 10, "868;1;true|2;1;false", "1元", 100013, 1));
        activity.BigLiBaoRewardItems.Add(_TestCreateContinueChargeItem(4, 10, "1;1;true|2;1;false", "1元", 100014, 1));
        activity.BigLiBaoRewardItems.Add(_TestCreateContinueChargeItem(5, 10, "1;1;true|2;1;false", "1元", 100015, 1));

        return activity;
    }

    /// <summary>
    /// Maps the helper's arguments onto a reward item, with ChargeNum filling Count.
    /// </summary>
    private BigLiBaoRewardItem _TestCreateContinueChargeItem(int ID, int ChargeNum, string rewardsStr, string desc, int buyid, int _type)
    {
        return new BigLiBaoRewardItem
        {
            Id = ID,
            type = _type,
            Description = desc,
            BuyId = buyid,
            Rewards = rewardsStr,//奖励道具
            Count = ChargeNum,//购买数量
        };
    }
}

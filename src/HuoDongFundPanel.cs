/*
 * Shows a FundActivity through a fixed set of HuoDongFundItem slots assigned in the Inspector.
 * InitData stores the activity, and Init sets the tab title and fills the panel. _UpdateUI sorts
 * the activity's fund item IDs in ascending order. It gives each slot the fund item and saved
 * state for the ID at the same index, then writes the title, the hint and the description. A
 * FUND_ACTIVITY_REFRESH broadcast with this activity's id triggers a new _UpdateUI while listeners
 * are registered.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Broadcast;

public class HuoDongFundPanel : HuoDongSecondPanel
{
    private FundActivity m_FundActivity;

    public UILabel m_ActivityTitleLbl;
    public UILabel m_HintLbl;
    public UILabel HuoDongDescribe;

    /// <summary>
    /// The number of slots decides how many fund items are shown. Each slot i needs a matching i-th
    /// ID in the sorted list.
    /// </summary>
    public List<HuoDongFundItem> m_FundItemList = new List<HuoDongFundItem>();

    public override void InitData(ActivityBase act)
    {
        m_FundActivity = act as FundActivity;
    }

    public override void Init(HudHuoDongBase manager)
	{
        manager.SetTabTitle(_huoDongType, m_FundActivity.ActivityInfo.Title);
		SetData();
	}

    public override bool FilterActivity()
    {
        if(m_FundActivity == null)
        {
            return true;
        }
        return m_FundActivity.FilterActivity();
    }

    public override void SetData()
    {
        base.SetData();

        _UpdateUI();
    }

    private List<int> GetFundItemIDList(FundActivity activity)
    {
        List<int> fundItemIDList = new List<int>();
        for (int i = 0, iMax = activity.FundItemList.Count; i < iMax; ++i)
        {
            fundItemIDList.Add(activity.FundItemList[i].ID);
        }

        // Ascending order by ID, so IDs 30, 10, 20 go to slots 0, 1, 2 as 10, 20, 30.
        fundItemIDList.Sort((int lhs, int rhs) => 
        {
            return lhs - rhs;
        });

        return fundItemIDList;
    }

    private void _UpdateUI()
    {
        List<int> fundItemIDList = GetFundItemIDList(m_FundActivity);

        for (int i = 0, iMax = m_FundItemList.Count; i < iMax; ++i)
        {
            FundItem fundItem = Singleton<HuoDongFundManager>.Instance.GetFundItemByID(m_FundActivity, fundItemIDList[i]);
            // The saved state is looked up by activity id and fund item ID in the logged-in user's
            // FundActivityInfoDic.
            FundItemSaveInfo fundItemSaveInfo = Singleton<HuoDongFundManager>.Instance.GetFundItemSaveInfo(m_FundActivity.ActivityInfo.Id, fundItemIDList[i], ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic);

            m_FundItemList[i].Init(m_FundActivity, fundItem, fundItemSaveInfo, i); 
        }

        m_ActivityTitleLbl.text = m_FundActivity.ActivityTitle;

        string startTime = m_FundActivity.ActivityInfo.StartTime;

        string endTime = m_FundActivity.ActivityInfo.EndTime;

        string rewardTimeEnd = Singleton<HuoDongFundManager>.Instance.GetFundRewardEndTime(m_FundActivity.ActivityInfo.Id);

        // While the purchase window is open, the hint shows start to end. Afterwards it shows
        // start to the reward end time that HuoDongFundManager returns for this activity.
        if (Singleton<HuoDongManager>.Instance.IsActivityInTime(m_FundActivity.ActivityInfo.StartTime, m_FundActivity.ActivityInfo.EndTime, true))
        {
            m_HintLbl.text = string.Format("[634037]抢购时间[ff3000]{0}-{1}[-]  购买后记得每天及时领取哦,过时不领将不会累积到下一天[-]", _FormatTimeUI(startTime), _FormatTimeUI(endTime));
        }
        else
        {
            m_HintLbl.text = string.Format("[634037]领奖时间[ff3000]{0}-{1}[-]  购买后记得每天及时领取哦,过时不领将不会累积到下一天[-]", _FormatTimeUI(startTime), _FormatTimeUI(rewardTimeEnd));
        }

        HuoDongDescribe.text = m_FundActivity.ActivityInfo.Description;
    }

    private string  _FormatTimeUI(string timeStr)
    {
        // Parses the time string, passes it through Common.GetStandardDateTime, and formats it as
        // month and day with the Chinese month and day suffixes, for example 3月15号.
        DateTime time = Common.GetStandardDateTime(Convert.ToDateTime(timeStr));

        return time.ToString("M月d号");
    }

    public override void AddListener()
    {
        base.AddListener();

        // Must be matched by ReleaseListener with the same handler so the broadcast stops reaching
        // this panel.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.FUND_ACTIVITY_REFRESH.ToString(), _OnBuyFund);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.FUND_ACTIVITY_REFRESH.ToString(), _OnBuyFund);
    }

    private void _OnBuyFund(int activityID)
    {
        // The broadcast carries an activity id; refreshes for other fund activities are ignored.
        if (m_FundActivity.ActivityInfo.Id == activityID)
        {
            _UpdateUI();
        }
    }
}

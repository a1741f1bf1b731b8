/*
 * Describes a multi-day login activity as a title and a list of day-numbered rewards. Filtering
 * returns true when server control data is missing or not yet requested, the Id is zero, or the
 * activity is out of time.
 */
using System.Collections.Generic;

public class MultiDayLoginActivity:ActivityBase
{
    public string ActivityTitle;
    public List<MultiDayLoginRewardItem> m_RewardList;
    public override bool FilterActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl || ActivityInfo.Id==0)
        {
            return true;
        }
        if (!HuoDongManager.Instance.IsActivityInTime(ActivityInfo.StartTime, ActivityInfo.EndTime, true))
        {
            return true;
        }
        // Once the claimed count reaches the reward count, for example 7 of 7, the activity is
        // filtered; a higher count filters it too.
        if (ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo.MultiLoginGetRewardCount >= m_RewardList.Count)
        {
            return true;
        }
        return false;
    }
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.MultiDayLogin();
    }
}
public class MultiDayLoginRewardItem
{
    public int ID;
    public int Dayth;
    public string Rewards;
}

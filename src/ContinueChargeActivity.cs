/*
 * Describes a continuous-charge activity: a title, per-day rewards and one final reward.
 * FilterActivity returns true, which filters the activity out, when server control data is missing
 * or not yet requested, the Id is zero, or the activity is outside its time window. Otherwise it
 * counts this activity's finished task keys and filters the activity once every reward, including
 * the final one, has been claimed. The red point comes from RedPointMonitor's ContinueChargeTask
 * check for this CliID.
 */
using System.Collections.Generic;
using System;
public class ContinueChargeActivity : ActivityBase
{
    /// <summary>
    /// 活动名称
    /// </summary>
    public string ActivityTitle;
    /// <summary>
    /// 奖励列表
    /// </summary>
    public List<ContinueChargeItem> m_RewardList;
    /// <summary>
    /// 最终奖励
    /// </summary>
    public ContinueChargeFinalItem m_FinalReward;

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
        var hasFinishDailyTasks = ProxyUser.Instance.RecLogin.UserInfo.HasFinishDailyTasks;

        int mark = 0;
        for (int i = 0, length = hasFinishDailyTasks.Count; i < length; i++)
        {
            string key = hasFinishDailyTasks[i];
            // Final reward keys are counted on their task-type prefix and must end with this
            // activity's CliID.
            if (key.StartsWith((int)DailyTaskType.ContinueChargeTaskFinalReward + "_"))
            {
                if (key.EndsWith("_" + ActivityInfo.CliID))
                {
                    mark++;
                }
            }
            else
            {
                // Other keys may use any task type from ContinueChargeTask up to, but not
                // including, the final-reward type; the break keeps one key from being counted
                // twice.
                for (int j = (int)DailyTaskType.ContinueChargeTask; j < (int)DailyTaskType.ContinueChargeTaskFinalReward; j++)
                {
                    if (key.StartsWith(j + "_") && key.EndsWith("_" + ActivityInfo.CliID))
                    {
                        mark++;
                        break;
                    }
                }
            }
        }

        // Example: three daily rewards plus the final reward give c = 4.
        int c = m_RewardList.Count + 1;//表示全领取了
        // Only an exact match filters the activity; a count above c leaves it shown.
        if (mark == c)
        {
            return true;
        }

        return false;
    }
    public override bool CheckRedPoint()
    {
        return RedPointMonitor.DailyTask(DailyTaskType.ContinueChargeTask, ActivityInfo.CliID.ToString());
    }




}
public class ContinueChargeItem
{
    public int ID;
    public int Dayth;
    public int ChargeNum;
    public string Rewards;
}
public class ContinueChargeFinalItem
{
    public int ID;
    public int TotalDays;
    public string Rewards;
}

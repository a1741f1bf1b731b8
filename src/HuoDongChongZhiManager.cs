/*
 * Links accumulated-charge activities to the HuoDong panel system and to daily task data.
 * AddActivityData hands the server's activity list to HuoDongManager together with the activity
 * and task hud types. TryGetChongZhiDataByDailyTaskData resolves a task back to its activity and
 * award tier. TestCreateAccumulateAct builds a fixture from an existing activity.
 */
using Broadcast;
using System.Collections.Generic;

/// <summary>
/// 活动充值数据管理
/// </summary>
public class HuoDongChongZhiManager : Singleton<HuoDongChongZhiManager>
{
    public override void Init()
    {
    }

    /// <summary>
    /// 添加huodong活动数据
    /// </summary>
    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        return HuoDongManager.instance.AddActivityData_Multi<HuoDongChongZhiTaskPanel, AccumulateChargeActitivy>(hudHuoDong, ProxyUser.Instance.RecServerControl.AccumulateChargeList, (int)HudType.ChongZhiHuoDongHud, (int)HudType.ChongZhiTaskHud, "ChongZhiTaskPanel", RedPointType.活动_充值);
    }

    #region 活动模拟数据
    public AccumulateChargeActitivy TestCreateAccumulateAct(AccumulateChargeActitivy template)
    {
        AccumulateChargeActitivy act = new AccumulateChargeActitivy();
        act.Awards = new List<AccumulateChargeActivityAwards>();
        // The template's award list is assigned by reference, so the fixture and the template
        // share one list.
        act.Awards = template.Awards;
        // Only Id, start time, end time and Description come from the template; the other fields
        // get fixed test values.
        HuoDong hd = template.ActivityInfo;
        HuoDong tmpActivityInfo = new HuoDong();
        tmpActivityInfo.Id = hd.Id;
        tmpActivityInfo.ActivityType = "TestActivity";
        tmpActivityInfo.StartTime = hd.StartTime;
        tmpActivityInfo.EndTime = hd.EndTime;
        tmpActivityInfo.BgImg = string.Empty;
        tmpActivityInfo.JumpToUI = "Test";
        tmpActivityInfo.UITriggerArea = "TestArea";
        tmpActivityInfo.WebUrl = "www.baidu.com";
        tmpActivityInfo.Title = "Test---";
        tmpActivityInfo.Description = hd.Description;
        tmpActivityInfo.PopType = 1;
        tmpActivityInfo.PopIndex = 10;
        tmpActivityInfo.isSingleTab = true;

        act.ActivityInfo = tmpActivityInfo;
        return act;
    }

    public void TryGetChongZhiDataByDailyTaskData(DailyTaskData taskData, out AccumulateChargeActitivy activity, out AccumulateChargeActivityAwards awards)
    {
        // Both outputs start null, so callers see null for whatever is not found.
        awards = null;
        activity = null;

        List<AccumulateChargeActitivy> chongZhiActivityList = ProxyUser.Instance.RecServerControl.AccumulateChargeList;
        if (chongZhiActivityList != null)
        {
            for (int i = 0, count = chongZhiActivityList.Count; i < count; ++i)
            {
                // The activity match compares the CliID's text with the task's AdditionalKey, and
                // the first match wins.
                if (chongZhiActivityList[i].ActivityInfo.CliID.ToString() == taskData.AdditionalKey)
                {
                    activity = chongZhiActivityList[i];
                    break;
                }
            }
            if (activity != null)
            {
                for (int i = 0, count = activity.Awards.Count; i < count; ++i)
                {
                    
                    // The tier is the first award whose ChargeNum equals AchieveValue1. The
                    // activity can be set while awards stays null.
                    if (activity.Awards[i].ChargeNum == taskData.AchieveValue1)
                    {
                        awards = activity.Awards[i];
                        break;
                    }
                }
            }
        }
    }
    #endregion
}

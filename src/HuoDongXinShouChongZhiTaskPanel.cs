/*
 * Wraps a DailyTaskPanel as a recharge-task activity tab. Init sets up the task list, and listener
 * registration is forwarded to it right after the base class. SetData refreshes its active-value
 * panel and the time label from HuoDongXinShouChongZhiManager, which also decides filtering.
 */
using UnityEngine;

public class HuoDongXinShouChongZhiTaskPanel : HuoDongSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;
    public UILabel HuoDongTimeLbl;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        _huoDongType = HuoDongType.XinShouChongZhi;

        //--- 任务列表初始化
        DailyTaskPanel.Init(HudType.HudHuoDong, -1, string.Empty);
    }

    public override void AddListener()
    {
        base.AddListener();
        DailyTaskPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        DailyTaskPanel.ReleaseListener();
    }

    public override void SetData()
    {
        base.SetData();
        // The active-value sub-panel is optional, so it is refreshed only when assigned.
        if (DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }

        HuoDongTimeLbl.text = Singleton<HuoDongXinShouChongZhiManager>.Instance.GetActivityTimeUI();
    }

    // 时间存在判断
    public override bool FilterActivity()
    {
        return Singleton<HuoDongXinShouChongZhiManager>.Instance.HandleBanActivity();
    }
}

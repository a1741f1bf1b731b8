/*
 * Activity tab for an AccumulateChargeActitivy that embeds a DailyTaskPanel. InitData keeps the
 * activity, or null for any other type, and Init builds the task list keyed by the activity's
 * CliID and renames the tab only when an activity is held. FilterActivity bans the tab when there
 * is no activity, and SetData returns early in that case.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public class HuoDongChongZhiTaskPanel : HuoDongSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;

    public UILabel HuoDongTimeLbl;
    public UILabel m_TitleLbl;
    public UILabel HuoDongDescribe;

    private AccumulateChargeActitivy m_AccumulateAct = null;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);

        if (this.m_AccumulateAct != null)
        {
            // CliID, as a string, goes through DailyTaskPanel.Init to GetTaskDatasByType as the
            // additionalKey.
            DailyTaskPanel.Init(manager.HudType, -1, this.m_AccumulateAct.ActivityInfo.CliID.ToString());
            this.Manager.SetTabTitle(this._huoDongType, this.m_AccumulateAct.ActivityInfo.Title);
        }
    }

    public override void InitData(ActivityBase act)
    {
        this.m_AccumulateAct = act as AccumulateChargeActitivy;
    }

    public override bool FilterActivity()
    {
        if (this.m_AccumulateAct == null)
        {
            return true;
        }

        return this.m_AccumulateAct.FilterActivity();
    }

    public override void AddListener()
    {
        base.AddListener();

        this.DailyTaskPanel.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        this.DailyTaskPanel.ReleaseListener();
    }

    public override void SetData()
    {
        base.SetData();

        if (this.m_AccumulateAct == null)
        {
            return;
        }

        if (this.DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            this.DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }

        // The start and end times go through Convert.ToDateTime before formatting, whereas the big
        // gift panel passes them to FormatTimeUI directly.
        DateTime startTime = Convert.ToDateTime(this.m_AccumulateAct.ActivityInfo.StartTime);
        DateTime endTime = Convert.ToDateTime(this.m_AccumulateAct.ActivityInfo.EndTime);
        this.HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(startTime, endTime, true, "活动时间");
        this.m_TitleLbl.text = this.m_AccumulateAct.ActivityInfo.Title;
        this.HuoDongDescribe.text = this.m_AccumulateAct.ActivityInfo.Description;
    }
}

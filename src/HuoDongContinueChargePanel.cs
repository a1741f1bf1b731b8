/*
 * Shows a ContinueChargeActivity inside a DailyTaskPanel. InitData must run before Init, because
 * Init needs the stored activity to pass its client ID to the task panel and to set the tab title.
 * SetData refreshes the active-value sub panel and then fills the time, title and description
 * labels. Listener setup and teardown are passed on to the DailyTaskPanel after the base class
 * runs.
 */
using UnityEngine;

using Broadcast;

public class HuoDongContinueChargePanel : HuoDongSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;
    public UILabel HuoDongTimeLbl;
    public UILabel m_ActivityTitleLbl;
    public UILabel HuoDongDescribe;

    private ContinueChargeActivity m_ContinueChargeAct;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        // If InitData was not given a ContinueChargeActivity, the field is null, and Init sets
        // neither the task panel nor the tab title.
        if (m_ContinueChargeAct != null)
        {
            DailyTaskPanel.Init(manager.HudType, -1, m_ContinueChargeAct.ActivityInfo.CliID.ToString());
            Manager.SetTabTitle(_huoDongType, m_ContinueChargeAct.ActivityInfo.Title);
        }
    }

    public override void InitData(ActivityBase act)
    {
        m_ContinueChargeAct = act as ContinueChargeActivity;
    }

    public override bool FilterActivity()
    {
        if (m_ContinueChargeAct == null)
        {
            // Returns true when there is no activity of this type; otherwise the activity's own
            // FilterActivity decides.
            return true;
        }
        return m_ContinueChargeAct.FilterActivity();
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

        if (DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }

        // An Id of 0 counts as no activity, so the labels keep whatever text they had before.
        if (m_ContinueChargeAct != null && m_ContinueChargeAct.ActivityInfo.Id != 0)
        {
            HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(m_ContinueChargeAct.ActivityInfo.StartTime, m_ContinueChargeAct.ActivityInfo.EndTime, true, "活动时间");
            m_ActivityTitleLbl.text = m_ContinueChargeAct.ActivityTitle;
            HuoDongDescribe.text = m_ContinueChargeAct.ActivityInfo.Description;
        }
    }
}

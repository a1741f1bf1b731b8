/*
 * Activity tab for a BigLiBaoActivity that embeds a DailyTaskPanel. InitData keeps the activity,
 * or null for any other type, and Init builds the task list and renames the tab only when an
 * activity is held. FilterActivity bans the tab when no activity is held or when the activity's
 * own filter says so. SetData refreshes the active value panel, and fills the time, title and
 * description labels only for an activity whose Id is non-zero.
 */
using UnityEngine;
using Newtonsoft.Json;

public class HuoDongBigLiBaoTaskPanel : HuoDongSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;

    public UILabel HuoDongTimeLbl;
    public UILabel m_ActivityTitleLbl;
    public UILabel HuoDongDescribe;

    private BigLiBaoActivity m_BigLiBaoAct = null;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);

        if (this.m_BigLiBaoAct != null)
        {
            // The HUD's own HudType is passed on as the task items' HudType.
            this.DailyTaskPanel.Init(manager.HudType);

            this.Manager.SetTabTitle(this._huoDongType, this.m_BigLiBaoAct.ActivityInfo.Title);
        }
    }

    public override void InitData(ActivityBase act)
    {
        this.m_BigLiBaoAct = act as BigLiBaoActivity;
    }

    public override bool FilterActivity()
    {
        if (this.m_BigLiBaoAct == null)
        {
            return true;
        }

        return this.m_BigLiBaoAct.FilterActivity();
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

        if (this.DailyTaskPanel.DailyTaskActiveValuePanel != null)
        {
            this.DailyTaskPanel.DailyTaskActiveValuePanel.UpdateUI();
        }

        if (m_BigLiBaoAct != null && m_BigLiBaoAct.ActivityInfo.Id != 0)
        {
            this.HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(m_BigLiBaoAct.ActivityInfo.StartTime, m_BigLiBaoAct.ActivityInfo.EndTime, true, "活动时间");
            this.m_ActivityTitleLbl.text = this.m_BigLiBaoAct.ActivityTitle;
            this.HuoDongDescribe.text = this.m_BigLiBaoAct.ActivityInfo.Description;
        }
    }
}

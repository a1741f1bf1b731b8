/*
 * Shows a NewLotteryActivity alongside a task list. InitData keeps the activity, Init uses it to
 * set up the DailyTaskPanel and the tab title, and SetData refreshes the active-value panel plus
 * the time, title and description labels. InitData must run before Init, or the task panel is
 * never set up.
 */
using UnityEngine;

public class HuoDongZhaoMuTaskPanel : HuoDongSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;
    public UILabel HuoDongTimeLbl;
    public UILabel m_ActivityTitleLbl;
    public UILabel HuoDongDescribe;

    private NewLotteryActivity m_ZhaoMuAct;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        if (m_ZhaoMuAct != null)
        {
            //--- 任务面板初始化
            DailyTaskPanel.Init(manager.HudType, -1, string.Empty);
            
            // 设置标签名字
            Manager.SetTabTitle(_huoDongType, m_ZhaoMuAct.ActivityInfo.Title);
        }
    }

    public override void InitData(ActivityBase act) 
    {
        m_ZhaoMuAct = act as NewLotteryActivity;
    }

    public override bool FilterActivity()
    {
        // No activity means true; otherwise the activity's own filter answers.
        if (m_ZhaoMuAct == null)
            return true;
        return m_ZhaoMuAct.FilterActivity();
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
        

        // Labels are filled only for an activity with a non-zero Id; otherwise they keep their
        // previous text. The title label uses ActivityTitle, while the tab uses
        // ActivityInfo.Title.
        if (m_ZhaoMuAct != null && m_ZhaoMuAct.ActivityInfo.Id != 0)
        {
            HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(m_ZhaoMuAct.ActivityInfo.StartTime, m_ZhaoMuAct.ActivityInfo.EndTime, true, "活动时间");
            m_ActivityTitleLbl.text = m_ZhaoMuAct.ActivityTitle;
            HuoDongDescribe.text = m_ZhaoMuAct.ActivityInfo.Description;
        }
        
    }
}

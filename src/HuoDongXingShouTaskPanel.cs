/*
 * Hosts a DailyTaskPanel under the task HUD. Init sets the task type and sets up the list,
 * listener calls are forwarded to the list after the base step, and SetData refreshes the optional
 * active-value panel.
 */
using UnityEngine;

public class HuoDongXingShouTaskPanel : TaskSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;

    public override void Init(HudTask manager)
    {
        base.Init(manager);
        _taskType = TaskType.XinShou;

        //--- 任务列表初始化
        DailyTaskPanel.Init(HudType.HudTask, -1, string.Empty);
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
    }
}

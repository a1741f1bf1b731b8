using UnityEngine;

using Broadcast;

/// <summary>
/// Task tab for routine tasks, which sets _taskType after base.Init.
/// </summary>
public class HuoDongRiChangTaskPanel : TaskSecondPanel
{
    public DailyTaskPanel DailyTaskPanel;

    public override void Init(HudTask manager)
    {
        base.Init(manager);
        _taskType = TaskType.RiChang;
        // The -1 and empty id mirror the daily task tab; the panel is not tied to an activity.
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

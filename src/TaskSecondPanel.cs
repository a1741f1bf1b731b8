/*
 * A task panel that records its owning HudTask and exposes the task type used to match tabs.
 */
using UnityEngine;

public class TaskSecondPanel : TabSecondPanel
{
    protected HudTask _manager;
    protected TaskType _taskType;
    public TaskType TaskType => _taskType;

    public virtual void Init(HudTask manager)
    {
        _manager = manager;
    }
}

/// <summary>
/// TaskItemStateType values under the name RedPointMonitor uses.
/// </summary>
public static class DailyTaskItemState
{
    /// <summary> 可领取 </summary>
    public const TaskItemStateType EnableGetReward = TaskItemStateType.CanGet;
}

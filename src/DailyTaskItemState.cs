/// <summary>
/// The state (TaskItemStateType) of a daily task that shows the red point.
/// </summary>
public static class DailyTaskItemState
{
    /// <summary> 可领取 </summary>
    public const TaskItemStateType EnableGetReward = TaskItemStateType.CanGet;
}

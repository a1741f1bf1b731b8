/// <summary>
/// Daily task rows with a meaning of their own (DailyTaskData.Id).
/// </summary>
public enum DailyTaskID
{
    XiaoHaoActivity = 0,
}

/// <summary>
/// Daily task rows by quest, the id that starts a finished-task key (Common.GetDailyTaskKey).
/// </summary>
public enum DailyTaskQuestType
{
    Huodong_ChongZhiTeHui = 0,
}

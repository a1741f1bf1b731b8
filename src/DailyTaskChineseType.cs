/// <summary>
/// Nine task kinds valued 1 through 9 after None at 0.
/// </summary>
public enum DailyTaskChineseType
{
    None = 0,
    每日任务 = 1,
    新手任务 = 2,
    日常任务 = 3,
    充值任务 = 4,
    新手充值任务 = 5,
    累计消耗 = 6,
    连续充值任务 = 7,
    招募任务 = 8,
    大礼包任务 = 9,
}

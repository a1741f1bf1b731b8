/// <summary>
/// 七日活动一项任务的完成情况：进度FenZi/FengMu与状态
/// </summary>
public class SevenDayCeleResult
{
    public SevenDayCeleStatus status;

    /// <summary>
    /// 当前进度
    /// </summary>
    public int FenZi;

    /// <summary>
    /// 目标进度
    /// </summary>
    public int FengMu;
}

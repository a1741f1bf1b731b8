/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendDailyData : RecWebBase
{
    // 日常 无回复
}

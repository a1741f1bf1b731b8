/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendAchievementData : RecWebBase
{
    // 成就 无回复
}

/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendLevelData : RecWebBase
{
    // 等级 无回复
}

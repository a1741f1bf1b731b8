/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendGameData : RecWebBase
{
    // 游戏记录信息 无回复
}

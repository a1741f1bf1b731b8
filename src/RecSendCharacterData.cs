/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendCharacterData : RecWebBase
{
    // 卡牌 无回复
}

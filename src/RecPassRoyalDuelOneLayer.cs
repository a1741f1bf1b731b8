/// <summary>
/// The server sends no RecData body for this message, so this class only marks the reply type.
/// </summary>
public class RecPassRoyalDuelOneLayer : RecWebBase
{
    /// 返回结果
    /// 无RecData消息返回
}

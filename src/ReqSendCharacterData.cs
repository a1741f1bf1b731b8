/// <summary>
/// 上传卡牌
/// </summary>
public class ReqSendCharacterData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Sets just the message type and then defers to the base request.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_CHARACTER_DATA;
        base.HttpRequest();
    }
}

/// <summary>
/// 等级数据
/// </summary>
public class ReqSendLevelData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Tags the message type, then leaves everything else to ReqWebBase.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_LEVEL_DATA;
        base.HttpRequest();
    }
}

/// <summary>
/// 基础信息
/// </summary>
public class ReqSendUserOtherInfoData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Only sets the message type; the request body comes from ReqWebBase.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_USER_OTHER_INFO_DATA;
        base.HttpRequest();
    }
}

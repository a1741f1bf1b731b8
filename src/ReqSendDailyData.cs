/// <summary>
/// 上传日程信息
/// </summary>
public class ReqSendDailyData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Only sets the message type; the request body comes from ReqWebBase.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_DAILY_DATA;
        base.HttpRequest();
    }
}

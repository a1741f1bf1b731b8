/// <summary>
/// 保存系统设置
/// </summary>
public class ReqSendSystemData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Sets just the message type and then defers to the base request.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_SYSTEM_DATA;
        base.HttpRequest();
    }
}

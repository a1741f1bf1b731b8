/// <summary>
/// 上传货币数据
/// </summary>
public class ReqSendCoinData : ReqWebBase
{
    public override void HttpRequest()
    {
        // The only step here is tagging the message type before the base call.
        WebMsgType = WEB_MSG_TYPE.REQ_SENDCOINDATA;
        base.HttpRequest();
    }
}

/// <summary>
/// 上传皇家大奖赛成绩数据
/// </summary>
public class ReqSendGameData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Sets only the message type; the base class builds and sends the request.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_GAME_DATA; 
        base.HttpRequest();
    }
}

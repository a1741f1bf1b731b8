/// <summary>
/// 上传成就
/// </summary>
public class ReqSendAchievementData : ReqWebBase
{
    public override void HttpRequest()
    {
        // Only sets the message type; the request body comes from ReqWebBase.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_ACHIEVEMENT_DATA;
        base.HttpRequest();
    }
}

/// <summary>
/// 标记为老玩家（可被新玩家输入邀请）
/// </summary>
public class ReqMarkAsSkilledPlayer : ReqWebBase
{
    public ReqMarkAsSkilledPlayer()
    {
    }

    /// <summary>
    /// Has no fields of its own: it sets the type, forces MustWebServer, then runs the base
    /// request.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_MARK_AS_SKILLED_PLAYER;
        MustWebServer = true;
        base.HttpRequest();
    }
}

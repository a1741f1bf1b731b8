/// <summary>
/// 服务器上的存档列表
/// </summary>
public class ReqSaveList : ReqWebBase
{
    public ReqSaveList()
    {
    }

    /// <summary>
    /// Has no fields of its own; it sets the type and forces MustWebServer.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SAVE_LIST;
        MustWebServer = true;
        base.HttpRequest();
    }
}

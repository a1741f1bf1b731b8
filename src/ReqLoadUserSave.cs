/// <summary>
/// 读取服务器上的存档（UserId为存档所属的玩家）
/// </summary>
public class ReqLoadUserSave : ReqWebBase
{
    /// <summary>
    ///     存档校验码
    /// </summary>
    public string Key;

    public ReqLoadUserSave()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_LOAD_USERSAVE;
        // Forced to true after any caller setting, before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The check code is added unchanged; nothing else is appended beyond the base request's
        // fields.
        request.AddField("key", Key);
        return request;
    }
}

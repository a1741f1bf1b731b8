/// <summary>
/// 账号登录，返回服务器存档
/// </summary>
public class ReqUserLogin : ReqWebBase
{
    public string Deviceid;
    public string Password;
    /// <summary>
    ///     按ID登录时的用户ID
    /// </summary>
    public string Uid;
    /// <summary>
    ///     按账号名登录时的账号名
    /// </summary>
    public string Name;
    /// <summary>
    /// Sent as its numeric enum value.
    /// </summary>
    public LoginType LoginType;
    /// <summary>
    /// Used as the channel when the caller sets none.
    /// </summary>
    public string Channel = "unknown";

    public ReqUserLogin()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_USER_LOGIN;
        // Forced to true after any caller setting, before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // All six fields are sent on every request, whichever LoginType is chosen, so unused ones
        // such as Uid or Name go out with whatever they hold.
        request.AddField("deviceid", Deviceid);
        request.AddField("pwd", Password);
        request.AddField("uid", Uid);
        request.AddField("name", Name);
        request.AddField("logintype", ((int)LoginType).ToString());
        request.AddField("ch", Channel);
        return request;
    }
}

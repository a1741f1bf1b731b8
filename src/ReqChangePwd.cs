/// <summary>
/// 修改账号密码
/// </summary>
public class ReqChangePwd : ReqWebBase
{
    public string Password;

    public ReqChangePwd()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_USER_CHANGE_PWD;
        // Forced to true after any caller setting, just before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The password string is added exactly as held.
        request.AddField("pwd", Password);
        return request;
    }
}

#region AppSite Server
/// <summary>
/// 登录
/// </summary>
public class ReqLogin : ReqWebBase
{
    /// <summary>
    /// The message type is set once in the constructor, so HttpRequest only forwards to the base.
    /// </summary>
    public ReqLogin()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_LOGIN_WEB;
    }

    public override void HttpRequest()
    {
        base.HttpRequest();
    }
}

public class RecLogin : RecWebBase
{
    public UserInfo UserInfo;
}
#endregion

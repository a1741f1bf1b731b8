/// <summary>
/// Requests server control data from the web server. HttpRequest overwrites Platform from
/// ConfigManager before sending, but the "plf" field reads GetPlatform directly rather than the
/// Platform field. "sonvs" joins Version and SonVersion with a dot, so "1.2" and "3" give "1.2.3".
/// Channel defaults to "unknown", and the device Id, the old-version flag and the game name are
/// sent as well.
/// </summary>
public class ReqServerControl : ReqWebBase
{
    public string Channel = "unknown";
    public string Platform = "android";
    public string DeviceId;
    public int IsOldVersionUser;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SERVER_CONTROL;
        MustWebServer = true;
        Platform = ConfigManager.Instance.GetPlatform();
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("version", ConfigManager.Instance.Version);
        request.AddField("sonvs", ConfigManager.Instance.Version + "." + ConfigManager.Instance.SonVersion);
        request.AddField("ch", Channel);
        request.AddField("plf", ConfigManager.Instance.GetPlatform());
        request.AddField("deviceid", DeviceId);
        request.AddField("isoldversion", IsOldVersionUser.ToString());
        request.AddField("gamename", ConfigManager.Instance.m_GameName.ToString());
        return request;
    }
}

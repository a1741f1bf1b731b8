/// <summary>
/// 兑换码领奖
/// </summary>
public class ReqPickCDKey : ReqWebBase
{
    public string CdKey;
    public string DeviceId;

    public ReqPickCDKey()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PICK_CDKEY;
        // Forced to true after any caller setting, before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Both the code and the device id are added as given strings.
        request.AddField("cdkey", CdKey);
        request.AddField("deviceid", DeviceId);
        return request;
    }
}

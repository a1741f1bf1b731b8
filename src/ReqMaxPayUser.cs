/// <summary>
/// Sends a REQ_MAX_PAY_USER message with MustWebServer set, carrying ActivityID as decimal text in
/// the "activityid" field.
/// </summary>
public class ReqMaxPayUser : ReqWebBase
{
    public int ActivityID;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_MAX_PAY_USER;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("activityid", ActivityID.ToString());
        return request;
    }
}

/// <summary>
/// 基金活动：购买基金
/// </summary>
public class ReqBuyFund : ReqWebBase
{
    public int activityID;
    public int fundItemID;

    public ReqBuyFund()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call before the base request runs.
        WebMsgType = WEB_MSG_TYPE.REQ_FUND_ACTIVITY_BUY_FUND;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Both ids go as decimal strings; for example, activity 3 and item 12 become "3" and "12".
        request.AddField("activityid", activityID.ToString());
        request.AddField("funditemid", fundItemID.ToString());
        return request;
    }
}

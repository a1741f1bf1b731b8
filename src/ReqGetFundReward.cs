/// <summary>
/// 基金活动：领取基金奖励
/// </summary>
public class ReqGetFundReward : ReqWebBase
{
    public int activityID;
    public int fundItemID;

    public ReqGetFundReward()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call; MustWebServer keeps the caller's value.
        WebMsgType = WEB_MSG_TYPE.REQ_FUND_ACTIVITY_GET_FUND_REWARD;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Same two fields as the fund purchase request; for example, activity 3 and item 12 are
        // sent as "3" and "12".
        request.AddField("activityid", activityID.ToString());
        request.AddField("funditemid", fundItemID.ToString());
        return request;
    }
}

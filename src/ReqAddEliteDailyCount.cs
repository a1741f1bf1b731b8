/// <summary>
/// 花金币增加精英副本每日挑战次数
/// </summary>
public class ReqAddEliteDailyCount : ReqWebBase
{
    public int CostGold;
    public int AddCount;

    public ReqAddEliteDailyCount()
    {
    }

    public override void HttpRequest()
    {
        // The type is fixed here on each call; MustWebServer keeps whatever the caller set.
        WebMsgType = WEB_MSG_TYPE.REQ_ADDELITE_DAILY_COUNT;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The values go as given; for example, CostGold 50 and AddCount 1 are sent as "50" and
        // "1".
        request.AddField("costgold", CostGold.ToString());
        request.AddField("addcount", AddCount.ToString());
        return request;
    }
}

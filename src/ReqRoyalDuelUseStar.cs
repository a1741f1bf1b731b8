/// <summary>
/// Sends REQ_ROYAL_DUEL_USE_STAR with UseNum written as decimal text in the "usenum" field.
/// </summary>
public class ReqRoyalDuelUseStar : ReqWebBase
{
    public int UseNum;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_USE_STAR;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("usenum", UseNum.ToString());
        return request;
    }
}

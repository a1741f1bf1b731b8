/// <summary>
/// Sends the three current card values as the curcard1 to curcard3 fields under
/// REQ_ROYAL_DUEL_CHANGE_MEMBER; ReqRoyalDuelChangeEnemyInfo builds a request with the same type
/// and fields.
/// </summary>
public class ReqRoyalDuelChangeMember : ReqWebBase
{
    public int CurCard1;
    public int CurCard2;
    public int CurCard3;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_CHANGE_MEMBER;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("curcard1", CurCard1.ToString());
        request.AddField("curcard2", CurCard2.ToString());
        request.AddField("curcard3", CurCard3.ToString());
        return request;
    }
}

/// <summary>
/// Sends REQ_ROYAL_DUEL_ADD_BUFF with the buff Id under the "royalduelbufftype" key, the
/// percentage, and IsSaoDang, which bool.ToString writes as "True" or "False".
/// </summary>
public class ReqRoyalDuelAddBuff : ReqWebBase
{
    public int RoyalDuelBuffId;
    public float AddBuffPercentage;
    public bool IsSaoDang;
    public int CostStar;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_ADD_BUFF;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("royalduelbufftype", RoyalDuelBuffId.ToString());
        request.AddField("addbuffpercentage", AddBuffPercentage.ToString());
        request.AddField("IsSaoDang", IsSaoDang.ToString());
        return request;
    }

}

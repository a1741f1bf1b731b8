/// <summary>
/// 请求皇家决斗排行榜
/// </summary>
public class ReqRoyalDuelRank : ReqWebBase
{
    /// <summary>
    /// Tags the request REQ_ROYAL_DUEL_RANK and forces it to the web server.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_RANK;
        MustWebServer = true;
        base.HttpRequest();
    }
}

/// <summary>
/// 增加体力：自动恢复或花金币购买
/// </summary>
public class ReqAddTiLi : ReqWebBase
{
    public int TiLi;
    public int CostGold;
    /// <summary>
    ///     自动恢复（true）或购买（false）
    /// </summary>
    public bool IsAutoAdd;

    public ReqAddTiLi()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call before the base request runs; MustWebServer is left as the
        // caller set it.
        WebMsgType = WEB_MSG_TYPE.REQ_ADD_TILI;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("tili", TiLi.ToString());
        request.AddField("costgold", CostGold.ToString());
        // The bool becomes "1" for automatic recovery and "0" for a gold purchase.
        request.AddField("isautoadd", IsAutoAdd ? "1" : "0");
        return request;
    }
}

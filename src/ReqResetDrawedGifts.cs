/// <summary>
/// 清空某个抽奖已抽中的记录
/// </summary>
public class ReqResetDrawedGifts : ReqWebBase
{
    public int lotteryId;

    public ReqResetDrawedGifts()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call; MustWebServer keeps the caller's value.
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_DRAWED_GIFTS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The lottery id goes as decimal text; for example, 9 becomes "9".
        request.AddField("lotteryid", lotteryId.ToString());
        return request;
    }
}

/// <summary>
/// 记录抽中的奖励
/// </summary>
public class ReqRecordDrawGifts : ReqWebBase
{
    /// <summary>
    ///     抽奖ID
    /// </summary>
    public int DrawID;
    public int GiftId;

    public ReqRecordDrawGifts()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call; MustWebServer keeps the caller's value.
        WebMsgType = WEB_MSG_TYPE.REQ_RECORD_DRQWED_GIFTS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Both ids go as decimal text; for example, draw 7 and gift 15 become "7" and "15".
        request.AddField("drawid", DrawID.ToString());
        request.AddField("giftid", GiftId.ToString());
        return request;
    }
}

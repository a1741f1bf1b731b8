/// <summary>
/// 记录已购买的礼包
/// </summary>
public class ReqRecordSoldGiftBags : ReqWebBase
{
    public int GiftBagId;

    public ReqRecordSoldGiftBags()
    {
    }

    public override void HttpRequest()
    {
        // The type is set on each call; MustWebServer keeps the caller's value.
        WebMsgType = WEB_MSG_TYPE.REQ_RECORD_SOLD_GIFTBAGS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The bag id goes as decimal text; for example, 5 becomes "5".
        request.AddField("giftbagid", GiftBagId.ToString());
        return request;
    }
}

/// <summary>
/// 累计消费（充值金额）
/// </summary>
public class ReqAddConsumption : ReqWebBase
{
    public int Consumption;

    public ReqAddConsumption()
    {
    }

    /// <summary>
    /// The message type is set on each call, just before the base request runs.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ADD_CONSUMPTION;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Sent as decimal text; for example, 30 becomes "30".
        request.AddField("consumption", Consumption.ToString());
        return request;
    }
}

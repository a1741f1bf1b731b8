/// <summary>
/// 扣减VIP刷新次数
/// </summary>
public class ReqResetNum : ReqWebBase
{
    /// <summary>
    ///     VipRefreshType
    /// </summary>
    public int ResetType;
    public int ReduceCount;

    /// <summary>
    /// This is the only constructor, so every instance gets its reset type and count at creation;
    /// for example, (2, 1) later sends resettype "2" and reducecount "1".
    /// </summary>
    public ReqResetNum(int resetType, int reduceCount)
    {
        ResetType = resetType;
        ReduceCount = reduceCount;
    }

    public override void HttpRequest()
    {
        // The type is set on each call before the base request runs, and MustWebServer is left as
        // the caller set it.
        WebMsgType = WEB_MSG_TYPE.REQ_RESET_NUM;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("resettype", ResetType.ToString());
        request.AddField("reducecount", ReduceCount.ToString());
        return request;
    }
}

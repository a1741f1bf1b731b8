/// <summary>
/// 基金活动：刷新存档里的基金信息
/// </summary>
public class ReqUpdateFundSaveInfo : ReqWebBase
{
    public ReqUpdateFundSaveInfo()
    {
    }

    /// <summary>
    /// Adds nothing to the request; this override only sets the type before the base runs.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO;
        base.HttpRequest();
    }
}

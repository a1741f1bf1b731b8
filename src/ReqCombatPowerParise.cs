/// <summary>
/// 战力排行榜点赞
/// </summary>
public class ReqCombatPowerParise : ReqWebBase
{
    public int TargetUid;

    public ReqCombatPowerParise()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_COMBAT_POWER_PRAISE;
        // Forced to true after any caller setting, before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The target id is sent as decimal text; for example, 42 becomes "42".
        request.AddField("targetuid", TargetUid.ToString());
        return request;
    }
}

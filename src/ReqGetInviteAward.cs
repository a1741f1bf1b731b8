/// <summary>
/// 输入老玩家ID领取邀请奖励
/// </summary>
public class ReqGetInviteAward : ReqWebBase
{
    /// <summary>
    ///     邀请人（老玩家）ID
    /// </summary>
    public string Inviter;

    public ReqGetInviteAward()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_INVITE_AWARD;
        // Forced to true after any caller setting, before the base request runs.
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Inviter is already a string and is added without conversion or trimming.
        request.AddField("inviter", Inviter);
        return request;
    }
}

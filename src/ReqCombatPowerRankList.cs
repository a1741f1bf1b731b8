/// <summary>
/// 战力排行榜
/// </summary>
public class ReqCombatPowerRankList : ReqWebBase
{
    public ReqCombatPowerRankList()
    {
    }

    /// <summary>
    /// Adds no fields of its own; it only sets the type and forces MustWebServer before the base
    /// request.
    /// </summary>
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_COMBAT_POWER_RANK_LIST;
        MustWebServer = true;
        base.HttpRequest();
    }
}

/*
 * Request for the world boss ranking: it sets its message type, requires the web server, and adds
 * the boss id as the bossid form field.
 */
using BestHTTP;
using LitJson;
using UnityEngine;

public class ReqWorldBossRankBossBloodKiller : ReqWebBase
{
    public int m_BossId;

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        var req = base.CreateRequest();
        req.AddField("bossid", m_BossId.ToString());
        return req;
    }
}

/*
 * Builds the lose request. HttpRequest tags it REQ_ROYAL_DUEL_LOSE_LEVEL, and CreateRequest
 * serializes DeadXiaKes through ProxyGameStaticData into the single "deadxiakes" field. DeadXiaKes
 * has no default value.
 */
using System.Collections.Generic;

/// <summary>
/// 皇家决斗 挑战失败请求
/// </summary>
public class ReqRoyalDuelBattleLose : ReqWebBase
{
    public List<int> DeadXiaKes;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_LOSE_LEVEL;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        string deadXiaKes = ProxyGameStaticData.Serialize(DeadXiaKes);

        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("deadxiakes", deadXiaKes);
        return request;
    }
}

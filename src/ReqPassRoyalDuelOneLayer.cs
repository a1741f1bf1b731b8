/*
 * Builds the pass-one-layer request. HttpRequest sets the message type, and CreateRequest
 * serializes the star conditions, the dead character list and the layer info through
 * ProxyGameStaticData. It then posts these together with the layer, the multiple and the blood
 * percentage as form fields.
 */
using System.Collections.Generic;

public class ReqPassRoyalDuelOneLayer : ReqWebBase
{
    public int Layer;
    public int Multiple;
    public int AllXiaKeBloodPct;
    public List<int> DeadXiaKes;
    public List<LevelStarConditionType> StarConditionType = new List<LevelStarConditionType>();
    public RoyalDuelLayerInfo LayerInfo;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_PASS_ROYAL_DUEL_ONE_LAYER;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        // Serialization runs before base.CreateRequest. StarConditionType starts as an empty list,
        // while DeadXiaKes and LayerInfo have no default value.
        string starConditionTypeStr = ProxyGameStaticData.Serialize(StarConditionType);
        string deadXiaKes = ProxyGameStaticData.Serialize(DeadXiaKes);
        string infoStr = ProxyGameStaticData.Serialize(LayerInfo);
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("layer", Layer.ToString());
        request.AddField("multiple", Multiple.ToString());
        request.AddField("starconditiontype", starConditionTypeStr.ToString());
        request.AddField("allxiakebloodpct", AllXiaKeBloodPct.ToString());
        request.AddField("deadxiakes", deadXiaKes);
        request.AddField("layerInfo", infoStr);
        return request;
    }
}

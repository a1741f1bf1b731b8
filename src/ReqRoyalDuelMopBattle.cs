/*
 * Builds the mop battle request from snapshots of the player's characters and the enemy
 * characters. Both lists start empty, so a request that was never filled still serializes two
 * empty lists. CreateRequest serializes each list with its explicit generic type and posts the
 * results as "selfmoplst" and "enemymoplst".
 */
using System.Collections.Generic;

public class ReqRoyalDuelMopBattle : ReqWebBase
{
    public List<MopCharSelfData> SelfMopLst = new List<MopCharSelfData>();
    public List<MopCharEnemyData> EnemyMopLst = new List<MopCharEnemyData>();
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_MOP_BATTLE;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request=  base.CreateRequest();
        string selfMopStr = ProxyGameStaticData.Serialize<List<MopCharSelfData>>(SelfMopLst);
        string enemyMopStr = ProxyGameStaticData.Serialize<List<MopCharEnemyData>>(EnemyMopLst);
        request.AddField("selfmoplst", selfMopStr);
        request.AddField("enemymoplst", enemyMopStr);
        return request;
    }


}

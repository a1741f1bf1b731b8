/*
 * Defines one web request that posts a numeric id, along with plain data types for the reply and
 * for ranking rows. ReqFriendInfo sets MustWebServer and its WEB_MSG_TYPE, then calls the base
 * HttpRequest. Its CreateRequest adds the id to the form that the base class builds.
 */
using System.Collections.Generic;

#region AppSite Server
public class RankRoleInfo
{
    public int uid;
    public int UserRank;
    public string UserName;
    public int GetIntegral;
}

public class ReqFriendInfo : ReqWebBase
{
    public int Id;

    public ReqFriendInfo() { }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_FRIEND_INFO;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // The id goes out as decimal text under the lowercase key id. If Id was never assigned,
        // the text 0 is sent.
        req.AddField("id", Id.ToString());
        return req;
    }
}

public class RecFriendInfo : RecWebBase
{
    public int UserLv;
    public UserHead UserHead;
    public int UserId;
    public string UserName;
    public string ServerName;
    public int VipLv;
    public bool IsFriend;

    public Dictionary<int, XiakeFashion> CardsDic;
    public int ZDL;
    public int WuLinRank;
    public int HuaShanRank;
    public int CaveRushMaxLayer;
    public int RoyalDuelMaxLayer;

    public int LikeCount;
    public bool IsLike;
}

public struct XiakeFashion
{
    public int WeaponId;
    public int SkinId;
    public int Star;

    public XiakeFashion(int _WeaponId, int _SkinId, int _Star)
    {
        WeaponId = _WeaponId;
        SkinId = _SkinId;
        Star = _Star;
    }
}

#endregion

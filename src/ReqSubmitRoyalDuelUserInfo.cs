/// <summary>
/// Submits the player's royal duel record to the web server: the level count, the star count, and
/// three pairs of skin Id and star level. The keys keep their written casing: levelcount and
/// starnum are lowercase, while SkinId1 to StarLevel3 are mixed case. Each int goes out as decimal
/// text, so any unset value is sent as 0.
/// </summary>
public class ReqSubmitRoyalDuelUserInfo : ReqWebBase
{
    public int LevelCount;
    public int StarNum;
    public int SkinId1;
    public int SkinId2;
    public int SkinId3;
    public int StarLevel1;
    public int StarLevel2;
    public int StarLevel3;

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_ROYAL_DUEL_USER_INFO;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("levelcount", LevelCount.ToString());
        request.AddField("starnum", StarNum.ToString());
        request.AddField("SkinId1", SkinId1.ToString());
        request.AddField("SkinId2", SkinId2.ToString());
        request.AddField("SkinId3", SkinId3.ToString());
        request.AddField("StarLevel1", StarLevel1.ToString());
        request.AddField("StarLevel2", StarLevel2.ToString());
        request.AddField("StarLevel3", StarLevel3.ToString());
        return request;
    }
}

/// <summary>
/// Sends REQ_SAVE_ROYAL_DUEL_ENEMY_INFO with Diff, CharacterSpawnerID and BloodPct as the diff,
/// characterspawnerid and bloodpct fields, all as int text; any field left unset goes out as 0.
/// </summary>
public class ReqSaveRoyalDuelEnemyInfo : ReqWebBase
{
    public int Diff;
    public int CharacterSpawnerID;
    public int BloodPct;
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_SAVE_ROYAL_DUEL_ENEMY_INFO; ;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest request = base.CreateRequest();
        request.AddField("diff", Diff.ToString());
        request.AddField("characterspawnerid", CharacterSpawnerID.ToString());
        request.AddField("bloodpct", BloodPct.ToString());
        return request;
    }
}

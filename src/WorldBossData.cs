/*
 * Request and reply types for the world boss web calls. Each request sets its message type, sets
 * MustWebServer and adds its own fields to the HTTP form in CreateRequest. The reply classes hold
 * the server's answer, and their static GetDefaultValue builds filled-in sample replies.
 */
using System;
using System.Collections.Generic;

/// <summary>
///服务器返回的BossKiller的信息
/// </summary>
public class RecWorldBossRankBossBloodKiller : RecWebBase
{
    public List<PlayerDamageRankInfo> m_CurrDayRankLst;
    public List<PlayerDamageRankInfo> m_TotolRankLst;
    public long m_BossCurrBlood;
    public string m_KillerUserName;
    public int m_MyCurrDayRank;
    public long m_MyCurrDayDamage;
    public int m_MyTotolRank;
    public long m_MyTotolDamage;

    /// <summary>
    /// Builds a sample reply with a fixed boss health, killer name, own damage figures and total
    /// rank, and ten entries in each of the daily and total rankings.
    /// </summary>
    public static RecWebBase GetDefaultValue()
    {
        RecWorldBossRankBossBloodKiller rec = new RecWorldBossRankBossBloodKiller();
        rec.m_BossCurrBlood = 11111111;
        rec.m_KillerUserName = "胖某人";
        rec.m_MyCurrDayDamage = 19;
        rec.m_MyCurrDayDamage = 102020;
        rec.m_MyTotolRank = 55;
        rec.m_MyTotolDamage = 20202020;

        // Entries are added in rank order 1 to 10, but their damage values do not follow that
        // order.
        rec.m_CurrDayRankLst = new List<PlayerDamageRankInfo>();
        rec.m_TotolRankLst = new List<PlayerDamageRankInfo>();
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(1, "11", 100000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(2, "12", 1000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(3, "13", 100000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(4, "14", 1000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(5, "15", 1000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(6, "16", 10000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(7, "17", 1000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(8, "18", 1000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(9, "19", 1000000));
        rec.m_CurrDayRankLst.Add(new PlayerDamageRankInfo(10, "20", 10000));

        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(1, "11", 200000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(2, "12", 2000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(3, "13", 200000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(4, "14", 2000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(5, "15", 2000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(6, "16", 20000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(7, "17", 2000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(8, "18", 2000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(9, "19", 2000000));
        rec.m_TotolRankLst.Add(new PlayerDamageRankInfo(10, "20",20000));
        return rec;
    }
}
/// <summary>
/// Player的排行数据
/// </summary>
public class PlayerDamageRankInfo
{
    /// <summary>
    /// Place in the ranking; the sample data starts at 1.
    /// </summary>
    public int m_PlayerRank;
    public string m_PlayerName;
    public long m_PlayerDamage;
    public PlayerDamageRankInfo(int rank, string name, long damage)
    {
        m_PlayerRank = rank;
        m_PlayerName = name;
        m_PlayerDamage = damage;
    }
}
/// <summary>
/// Asks for the damage list of the boss given by m_BossId, which is sent as the "bossid" form
/// field.
/// </summary>
public class ReqWorldBossLastestOneMinDamageLst : ReqWebBase
{
    public int m_BossId;

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_WORLDBOSS_LASTESTONEMINDAMAGELST;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("bossid", m_BossId.ToString());
        return request;
    }
}
public class RecWorldBossLastestOneMinDamageLst : RecWebBase
{
    public List<PlayerDamageInfo> m_DamageLst;

    /// <summary>
    /// Sample reply with three damage entries.
    /// </summary>
    public static RecWebBase GetDefaultValue()
    {
        RecWorldBossLastestOneMinDamageLst rec = new RecWorldBossLastestOneMinDamageLst();
        rec.m_DamageLst = new List<PlayerDamageInfo>();
        rec.m_DamageLst.Add(new PlayerDamageInfo("哈哈,1",102));
        rec.m_DamageLst.Add(new PlayerDamageInfo("哈哈,2", 1002));
        rec.m_DamageLst.Add(new PlayerDamageInfo("哈哈,3", 100002));

        return rec;
    }
}
public class PlayerDamageInfo
{
    public string m_PlayerName;
    public long m_PlayerDamage;
    /// <summary>
    /// The parameterless constructor creates an empty entry to be filled field by field.
    /// </summary>
    public PlayerDamageInfo() { }
    public PlayerDamageInfo(string name,long damage)
    {
        m_PlayerName = name;
        m_PlayerDamage = damage;
    }
}
/// <summary>
/// 上传伤害
/// </summary>
public class ReqWorldBossUpLoadPlayerDamage : ReqWebBase
{
    /// <summary>
    /// Sent as the "bossid" and "playerdamage" fields, each as its decimal text.
    /// </summary>
    public int m_BossId;
    public long m_PlayerDamage;

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_WORLDBOSS_UPLOADPLAYERDAMAGE;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        request.AddField("bossid", m_BossId.ToString());
        request.AddField("playerdamage", m_PlayerDamage.ToString());
        return request;
    }
}
/// <summary>
/// The reply carries nothing beyond the base fields.
/// </summary>
public class RecWorldBossUploadPlayerDamage : RecWebBase
{

}
/// <summary>
/// 活动是否开启
/// </summary>
public class ReqWorldBossActivityInfo : ReqWebBase
{
    public override void HttpRequest()
    {
        // The only field added beyond the base request is the client version.
        WebMsgType = WEB_MSG_TYPE.REQ_WORLDBOSS_ACTIVITYINFO;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        //做后面的活动开启时间的校验时需要
        request.AddField("version",ConfigManager.Instance.Version);
        return request;
    }
}
public class RecworldBossActivityInfo : RecWebBase
{

    /// <summary>
    /// Activity details returned by the server.
    /// </summary>
    public WorldBossActivity m_WorldBossActivity;
}

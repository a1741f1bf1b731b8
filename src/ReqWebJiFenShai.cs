/*
 * Declares the requests and replies for the integral contest: reward claims, match history, team
 * changes, fetching or refreshing opponents, and reporting a match result. Each request sets
 * MustWebServer and its WEB_MSG_TYPE before the base HttpRequest. The two award requests,
 * GetOpponent and the result request also post the client version from ConfigManager. The two
 * opponent replies override ToString to dump each Adversary as newline-separated text.
 */
using System;
using System.Collections.Generic;
#region Integral
/// <summary>
/// 积分赛 挑战 通用 奖励计算
/// </summary>
public class ReqIntegralDuanWeiAward : ReqWebBase
{
    public ReqIntegralDuanWeiAward() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_DUANWEI_AWARD;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // version is read from ConfigManager.Instance when the form is built, not when the request
        // object is created.
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }

}

public class RecIntegralDuanWeiAward : RecWebBase
{
    /// <summary>
    /// 当前积分
    /// </summary>
    public int point;
    public bool appr;
}
/// <summary>
/// 极限赛历史战报奖励领取
/// </summary>
public class ReqIntegralRankAward : ReqWebBase
{
    public ReqIntegralRankAward() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_RANK_AWARD;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecIntegralRankAward : RecWebBase
{
    /// <summary>
    /// This reply declares its own code field next to rank, separate from anything inherited from
    /// RecWebBase.
    /// </summary>
    public int code;
    public int rank;
}

public class ReqIntegralZhanBao : ReqWebBase
{
    public ReqIntegralZhanBao() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_INTEGRAL_ZHANBAO;
        MustWebServer = true;
        base.HttpRequest();
    }
}

public class RecIntegralZhanBao : RecWebBase
{
    public List<IntegralZhanBaoData> history;
}

public class IntegralZhanBaoData
{
    public string time;
    public int result;
    /// <summary>
    /// 挑战 响应_挑战结果.type
    /// 0:对手积分赛  1:镜像积分赛
    /// </summary>
    public int type;
    public int point;
    public int cp;
    public int opponent_uid;
    public string name;
    public string chars;
    public int dtpoint;
}

#endregion
#region JiFenShai Service
public class ReqJiFenShaiChangeMember : ReqWebBase
{
    public int Card1;
    public int Card2;
    public int Card3;
    public int Card1Star;
    public int Card2Star;
    public int Card3Star;

    public ReqJiFenShaiChangeMember() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_CHANGE_MEMBER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // Each slot is packed into one field as id:star. For example, Card1 = 12 and Card1Star = 3
        // send card1=12:3.
        req.AddField("card1", this.Card1.ToString() + ":" + Card1Star.ToString());
        req.AddField("card2", this.Card2.ToString() + ":" + Card2Star.ToString());
        req.AddField("card3", this.Card3.ToString() + ":" + Card3Star.ToString());
        return req;
    }
}

public class RecJiFenShaiChangeMember : RecWebBase
{

}

public class ReqJiFenShaiGetOpponent : ReqWebBase
{
    public ReqJiFenShaiGetOpponent() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_GET_OPPONENT;
        MustWebServer = true;
        base.HttpRequest();
    }
    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecJiFenShaiGetOpponent : RecWebBase
{
    public List<Adversary> Adversary;

    /// <summary>
    /// 输出对手数据字符串
    /// 调试用
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // A null list yields the text Adversary == null, and an empty list yields an empty string.
        // Each adversary adds eight lines: level, uid, name, three card rows with id and star
        // separated by a tab, then point and rank.
        string result = string.Empty;
        if (Adversary == null)
            result = "Adversary == null";
        else
        {
            foreach (Adversary a in Adversary)
            {
                result += a.Lv + "\n";
                result += a.Uid + "\n";
                result += a.Name + "\n";
                // card1 to card3 are read without a null check, so each CardInfo slot must be set
                // or this throws NullReferenceException.
                result += a.card1.CardId + "\t" + a.card1.CardStar + "\n";
                result += a.card2.CardId + "\t" + a.card2.CardStar + "\n";
                result += a.card3.CardId + "\t" + a.card3.CardStar + "\n";
                result += a.Point + "\n";
                result += a.Rank + "\n";
            }
        }
        return result;
    }
}

public class Adversary
{
    //对方等级
    public int Lv;
    //对方uid
    public int Uid;
    // 对方昵称
    public string Name;
    // 对方卡牌信息
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
    public int Point;
    public int Rank;
    public int attack;
    public int defence;
    public int health;
}

public class ReqJiFenShaiRefreshOpponent : ReqWebBase
{
    public ReqJiFenShaiRefreshOpponent() { }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_REFRESH_OPPONENT;
        base.HttpRequest();
    }
}

public class RecJiFenShaiRefreshOpponent : RecWebBase
{
    public List<Adversary> Adversary;
    /// <summary>
    /// 输出对手数据字符串
    /// 调试用
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Same layout as the GetOpponent reply's ToString, with attack, defence and health
        // appended, so each adversary produces eleven lines.
        string result = string.Empty;
        if (Adversary == null)
            result = "Adversary == null";
        else
        {
            foreach (Adversary a in Adversary)
            {
                result += a.Lv + "\n";
                result += a.Uid + "\n";
                result += a.Name + "\n";
                result += a.card1.CardId + "\t" + a.card1.CardStar + "\n";
                result += a.card2.CardId + "\t" + a.card2.CardStar + "\n";
                result += a.card3.CardId + "\t" + a.card3.CardStar + "\n";
                result += a.Point + "\n";
                result += a.Rank + "\n";
                result += a.attack + "\n";
                result += a.defence + "\n";
                result += a.health + "\n";
            }
        }
        return result;
    }
}

/// <summary>
/// 极限赛比赛结果
/// </summary>
public class ReqJiFenShaiResult : ReqWebBase
{
    public int WinUId;
    public int LoseUId;
    /// <summary>
    /// 对手队伍CP
    /// </summary>
    public int OpponentTeamCp;
    /// <summary>
    /// 自己的队伍CP
    /// </summary>
    public int UserTeamCp;

    public ReqJiFenShaiResult() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_JIFENSHAI_RESULT;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // All four values go out as decimal text. userteamcp is posted before opponentteamcp even
        // though the fields are declared the other way round.
        req.AddField("winuid", this.WinUId.ToString());
        req.AddField("loseuid", this.LoseUId.ToString());
        req.AddField("userteamcp", this.UserTeamCp.ToString());
        req.AddField("opponentteamcp", this.OpponentTeamCp.ToString());
        req.AddField("version", ConfigManager.Instance.Version);
        return req;
    }
}

public class RecJiFenShaiResult : RecWebBase
{
    public int WinAddScore;
    public int LoseAddScore;
}

#endregion

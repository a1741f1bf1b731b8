/*
 * PvP request and reply types: claiming a PvP award, reading PvP info, changing the three-card
 * team, reporting a robot battle result, and requesting the rank list and a robot. Each request
 * sets its WebMsgType and MustWebServer before base.HttpRequest and adds its fields to the base
 * request in CreateRequest; ReqRank adds none of its own. PVPInfo and RankInfo carry reply data,
 * and PVPInfo maps an award type to its fight counter.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqPVPAward : ReqWebBase
{
	public int PvpAwardId;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PVP_AWARD;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("pvpawardid", PvpAwardId.ToString());
		// The client version is also sent with the robot-result and robot requests.
		request.AddField("version", ConfigManager.Instance.Version);
		return request;
	}
}

public class RecPVPAward : RecWebBase
{
	public string content;
	public bool appr;
	public int id;
}

public class ReqPVPInfo : ReqWebBase
{
	public string DeviceId;
	/// <summary>
	/// Sent as "unknown" when the caller leaves it unset.
	/// </summary>
	public string Channel = "unknown";

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PVP_INFO;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("deviceid", DeviceId);
		request.AddField("ch", Channel);
		return request;
	}
}

public class RecPVPInfo : RecWebBase
{
	public PVPInfo pvpinfo;
}

public class PVPInfo
{
	public int total;
	public int win;
	public CardInfo card1;
	public CardInfo card2;
	public CardInfo card3;
	public int pvppoint;
	public Dictionary<int, int> flag;
	public int dc;
	public int wc;
	public int rank;
	public int seasonid;

	/// <summary>
	/// Picks the counter for the award type: Daily returns dc, Week returns wc, and any other value
	/// returns 0. For example, with dc = 3 and wc = 10, a Week query returns 10.
	/// </summary>
	public int HasFightCount(PVP_AWARD_TYPE pvpAwardType)
	{
		if (pvpAwardType == PVP_AWARD_TYPE.Daily)
		{
			return dc;
		}
		if (pvpAwardType == PVP_AWARD_TYPE.Week)
		{
			return wc;
		}
		return 0;
	}
}

public class ReqPvpChangeMember : ReqWebBase
{
	public int Card1;
	public int Card1Star;
	public int Card2;
	public int Card2Star;
	public int Card3;
	public int Card3Star;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PVP_CHANGE_MEMBER;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		// Each card id and its star level are sent as separate decimal strings, card1 through
		// card3.
		request.AddField("card1", Card1.ToString());
		request.AddField("card1star", Card1Star.ToString());
		request.AddField("card2", Card2.ToString());
		request.AddField("card2star", Card2Star.ToString());
		request.AddField("card3", Card3.ToString());
		request.AddField("card3star", Card3Star.ToString());
		return request;
	}
}

public class RecPvpChangeMember : RecWebBase
{
}

public class ReqPvpRobotBattleResult : ReqWebBase
{
	public string RobotUid;
	public string WinUid;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PVP_ROBOT_BATTLE_RESULT;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("robotuid", RobotUid);
		request.AddField("winuid", WinUid);
		request.AddField("version", ConfigManager.Instance.Version);
		return request;
	}
}

public class RecPvpRobotBattleResult : RecWebBase
{
	/// <summary>
	/// Score changes for the winner and the loser of the robot battle.
	/// </summary>
	public int WinAddScore;
	public int LoseAddScore;
}

public class ReqRank : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_RANK;
		MustWebServer = true;
		base.HttpRequest();
	}
}

public class RecRank : RecWebBase
{
	public List<RankInfo> ranklist;
}

public class RankInfo
{
	public int uid;
	public int total;
	/// <summary>
	/// Team cards are strings here, while PVPInfo holds them as CardInfo.
	/// </summary>
	public string card1;
	public string card2;
	public string card3;
	public int pvppoint;
	public string name;
	public int rank;
	public int win;
}

public class ReqRobot : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_ROBOT;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("version", ConfigManager.Instance.Version);
		return request;
	}
}

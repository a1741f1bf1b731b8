/*
 * Request and reply types for the lottery: a local draw, a server draw, opening the lottery and
 * weapon-lottery screens, and the lottery rank list, plus rank and reward rows. Each request sets
 * its WebMsgType before base.HttpRequest; every request except the local draw also sets
 * MustWebServer. CreateRequest adds the request's fields to the request the base builds. The Rec
 * classes and the row classes only hold reply data.
 */
using System;
using System.Collections.Generic;
using BestHTTP;

public class ReqUseLotteryLocal : ReqWebBase
{
	public int LotteryNumber;

	/// <summary>
	/// The parameterless constructor leaves LotteryNumber at 0 until it is set.
	/// </summary>
	public ReqUseLotteryLocal()
	{
	}

	public ReqUseLotteryLocal(int _num)
	{
		LotteryNumber = _num;
	}

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY_LOCAL;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		// Uses the same capitalised key as the server draw request.
		request.AddField("LotteryNumber", LotteryNumber.ToString());
		return request;
	}
}

public class RecUseLotteryLocal : RecWebBase
{
	public int LotteryNumber;
}

public class ReqUseLottery : ReqWebBase
{
	public int LotteryNumber;
	public int LotteryIntegral;
	/// <summary>
	/// The pool's state in the save (LotteryPoolSaveInfo as JSON): the server draws from it.
	/// </summary>
	public string SaveInfo;

	public ReqUseLottery()
	{
	}

	/// <summary>
	/// Stores the draw count and integral. SaveInfo must still be assigned before the request is
	/// built, because CreateRequest sends it as it is.
	/// </summary>
	public ReqUseLottery(int _num, int _intergral)
	{
		LotteryNumber = _num;
		LotteryIntegral = _intergral;
	}

	public override void HttpRequest()
	{
		MustWebServer = true;
		WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("LotteryNumber", LotteryNumber.ToString());
		request.AddField("LotteryIntegral", LotteryIntegral.ToString());
		request.AddField("SaveInfo", SaveInfo);
		// The client version from ConfigManager is sent with every draw.
		request.AddField("version", ConfigManager.Instance.Version);
		return request;
	}
}

public class RecUseLottery : RecWebBase
{
	public int LotteryNumber;
	/// <summary>
	/// The items the server drew, one per draw, in the order of the draws.
	/// </summary>
	public List<LotteryRewardsStruct> Items;
}

public class ReqOpenLottery : ReqWebBase
{
	public override void HttpRequest()
	{
		MustWebServer = true;
		WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_OPEN_HUD;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("version", ConfigManager.Instance.Version);
		// The channel here comes from GetTDAppChannel, not from the partner channel id used in the
		// account requests.
		request.AddField("ch", CallJavaManager.Instance.GetTDAppChannel());
		return request;
	}
}

/// <summary>
/// Start and end times arrive as strings here, while RecLotteryRankList holds them as DateTime.
/// </summary>
public class RecOpenLottery : RecWebBase
{
	public int PoolId;
	public int ActivityId;
	public float Discount;
	public int GetIntegral;
	public string StartTime;
	public string EndTime;
	public List<LotteryIntegralRewardItem> LotteryIntegralRewardItems;
}

public class ReqOpenWeaponLottery : ReqWebBase
{
	public override void HttpRequest()
	{
		MustWebServer = true;
		WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_OPEN_WEAPON_HUD;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("version", ConfigManager.Instance.Version);
		request.AddField("ch", CallJavaManager.Instance.GetTDAppChannel());
		return request;
	}
}

public class RecOpenWeapoLottery : RecWebBase
{
	public int PoolId;
	public int ActivityId;
	public float Discount;
	public string StartTime;
	public string EndTime;
}

public class ReqLotteryRankList : ReqWebBase
{
	/// <summary>
	/// Sent as the acid form field.
	/// </summary>
	public int ActivityId;

	public override void HttpRequest()
	{
		MustWebServer = true;
		WebMsgType = WEB_MSG_TYPE.REQ_LOTTERY_GET_RANKLIST;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("acid", ActivityId.ToString());
		return request;
	}
}

public class LotteryRandInfo
{
	public int uid;
	public int UserRank;
	public string UserName;
	public int GetIntegral;

	public LotteryRandInfo()
	{
	}

	/// <summary>
	/// This constructor leaves uid at 0; it sets only rank, name and integral.
	/// </summary>
	public LotteryRandInfo(int _rank, string _name, int _getIntegral)
	{
		UserRank = _rank;
		UserName = _name;
		GetIntegral = _getIntegral;
	}
}

public class LotteryRewardInfo
{
	public string AwardRank;
	public string RankReward;

	public LotteryRewardInfo()
	{
	}

	/// <summary>
	/// Rank and reward are kept as text, not numbers.
	/// </summary>
	public LotteryRewardInfo(string _awardRank, string _rankReward)
	{
		AwardRank = _awardRank;
		RankReward = _rankReward;
	}
}

public class RecLotteryRankList : RecWebBase
{
	public int UserRank;
	public int UserIntegral;
	public DateTime StartTime;
	public DateTime EndTime;
	public int NeedIntegral;
	public List<LotteryRewardInfo> AwardList;
	public List<LotteryRandInfo> RankList;
}

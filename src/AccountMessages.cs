/*
 * Request and reply types for account setup: fetching random names, registering a device,
 * registering a name and checking whether a third-party account is bound. Each Req class overrides
 * HttpRequest to set its WebMsgType and flags, then calls base.HttpRequest. Classes that take
 * inputs also override CreateRequest and add their public fields as form fields to the request the
 * base builds. Each Rec class only holds the matching reply.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqRandName : ReqWebBase
{
	public override void HttpRequest()
	{
		// The flags are set before the base call so the base sees them. This class adds no fields
		// of its own, so it uses the base CreateRequest unchanged.
		WebMsgType = WEB_MSG_TYPE.REQ_RAND_NAME;
		MustWebServer = true;
		base.HttpRequest();
	}
}

public class RecRandName : RecWebBase
{
	public List<string> NameList = new List<string>();
}

public class ReqRegDevice : ReqWebBase
{
	public string DeviceId;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_REG_DEVICE;
		MustWebServer = true;
		// Of the requests in this file, only this one sets InitUserId, alongside MustWebServer.
		InitUserId = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("deviceid", DeviceId);
		return request;
	}
}

public class RecRegDevice : RecWebBase
{
	public string Uid;
	public string Key;
	public string Name;
	public CardInfo PvpCard1;
	public CardInfo PvpCard2;
	public CardInfo PvpCard3;
	public CardInfo RankCard1;
	public CardInfo RankCard2;
	public CardInfo RankCard3;
}

public class ReqRegName : ReqWebBase
{
	public string Name;
	public string DeviceId;
	public string ClientVersion;
	/// <summary>
	/// These defaults are sent as they are when the caller leaves them alone: "-1" for uid and the
	/// third-party fields, "unknown" for channel, and an empty playerid.
	/// </summary>
	public string Uid = "-1";
	public string ThirdPlatformAccount = "-1";
	public string Channel = "unknown";
	public string ThirdPlatformAccountType = "-1";
	public string PlayerId = string.Empty;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_REG_NAME;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("name", Name);
		request.AddField("deviceid", DeviceId);
		request.AddField("uid", Uid);
		request.AddField("cliversion", ClientVersion);
		// Platform, partner channel id, device model and OS are read from singletons and helpers
		// when the request is built, not stored on the object.
		request.AddField("plf", ConfigManager.Instance.GetPlatform());
		request.AddField("thirdpltaccount", ThirdPlatformAccount);
		request.AddField("thirdaccounttype", ThirdPlatformAccountType);
		request.AddField("ch", Channel);
		request.AddField("partnerid", CallJavaManager.Instance.GetChannelID().ToString());
		request.AddField("device", Common.GetDeviceModel());
		request.AddField("os", Common.GetOS());
		request.AddField("playerid", PlayerId);
		return request;
	}
}

public class RecRegName : RecWebBase
{
	public string Uid;
	public string Key;
	public string Name;
}

public class ReqCheckAccountBind : ReqWebBase
{
	public string DeviceId;
	public string ClientVersion;
	/// <summary>
	/// These use the same defaults as ReqRegName, but this request sends no uid, name or device
	/// details.
	/// </summary>
	public string ThirdPlatformAccount = "-1";
	public string Channel = "unknown";
	public string ThirdPlatformAccountType = "-1";

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_CHECK_ACCOUNTBIND;
		MustWebServer = true;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		request.AddField("deviceid", DeviceId);
		request.AddField("cliversion", ClientVersion);
		request.AddField("plf", ConfigManager.Instance.GetPlatform());
		request.AddField("thirdpltaccount", ThirdPlatformAccount);
		request.AddField("thirdaccounttype", ThirdPlatformAccountType);
		request.AddField("ch", Channel);
		return request;
	}
}

public class RecCheckAccountBind : RecWebBase
{
	public bool IsAccountBind;
	public string UID;
	public string UName;
	public string UPassword;
}

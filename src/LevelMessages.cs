/*
 * Request types for reporting a cleared level and a cleared resource level, with empty reply
 * types. Each request sets its WebMsgType before base.HttpRequest and adds its fields to the base
 * request in CreateRequest; neither sets MustWebServer.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqPassLevel : ReqWebBase
{
	public Dictionary<int, int> Items;
	public int LevelId;
	public int CostGold;
	public bool isCaveRushLevelPass;
	public List<LevelStarConditionType> StarConditionType = new List<LevelStarConditionType>();
	/// <summary>
	/// Defaults to 1 and is sent as the count field.
	/// </summary>
	public int Count = 1;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PASS_LEVEL;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		// Items and StarConditionType are sent as JSON text made by ProxyGameStaticData.Serialize.
		// The boolean is sent as "True" or "False" through bool.ToString.
		string itemsJson = ProxyGameStaticData.Serialize<Dictionary<int, int>>(Items);
		string starConditionJson = ProxyGameStaticData.Serialize<List<LevelStarConditionType>>(StarConditionType);
		HTTPRequest request = base.CreateRequest();
		request.AddField("items", itemsJson);
		request.AddField("stage", LevelId.ToString());
		request.AddField("count", Count.ToString());
		request.AddField("costgold", CostGold.ToString());
		request.AddField("iscaverushlevelpass", isCaveRushLevelPass.ToString());
		request.AddField("starconditiontype", starConditionJson.ToString());
		return request;
	}
}

public class RecPassLevel : RecWebBase
{
}

public class ReqPassResource : ReqWebBase
{
	public ResourceLevelType type;
	public List<LevelStarConditionType> StarConditionType;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_PASS_RESOURCE;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		// The enum is sent as its integer value, so a member whose value is 2 is sent as "2".
		request.AddField("type", ((int)type).ToString());
		return request;
	}
}

public class RecPassResource : RecWebBase
{
}

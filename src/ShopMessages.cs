/*
 * Requests for multi-day login updates and rewards, for resetting ChongZhi data and for resetting
 * the integral shop, with their replies. Each request sets only its WebMsgType before
 * base.HttpRequest, and none sets MustWebServer. Only ReqResetChongZhiData adds a field.
 */
using BestHTTP;

public class ReqMultiDayLoginUpdateInfo : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_UPDATE_SAVE_INFO;
		base.HttpRequest();
	}
}

public class RecMultiDayLoginUpdateInfo : RecWebBase
{
}

public class ReqMultiDayLoginGetReward : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_MULTI_DAY_LOGIN_GET_REWARD;
		base.HttpRequest();
	}
}

public class RecMultiDayLoginGetReward : RecWebBase
{
}

public class ReqResetChongZhiData : ReqWebBase
{
	public int Index;

	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_RESET_CHONGZHI_DATA;
		base.HttpRequest();
	}

	public override HTTPRequest CreateRequest()
	{
		HTTPRequest request = base.CreateRequest();
		// Index is sent as its decimal string under the index key.
		request.AddField("index", Index.ToString());
		return request;
	}
}

public class RecResetChongZhiData : RecWebBase
{
}

public class ReqResetIntegralShop : ReqWebBase
{
	public override void HttpRequest()
	{
		WebMsgType = WEB_MSG_TYPE.REQ_RESET_INTEGRAL_SHOP;
		base.HttpRequest();
	}
}

public class RecResetIntegralShop : RecWebBase
{
	public bool appr;
}

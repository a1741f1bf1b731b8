/// <summary>
/// Goes over HTTP, not the WebSocket: HttpRequest sets the message type before the base sends, and
/// CreateRequest adds three form fields to the base request.
/// </summary>
public class ReqWuGongUpgradeStep : ReqWebBase {
	public int WuGongId;
	public bool IsOneKey;
	public bool CostMoney;
	public ReqWuGongUpgradeStep () { }
	
	public override void HttpRequest () {
		this.WebMsgType = WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_STEP;
		base.HttpRequest ();
	}

	public override BestHTTP.HTTPRequest CreateRequest() {
		BestHTTP.HTTPRequest request = base.CreateRequest ();
		request.AddField ("wugongid", WuGongId.ToString ());
		request.AddField ("isonekey", IsOneKey.ToString ());
		// bool.ToString gives True or False, so CostMoney false is sent as the text False.
		request.AddField ("costmoney", CostMoney.ToString ());
		return request;
	}
}

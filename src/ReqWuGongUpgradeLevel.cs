/// <summary>
/// Goes over HTTP, not the WebSocket: HttpRequest sets the message type before the base sends, and
/// CreateRequest adds form fields to the base request.
/// </summary>
public class ReqWuGongUpgradeLevel : ReqWebBase {
	public int WuGongId;
	public bool IsOneKey;
	public ReqWuGongUpgradeLevel () { }
	
	public override void HttpRequest () {
		this.WebMsgType = WEB_MSG_TYPE.REQ_WUGONG_UPGRADE_LEVEL;
		base.HttpRequest ();
	}

	public override BestHTTP.HTTPRequest CreateRequest() {
		BestHTTP.HTTPRequest request = base.CreateRequest ();
		request.AddField ("wugongid", WuGongId.ToString ());
		// bool.ToString gives True or False, so IsOneKey true is sent as the text True.
		request.AddField ("isonekey", IsOneKey.ToString ());
		return request;
	}
}

/// <summary>
/// Sends opc ReqFriendRecommend, whose name differs from the class, with no extra fields.
/// </summary>
public class ReqFriendRecommendList : WebSocketMsgBase
{
	public ReqFriendRecommendList () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendRecommend;
		base.Request();
	}
}

/// <summary>
/// Request stamps opc ReqPushFriendBlack, then the base class sends UserId as JSON.
/// </summary>
public class ReqPushFriendBlack : WebSocketMsgBase
{
	public int UserId;
	public ReqPushFriendBlack () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqPushFriendBlack;
		base.Request();
	}
}

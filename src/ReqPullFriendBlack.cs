/// <summary>
/// Request stamps opc ReqPullFriendBlack, then the base class sends UserId as JSON.
/// </summary>
public class ReqPullFriendBlack : WebSocketMsgBase
{
	public int UserId;
	public ReqPullFriendBlack () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqPullFriendBlack;
		base.Request();
	}
}

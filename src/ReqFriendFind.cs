/// <summary>
/// Request stamps opc ReqFriendFind, then the base class sends UserId as JSON.
/// </summary>
public class ReqFriendFind : WebSocketMsgBase
{
	public int UserId;
	public ReqFriendFind () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendFind;
		base.Request();
	}
}

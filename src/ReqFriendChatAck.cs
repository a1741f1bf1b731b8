/// <summary>
/// Request stamps opc ReqFriendChatAck, then the base class sends UserId as JSON.
/// </summary>
public class ReqFriendChatAck : WebSocketMsgBase
{
	public int UserId;
	public ReqFriendChatAck () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendChatAck;
		base.Request();
	}
}

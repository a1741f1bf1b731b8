/// <summary>
/// Request stamps opc ReqFriendChat, then sends Content, UserId and UniId as JSON.
/// </summary>
public class ReqFriendChat : WebSocketMsgBase
{
	public string Content;
	public int UserId;
	public int UniId;
	public ReqFriendChat () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendChat;
		base.Request();
	}
}

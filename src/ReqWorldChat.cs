/// <summary>
/// Request stamps opc ReqWorldChat, then the base class sends Content and UniId as JSON.
/// </summary>
public class ReqWorldChat : WebSocketMsgBase
{
	public string Content;
	public int UniId;

	public ReqWorldChat () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqWorldChat;
		base.Request();
	}
}

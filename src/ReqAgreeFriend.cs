/// <summary>
/// Request stamps opc ReqAgreeFriend, then the base class sends UserId as JSON.
/// </summary>
public class ReqAgreeFriend : WebSocketMsgBase
{
	public int UserId;
	public ReqAgreeFriend () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqAgreeFriend;
		base.Request();
	}
}

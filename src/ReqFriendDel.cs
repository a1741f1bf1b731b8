/// <summary>
/// Request stamps opc ReqFriendDel, then the base class sends TargetUserId as JSON.
/// </summary>
public class ReqFriendDel : WebSocketMsgBase
{
	public int TargetUserId;
	public ReqFriendDel () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendDel;
		base.Request();
	}
}

/// <summary>
/// Request stamps opc ReqFriendAdd, then the base class sends TargetUserId as JSON.
/// </summary>
public class ReqFriendAdd : WebSocketMsgBase
{
	public int TargetUserId;
	public ReqFriendAdd () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendAdd;
		base.Request();
	}
}

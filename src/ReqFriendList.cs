/// <summary>
/// Sends only opc ReqFriendList plus the base u_id and pv.
/// </summary>
public class ReqFriendList : WebSocketMsgBase
{
	public ReqFriendList () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendList;
		base.Request();
	}
}

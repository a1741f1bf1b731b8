/// <summary>
/// Sends only opc ReqFriendBlackList plus the base u_id and pv.
/// </summary>
public class ReqFriendBlackList : WebSocketMsgBase
{
	public ReqFriendBlackList () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendBlackList;
		base.Request();
	}
}

/// <summary>
/// Sends only opc ReqFriendApplyList plus the base u_id and pv.
/// </summary>
public class ReqFriendApplyList : WebSocketMsgBase
{
	public ReqFriendApplyList () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendApplyList;
		base.Request();
	}
}

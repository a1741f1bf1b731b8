/// <summary>
/// Sends only opc ReqFriendLikeList plus the base u_id and pv.
/// </summary>
public class ReqFriendLikeList : WebSocketMsgBase
{
	public ReqFriendLikeList () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendLikeList;
		base.Request();
	}
}

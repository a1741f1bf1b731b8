/*
 * Request stamps opc ReqFriendLike and sends TargetUserIds, null unless the caller sets it.
 */
using System.Collections.Generic;

public class ReqFriendLike : WebSocketMsgBase
{
	public List<int> TargetUserIds;
	public ReqFriendLike () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqFriendLike;
		base.Request();
	}
}

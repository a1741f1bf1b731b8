/*
 * Sends opc ReqGetTiLi with UserIds, which stays null unless the caller sets it.
 */
using System.Collections.Generic;

public class ReqGetFriendTiLi : WebSocketMsgBase
{
	public List<int> UserIds;
	public ReqGetFriendTiLi () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqGetTiLi;
		base.Request();
	}
}

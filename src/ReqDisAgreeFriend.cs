/*
 * Request stamps opc ReqDisAgreeFriend and sends Ids, which stays null until the caller sets it.
 */
using System.Collections.Generic;

public class ReqDisAgreeFriend : WebSocketMsgBase
{
	public List<int> Ids;

	public ReqDisAgreeFriend () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqDisAgreeFriend;
		base.Request();
	}
}

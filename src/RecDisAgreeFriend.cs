/*
 * Reply for opc RecDisAgreeFriend; Ids stays null unless the JSON supplies it.
 */
using System.Collections.Generic;

public class RecDisAgreeFriend : WebSocketMsgBase
{
	public int Result;
	public List<int> Ids;
	public RecDisAgreeFriend () {
	}
}

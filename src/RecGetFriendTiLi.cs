/*
 * Reply for opc RecGetTiLi carrying Result, a TiLi value and UserIds.
 */
using System.Collections.Generic;

public class RecGetFriendTiLi : WebSocketMsgBase
{
	public int Result;
	public int TiLi;
	public List<int> UserIds;
	public RecGetFriendTiLi () {
	}
}

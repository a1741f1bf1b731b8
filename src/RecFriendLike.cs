/*
 * Reply for opc RecFriendLike; UserIds stays null unless the JSON supplies it.
 */
using System.Collections.Generic;

public class RecFriendLike : WebSocketMsgBase
{
	public int Result;
	public List<int> UserIds;
	public RecFriendLike () {
	}
}

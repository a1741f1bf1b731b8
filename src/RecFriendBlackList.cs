/*
 * Reply for opc RecFriendBlackList; FriendList stays null if the JSON lacks it.
 */
using System.Collections.Generic;

public class RecFriendBlackList : WebSocketMsgBase
{
	public List<FriendInfo> FriendList;
	public RecFriendBlackList () {
	}
}

/*
 * Reply for opc RecFriendApplyList; FriendList starts empty, so it stays non-null without that
 * key.
 */
using System.Collections.Generic;

public class RecFriendApplyList : WebSocketMsgBase
{
	public List<FriendInfo> FriendList;
	public RecFriendApplyList () {
		this.FriendList = new List<FriendInfo>();
	}
}

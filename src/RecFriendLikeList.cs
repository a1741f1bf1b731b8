/*
 * Reply for opc RecFriendLikeList: a pre-created list of FriendInfo plus TodayLikeCount.
 */
using System.Collections.Generic;

public class RecFriendLikeList : WebSocketMsgBase
{
	public List<FriendInfo> FriendInfo;
	public int TodayLikeCount;
	public RecFriendLikeList () {
		this.FriendInfo = new List<FriendInfo>();
	}
}

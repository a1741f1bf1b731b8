/*
 * Reply for opc RecFriendRecommend; FriendList starts empty and fills from JSON.
 */
using System.Collections.Generic;

public class RecFriendRecommendList : WebSocketMsgBase
{
	public List<FriendInfo> FriendList;
	public RecFriendRecommendList () {
		this.FriendList = new List<FriendInfo>();
	}
}

/*
 * Reply for opc RecFriendList: a list that starts empty and holds MyFriendInfo entries, each of
 * which pairs a FriendInfo with its own IsLike flag.
 */
using System.Collections.Generic;

public class RecFriendList : WebSocketMsgBase
{
	public List<MyFriendInfo> FriendList;
	public RecFriendList () {
		this.FriendList = new List<MyFriendInfo>();
	}
}

public class MyFriendInfo{
	public FriendInfo FriendInfo;
	public bool IsLike;

	public MyFriendInfo (FriendInfo _FriendInfo,bool _IsLike){
		this.FriendInfo = _FriendInfo;
		this.IsLike = _IsLike;
	}
}

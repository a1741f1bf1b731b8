/*
 * Notification for opc RecFriendChatOffLineNotify: Msg, which starts empty, groups lists of
 * Content and Time string pairs under int keys.
 */
using System.Collections.Generic;

public class RecFriendChatOffLineNotify : WebSocketMsgBase
{
	public Dictionary<int,List<RecFriendChatStruct>> Msg = new Dictionary<int, List<RecFriendChatStruct>>();
	public RecFriendChatOffLineNotify () {
	}
}

public class RecFriendChatStruct{
	public string Content;
	public string Time;
}

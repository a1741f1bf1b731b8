/// <summary>
/// Reply for opc RecPushFriendBlack carrying a Result code and a UserId.
/// </summary>
public class RecPushFriendBlack : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public RecPushFriendBlack () {
	}
}

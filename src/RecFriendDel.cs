/// <summary>
/// Reply for opc RecFriendDel carrying a Result code and a UserId.
/// </summary>
public class RecFriendDel : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public RecFriendDel () {
	}
}

/// <summary>
/// Reply for opc RecFriendAdd carrying a Result code and a UserId.
/// </summary>
public class RecFriendAdd : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public RecFriendAdd () {
	}
}

/// <summary>
/// Reply for opc RecPullFriendBlack carrying a Result code and a UserId.
/// </summary>
public class RecPullFriendBlack : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public RecPullFriendBlack () {
	}
}

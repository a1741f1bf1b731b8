/// <summary>
/// Notification for opc RecFriendDelNotify carrying only a UserId.
/// </summary>
public class RecFriendDelNotify : WebSocketMsgBase
{
	public int UserId;
	public RecFriendDelNotify () {
	}
}

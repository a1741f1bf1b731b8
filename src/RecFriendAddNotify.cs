/// <summary>
/// Notification for opc RecFriendAddNotify carrying one FriendInfo read from JSON.
/// </summary>
public class RecFriendAddNotify : WebSocketMsgBase
{
	public FriendInfo FriendInfo;
	public RecFriendAddNotify () {
	}
}

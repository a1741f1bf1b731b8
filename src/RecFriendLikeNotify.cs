/// <summary>
/// Notification for opc RecFriendLikeNotify carrying one FriendInfo read from JSON.
/// </summary>
public class RecFriendLikeNotify : WebSocketMsgBase
{
	public FriendInfo FriendInfo;
	public RecFriendLikeNotify () {
	}
}

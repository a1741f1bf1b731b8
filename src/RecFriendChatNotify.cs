/// <summary>
/// Notification for opc RecFriendChatNotify carrying a UserId and Content.
/// </summary>
public class RecFriendChatNotify : WebSocketMsgBase
{
	public int UserId;
	public string Content;
	public RecFriendChatNotify () {
	}
}

/// <summary>
/// Notification for opc RecWorldChatNotify; its only constructor takes FriendInfo and Content.
/// </summary>
public class RecWorldChatNotify : WebSocketMsgBase
{
	public FriendInfo FriendInfo;
	public string Content;

	public RecWorldChatNotify (FriendInfo _FriendInfo,string _Content) {
		this.FriendInfo = _FriendInfo;
		this.Content = _Content;
	}
}

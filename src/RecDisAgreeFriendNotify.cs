/// <summary>
/// Notification for opc RecDisAgreeFriendNotify holding one FriendInfo read from JSON.
/// </summary>
public class RecDisAgreeFriendNotify : WebSocketMsgBase
{
	public FriendInfo FriendInfo;
	public RecDisAgreeFriendNotify () {
	}
}

/// <summary>
/// Notification built from JSON when opc is RecAgreeFriendNotify, holding one FriendInfo and
/// IsLike.
/// </summary>
public class RecAgreeFriendNotify : WebSocketMsgBase
{
	public FriendInfo FriendInfo;
	public bool IsLike;
	public RecAgreeFriendNotify () {
	}
}

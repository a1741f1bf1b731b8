/// <summary>
/// Notification for opc RecOnLineNotify carrying only a UserId.
/// </summary>
public class RecOnLineNotify : WebSocketMsgBase
{
	public int UserId;
	public RecOnLineNotify () {
	}
}

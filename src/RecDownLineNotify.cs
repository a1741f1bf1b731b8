/// <summary>
/// Notification for opc RecDownLineNotify carrying only a UserId.
/// </summary>
public class RecDownLineNotify : WebSocketMsgBase
{
	public int UserId;
	public RecDownLineNotify () {
	}
}

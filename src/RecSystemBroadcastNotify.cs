/// <summary>
/// Notification for opc RecSystemBroadcastNotify, with the same four fields that ReqSystemBroadcast
/// sends.
/// </summary>
public class RecSystemBroadcastNotify : WebSocketMsgBase
{
	public int Type;
	public bool IsTop;
	public float SetTopTime;
	public string Content;

	public RecSystemBroadcastNotify () {
	}
}

/// <summary>
/// Sends Type, IsTop, SetTopTime and Content; Send never times this opc, so Update never fails it.
/// </summary>
public class ReqSystemBroadcast : WebSocketMsgBase
{
	public int Type;
	public bool IsTop;
	public float SetTopTime;
	public string Content;

	public ReqSystemBroadcast () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqSystemBroadcast;
		base.Request();
	}
}

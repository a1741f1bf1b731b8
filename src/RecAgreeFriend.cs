/// <summary>
/// Reply that WebSocketClient builds from JSON when opc is RecAgreeFriend, then broadcasts.
/// </summary>
public class RecAgreeFriend : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public bool IsLike;
	public RecAgreeFriend () {
	}
}

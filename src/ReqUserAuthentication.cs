/// <summary>
/// OnOpen sends this on every connect, with UserId and PassWord taken from ProxyUser.
/// </summary>
public class ReqUserAuthentication : WebSocketMsgBase
{
	public int UserId;
	public string PassWord;

	public ReqUserAuthentication () {
	}

	public override void Request()
	{
		this.opc = WEBSOCKET_MSG_TYPE.ReqUserAuthentication;
		base.Request();
	}
}

/// <summary>
/// Reply to the authentication that OnOpen sends; it carries only a Result code.
/// </summary>
public class RecUserAuthentication : WebSocketMsgBase
{
	public int Result;
	public RecUserAuthentication () {
	}
}

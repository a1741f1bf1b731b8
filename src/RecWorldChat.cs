/// <summary>
/// Reply for opc RecWorldChat carrying Result, UniId and Content.
/// </summary>
public class RecWorldChat : WebSocketMsgBase
{
	public int Result;
	public int UniId;
	public string Content;

	public RecWorldChat () {
	}
}

/// <summary>
/// Reply for opc RecFriendChat carrying Result, UserId, UniId and Content.
/// </summary>
public class RecFriendChat : WebSocketMsgBase
{
	public int Result;
	public int UserId;
	public int UniId;
	public string Content;
	public RecFriendChat () {
	}
}

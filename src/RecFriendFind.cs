/// <summary>
/// Reply for opc RecFriendFind; FriendInfo is null if the JSON omits it.
/// </summary>
public class RecFriendFind : WebSocketMsgBase
{
	public int Result;
	public FriendInfo FriendInfo;
	public RecFriendFind () {
	}
}

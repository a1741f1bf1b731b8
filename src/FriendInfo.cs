/// <summary>
/// Player summary deserialized from JSON as part of many friend and chat messages.
/// </summary>
public class FriendInfo{
	public int UserId;
	public int ServerId;
	public string UserName;
	public UserHead UserHead;
	public int ZDL;
	public int UserLv;
	public System.Collections.Generic.Dictionary<int,XiakeFashion> Cards;
	public bool IsOnLine;
}

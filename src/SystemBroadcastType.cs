/// <summary>
/// System announcements (InformationShare ids) sent by ProxyFriend.
/// </summary>
public enum SystemBroadcastType
{
    LoginSmrz = 1,
}

/// <summary>
/// Values run 0 through 6, and WooldChat shares 0 with System.
/// </summary>
public enum ChatItemType
{
    System = 0,
    GongGao = 1,
    FriendChatMsg = 2,
    MyChatMsg = 3,
    WorldFriendChatMsg = 4,
    WorldMyChatMsg = 5,
    None = 6,
    WooldChat = 0,
}

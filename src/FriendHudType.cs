/// <summary>
/// Four members valued 0 through 3.
/// </summary>
public enum FriendHudType
{
    FriendList=0,
    FriendAdd=1,
    FriendApply=2,
    BlackList=3
}

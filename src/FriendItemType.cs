/// <summary>
/// Three item kinds valued 0 through 2.
/// </summary>
public enum FriendItemType
{
    ApplyItem = 0,
    AddItem = 1,
    BlackItem = 2
}

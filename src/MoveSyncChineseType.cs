/// <summary>
/// Two members, valued 0 and 1, spelled exactly like the inline comments on MoveSyncType's members
/// in the same order.
/// </summary>
public enum MoveSyncChineseType
{
    移动_服务端同步_包括单机,
    移动_客户端同步_rpg方式,
}

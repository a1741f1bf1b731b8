/// <summary>
/// 采用客户端同步的模式是为了优化拳皇移动卡现象，拳皇角色需要一直维持移动，发给服务端一个方向，客户端预估移动位置，绘制时根据服务端的移动同步对比，做出位置修正
/// 为什么除了拳皇，还添加服务端模式，因为方便单机可以得到服务器移动的位置
/// </summary>
public enum MoveSyncType
{
    /// <summary>
    /// MoveServerSyncButSingle is 0 and is the default. MoveClintSync is 1.
    /// </summary>
    MoveServerSyncButSingle,//移动_服务端同步_包括单机
    MoveClintSync,//移动_客户端同步_rpg方式
}

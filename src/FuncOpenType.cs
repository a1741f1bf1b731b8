/// <summary>
/// Systems by their VipRefreshType number, the key of UserInfo.ResetCount.
/// </summary>
public enum FuncOpenType
{
    /// <summary> 剑冢重置次数 (VipRefreshType.ResetCaveRush) </summary>
    CaveRush = (int)VipRefreshType.ResetCaveRush,
}

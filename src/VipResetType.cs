/// <summary>
/// VIP reset counts by their VipRefreshType number (the key of UserInfo.ResetCount).
/// </summary>
public enum VipResetType
{
    /// <summary> 体力购买次数 (VipRefreshType.TiLiRefresh) </summary>
    VipBuyTiLiType = (int)VipRefreshType.TiLiRefresh,
}

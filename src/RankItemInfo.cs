/// <summary>
/// 排行榜一行的数据
/// </summary>
public class RankItemInfo : ScollItemInfo
{
    /// <summary>
    /// 名次
    /// </summary>
    public int UserRank;
}

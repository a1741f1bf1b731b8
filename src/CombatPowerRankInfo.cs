/// <summary>
/// 战力排行榜的一行
/// </summary>
public class CombatPowerRankInfo
{
    public int uid;
    public string name;
    public int lv;

    /// <summary>
    ///     战力
    /// </summary>
    public int cp;

    /// <summary>
    ///     人气（被赞次数）
    /// </summary>
    public int cnt;

    public int rank;
}

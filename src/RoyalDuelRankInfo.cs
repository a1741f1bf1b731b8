/// <summary>
/// A rank entry extended with uid, level count, star count and continue day.
/// </summary>
public class RoyalDuelRankInfo : RankInfoBase
{
    public int uid;
    public int levelcount;
    public int starnum;
    public int continueday;
}

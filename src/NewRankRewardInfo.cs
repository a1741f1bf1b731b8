/// <summary>
/// Pairs a rank range string with its reward string; the second constructor sets both.
/// </summary>
public class NewRankRewardInfo
{
    public string AwardRank;
    public string RankReward;
    public NewRankRewardInfo()
    {

    }
    public NewRankRewardInfo(string rankRange, string rewards)
    {
        AwardRank = rankRange;
        RankReward = rewards;
    }
}

using Xunit;

// The rules of the arena's result, in-process: the duan wei the points reach (a won match's points move the player
// into the next band at its first point), and the empty slots of a team that is not yet full.
public class PvpRulesTest : InProcessTest
{
	[Fact]
	public void PointsGiveTheArenaDuanWeiOfTheirBand()
	{
		Assert.Equal("初入江湖", DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, 0).AwardName);
		Assert.Equal("初入江湖", DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, 999).AwardName);
		Assert.Equal("小有名气", DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, 999 + 20).AwardName);
		Assert.Equal("名动一方", DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, 2500).AwardName);
		// the integral match's bands are its own
		Assert.Equal("白银", DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, 1000).AwardName);
	}

	[Fact]
	public void ATeamWithEmptySlotsKeepsOnlyItsHeroesInTheirPlaces()
	{
		ProxyUser.Instance.RecPVPInfo = new RecPVPInfo { pvpinfo = new PVPInfo
		{
			card1 = new CardInfo { CardId = 102 }, card2 = new CardInfo(), card3 = new CardInfo(),
		} };
		var team = ProxyUser.Instance.SortPvpCardInfos();
		ProxyUser.Instance.RecPVPInfo = null;
		Assert.Single(team);
		Assert.Equal(102, team[1].CardId);
	}
}

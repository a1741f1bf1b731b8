using UnityEngine;
using Xunit;

// The rules of the arena's result, in-process: the duan wei the points reach (a won match's points move the player
// into the next band at its first point), the duan wei change the arena shows when its points have left their band
// since the last visit, and the empty slots of a team that is not yet full.
public class PvpRulesTest : InProcessTest
{
	public override void Dispose()
	{
		if (HudManager.Instance.GetHud(HudType.HudDuanWeiChange) != null)
			HudManager.Instance.CloseHud(HudType.HudDuanWeiChange, false, null, false);
		EngineHost.RunFrames(30);
		ProxyUser.Instance.RecPVPInfo = null;
		base.Dispose();
	}

	[Fact]
	public void TheArenaShowsTheDuanWeiChangeWhenItsPointsLeaveTheirBand()
	{
		Login();
		Hud3vs3Ready ready = new GameObject("Hud3vs3Ready").AddComponent<Hud3vs3Ready>();
		ProxyUser.Instance.RecPVPInfo = new RecPVPInfo { pvpinfo = new PVPInfo { pvppoint = 990 } };
		// the first visit only keeps the points
		ready.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		Assert.Null(HudManager.Instance.GetHud(HudType.HudDuanWeiChange));
		Assert.Equal(990, PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_POINT.ToString(), -1));
		// a win within 初入江湖 shows nothing; the next crosses into 小有名气: the duan wei goes up
		ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint = 999;
		ready.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		Assert.Null(HudManager.Instance.GetHud(HudType.HudDuanWeiChange));
		ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint = 1019;
		ready.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		HudDuanWeiChange change = HudManager.Instance.GetHud(HudType.HudDuanWeiChange) as HudDuanWeiChange;
		Assert.NotNull(change);
		Assert.True(change.DuanWeiUpFlag.activeSelf && !change.DuanWeiDownFlag.activeSelf);
		Assert.Equal(1019, PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_POINT.ToString(), -1));
		UnityEngine.Object.Destroy(ready.gameObject);
	}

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

using Broadcast;
using UnityEngine;
using Xunit;

// The rules of the integral match's challenges, in-process: with challenges left the fight opens the opponents; with
// none left it is refused and the offer to buy more challenges opens instead. The duan wei change a result brings shows
// when the match opens again: only when the integral has left its band since the last time, up or down. A quick second
// tap on an opponent's challenge starts no second match.
public class IntegralRulesTest : InProcessTest
{
	public override void Dispose()
	{
		// the battle's loading screen a challenge opens is closed too, so that the battle's scene does not load
		foreach (HudType t in new[] { HudType.HudBuyTips, HudType.HudSelectOpponent, HudType.HudDuanWeiChange, HudType.HudLoading })
			if (HudManager.Instance.GetHud(t) != null)
				HudManager.Instance.CloseHud(t, false, null, false);
		EngineHost.RunFrames(30);
		ProxyUser.Instance.RecGetUserIntegralData = null;
		base.Dispose();
	}

	[Fact]
	public void NoChallengeLeftRefusesTheFightAndOffersToBuyMore()
	{
		Login();
		HudIntegralMatch match = new GameObject("HudIntegralMatch").AddComponent<HudIntegralMatch>();
		match.HudType = HudType.HudIntegralMatch;
		ProxyUser.Instance.RecGetUserIntegralData = new RecGetUserIntegralData { info = new UserIntegralData { dc = 0 } };
		match.Invoke_Fight();
		EngineHost.RunFrames(10);
		Assert.NotNull(HudManager.Instance.GetHud(HudType.HudBuyTips));
		Assert.Null(HudManager.Instance.GetHud(HudType.HudSelectOpponent));
		HudManager.Instance.CloseHud(HudType.HudBuyTips, false, null, false);
		EngineHost.RunFrames(15);

		// one challenge left: no offer, the opponents are asked for (the screen back to after the battle is set)
		GameRunningData.Instance.BattleToMainHud = HudType.None;
		ProxyUser.Instance.RecGetUserIntegralData.info.dc = 1;
		match.Invoke_Fight();
		EngineHost.RunFrames(10);
		Assert.Null(HudManager.Instance.GetHud(HudType.HudBuyTips));
		Assert.Equal(match.HudType, GameRunningData.Instance.BattleToMainHud);
		UnityEngine.Object.Destroy(match.gameObject);
	}

	[Fact]
	public void AResultThatLeavesItsBandShowsTheDuanWeiGoingUpOrDown()
	{
		Login();
		HudIntegralMatch match = new GameObject("HudIntegralMatch").AddComponent<HudIntegralMatch>();
		ProxyUser.Instance.RecGetUserIntegralData = new RecGetUserIntegralData { info = new UserIntegralData { point = 990 } };
		// the first visit only keeps the integral
		match.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		Assert.Null(HudManager.Instance.GetHud(HudType.HudDuanWeiChange));
		Assert.Equal(990, PlayerPrefsUtil.GetInt(PlayerPrefsEnum.INTEGRAL_POINT.ToString(), -1));
		// a win's 20 points cross into 白银: the duan wei goes up
		ProxyUser.Instance.RecGetUserIntegralData.info.point = 1010;
		match.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		HudDuanWeiChange change = HudManager.Instance.GetHud(HudType.HudDuanWeiChange) as HudDuanWeiChange;
		Assert.NotNull(change);
		Assert.True(change.DuanWeiUpFlag.activeSelf && !change.DuanWeiDownFlag.activeSelf);
		HudManager.Instance.CloseHud(HudType.HudDuanWeiChange, false, null, false);
		EngineHost.RunFrames(15);
		// another win within the band shows nothing; a loss back below 1000 shows it going down
		ProxyUser.Instance.RecGetUserIntegralData.info.point = 1030;
		match.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		Assert.Null(HudManager.Instance.GetHud(HudType.HudDuanWeiChange));
		ProxyUser.Instance.RecGetUserIntegralData.info.point = 990;
		match.gameObject.SendMessage("HandleHudChangeDuanWei");
		EngineHost.RunFrames(5);
		change = HudManager.Instance.GetHud(HudType.HudDuanWeiChange) as HudDuanWeiChange;
		Assert.True(change.DuanWeiDownFlag.activeSelf && !change.DuanWeiUpFlag.activeSelf);
		UnityEngine.Object.Destroy(match.gameObject);
	}

	// a quick double tap on an opponent's challenge: the first starts the match (the room state of the two teams, on
	// to the battle's loading screen), the second, before the scene has changed, starts no second one
	[Fact]
	public void AQuickSecondTapOnTheChallengeStartsNoSecondMatch()
	{
		Login(info => { info["Cards"]["102"] = 1; info["Cards"]["103"] = 1; });
		CardInfo[] team = { new CardInfo { CardId = 101, CardStar = 1 }, new CardInfo { CardId = 102, CardStar = 1 }, new CardInfo { CardId = 103, CardStar = 1 } };
		ProxyUser.Instance.RecGetUserIntegralData = new RecGetUserIntegralData { info = new UserIntegralData { dc = 5, Card1 = team[0], Card2 = team[1], Card3 = team[2] } };
		// an opponent's row, as the opponents' screen sets one up from the server's list
		SelectOpponentItem row = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/SelectOpponentItem").GetComponent<SelectOpponentItem>();
		row.Init(null);
		row.UpdateUI(new Adversary { Lv = 3, Uid = 12209, Name = "对手", card1 = team[0], card2 = team[1], card3 = team[2], Point = 20, attack = 100, defence = 50, health = 1000 });
		int matches = 0;
		Callback<MsgBase> count = m => matches++;
		BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), count);
		try
		{
			row.Invoke_Challenge();
			row.Invoke_Challenge();
		}
		finally
		{
			BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ROOM_STATE.ToString(), count);
			UnityEngine.Object.Destroy(row.gameObject);
		}
		Assert.Equal(1, matches);
		Assert.NotNull(HudManager.Instance.GetHud(HudType.HudLoading));
	}
}

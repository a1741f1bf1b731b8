using UnityEngine;
using Xunit;

// The rules of the integral match's challenges, in-process: with challenges left the fight opens the opponents; with
// none left it is refused and the offer to buy more challenges opens instead.
public class IntegralRulesTest : InProcessTest
{
	public override void Dispose()
	{
		foreach (HudType t in new[] { HudType.HudBuyTips, HudType.HudSelectOpponent })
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
}

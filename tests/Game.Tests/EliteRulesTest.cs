using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules of the elite sweep, in-process on the island's screen: three stars and an elite count before a sweep,
// as many sweeps as both the count and the stage's passes allow, TiLi for all of them at once, and what the sweep's
// pass request takes (count, TiLi) and records; TiLi bought from the sweep's offer starts the sweep.
public class EliteRulesTest : InProcessTest
{
	public override void Dispose()
	{
		foreach (HudType t in new[] { HudType.HudBuyTips, HudType.HudMopping, HudType.HudMoppingComplete, HudType.HudAwardsPanel })
			if (HudManager.Instance.GetHud(t) != null)
				HudManager.Instance.CloseHud(t, false, null, false);
		EngineHost.RunFrames(30);
		base.Dispose();
	}

	// the island's screen as its prefab makes it, its panels set up as its opening does, the stage centred as a tap does
	static HudEliteLevel OpenIsland()
	{
		HudEliteLevel island = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HudEliteLevel")).GetComponent<HudEliteLevel>();
		island.EliteLevelMiddlePanel.Init(island);
		island.EliteLevelBottomPanel.Init(island);
		island.EliteLevelMiddlePanel.UICenter.CenterOn(island.EliteLevelMiddlePanel.Items[0].transform);
		return island;
	}

	static void Stage(UserInfo user, int stars, int passes, int levelId = 201)
	{
		StageProgress sp = new StageProgress();
		sp.LevelStarType = Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondLstToStarType(
			new System.Collections.Generic.List<LevelStarConditionType>(new[] { LevelStarConditionType.PassLevel, LevelStarConditionType.TimeRemind30Second, LevelStarConditionType.NotUseMedical }.AsSpan(0, stars).ToArray()));
		sp.PassCount = (short)passes;
		user.StageDic[levelId] = sp;
	}

	// the sweep screen the bottom panel's button opens, or null when the sweep is refused
	static HudMopping Mop(HudEliteLevel island)
	{
		island.EliteLevelBottomPanel.Invoke_Mop();
		EngineHost.RunFrames(10);
		return HudManager.Instance.GetHud(HudType.HudMopping) as HudMopping;
	}

	static void Close(HudType t)
	{
		HudManager.Instance.CloseHud(t, false, null, false);
		EngineHost.RunFrames(15);
	}

	// the sweep screen of two sweeps (three stars, one of three passes used, five counts) after 1-1, its start refused
	// with 19 TiLi, as two sweeps of 10 need 20, and the offer to buy TiLi opened
	static HudMopping RefusedForTiLi(UserInfo user, UserInfo saved)
	{
		foreach (UserInfo u in new[] { user, saved })
		{
			Stage(u, 3, 1, 1);
			Stage(u, 3, 1);
			u.EliteCount = 5;
		}
		HudMopping mopping = Mop(OpenIsland());
		Assert.Equal(2, mopping.CanMoppingNum);
		user.TiLi = saved.TiLi = 19;
		mopping.MoppingRunningPanel.Invoke_StartMopping();
		EngineHost.RunFrames(10);
		Assert.False(mopping.IsMopping);
		Assert.NotNull(HudManager.Instance.GetHud(HudType.HudBuyTips));
		return mopping;
	}

	[Fact]
	public void SweepNeedsThreeStarsAndCountAndSweepsWhatBothAllow()
	{
		Login();
		// the client's copy and the monitor's save: the stage after 1-1, with two stars
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo, saved = WebServerMonitor.Instance.LoginData.UserInfo;
		foreach (UserInfo u in new[] { user, saved })
		{
			Stage(u, 3, 1, 1);
			Stage(u, 2, 1);
		}
		HudEliteLevel island = OpenIsland();

		// two stars: refused
		Assert.Null(Mop(island));
		// three stars, one of three passes used, five counts: two sweeps
		Stage(user, 3, 1);
		Assert.Equal(2, Mop(island).CanMoppingNum);
		Close(HudType.HudMopping);
		// one count left: one sweep
		user.EliteCount = 1;
		Assert.Equal(1, Mop(island).CanMoppingNum);
		Close(HudType.HudMopping);
		// no count: refused with the offer to buy count
		user.EliteCount = 0;
		Assert.Null(Mop(island));
		Assert.NotNull(HudManager.Instance.GetHud(HudType.HudBuyTips));
		Close(HudType.HudBuyTips);
	}

	[Fact]
	public void SweepTakesTiLiForAllItsRunsAndSpendsCountAndPasses()
	{
		Login();
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo, saved = WebServerMonitor.Instance.LoginData.UserInfo;
		HudMopping mopping = RefusedForTiLi(user, saved);
		Close(HudType.HudBuyTips);

		// with 20 both run, and one pass request takes the count, the TiLi and the passes of both
		user.TiLi = saved.TiLi = 20;
		mopping.MoppingRunningPanel.Invoke_StartMopping();
		Assert.True(mopping.IsMopping);
		EngineHost.RunSeconds(4);
		Assert.Equal(0, saved.TiLi);
		Assert.Equal(3, saved.EliteCount);
		Assert.Equal(3, saved.StageDic[201].PassCount);
		Assert.Equal(3, user.EliteCount);
		Assert.Equal(3, user.StageDic[201].PassCount);
		Assert.Equal(3, saved.StageDic[201].StarCount);
	}

	[Fact]
	public void TiLiBoughtFromTheSweepsOfferStartsTheSweep()
	{
		Login();
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo, saved = WebServerMonitor.Instance.LoginData.UserInfo;
		// the gold for a purchase of TiLi and a purchase left today
		foreach (UserInfo u in new[] { user, saved })
		{
			u.Gold = 1000;
			u.ResetCount[(int)VipRefreshType.TiLiRefresh] = 2;
		}
		HudMopping mopping = RefusedForTiLi(user, saved);

		// the offer's button buys TiLi for gold, and the sweep it was offered for starts
		((HudBuyTips)HudManager.Instance.GetHud(HudType.HudBuyTips)).VipBuyTipsPanel.Invoke_ClickLeftBtn();
		EngineHost.RunFrames(10);
		Assert.True(mopping.IsMopping);
	}
}

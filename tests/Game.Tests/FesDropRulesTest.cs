using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

// The festival drop's rules, in-process, with the activity servercontrol.json runs: a won level of the kind the
// activity names drops the tier its saved drop count reaches, nothing for another kind or once the drop time is over
// (the activity itself still running); the 元宵 contributed become contribution points in the bag, which the shop
// spends, refusing more than are held.
public class FesDropRulesTest : InProcessTest
{
	static readonly FieldInfo ServerControlTaken = typeof(ProxyUser).GetField("_hasReqServerControl", BindingFlags.Instance | BindingFlags.NonPublic);

	public FesDropRulesTest()
	{
		// no screens here: the items a reply gives are not shown
		GameRunningData.Instance.AttachRewardPop = false;
	}

	public override void Dispose()
	{
		ProxyUser.Instance.RecServerControl = null;
		ServerControlTaken.SetValue(ProxyUser.Instance, false);
		GameRunningData.Instance.AttachRewardPop = true;
		base.Dispose();
	}

	// the server control's festival activity, taken as its reply would be
	static LevelFesDropActivity Activity()
	{
		JObject control = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "servercontrol.json")));
		LevelFesDropActivity act = control["FesDropActivity"].ToObject<LevelFesDropActivity>();
		ProxyUser.Instance.RecServerControl.FesDropActivity = act;
		ServerControlTaken.SetValue(ProxyUser.Instance, true);
		return act;
	}

	[Fact]
	public void LevelsDropTheTierTheSavedDropsReachWhileTheDropTimeRuns()
	{
		Login();
		LevelFesDropActivity act = Activity();
		HuoDongFesDropManager drops = HuoDongFesDropManager.Instance;
		string show, rewards;

		// no drop yet: the first tier, two 元宵 a win
		Assert.True(drops.TryGetActRewards(LevelSystemType.AdventureLevel, out show, out rewards));
		Assert.Equal("1302;2;1;1", rewards);
		// past the first tier's ten drops: the second tier, one
		drops.GetFesDropItem(1302, 11);
		Assert.Equal(11, ProxyUser.Instance.RecLogin.UserInfo.FesDropSaveInfo[1302]);
		Assert.True(drops.TryGetActRewards(LevelSystemType.AdventureLevel, out show, out rewards));
		Assert.Equal("1302;1;1;1", rewards);

		// a level kind the activity does not name drops nothing, and no level once the drop time is over, while the
		// activity (its contribution and shop) still runs
		Assert.False(drops.TryGetActRewards(LevelSystemType.EliteLevel, out show, out rewards));
		act.DropEndTime = ServerTime.Instance.GetTime().AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.False(drops.TryGetActRewards(LevelSystemType.AdventureLevel, out show, out rewards));
		Assert.False(act.FilterActivity());
	}

	[Fact]
	public void ContributedItemsBecomePointsInTheBagWhichTheShopSpends()
	{
		Login(info => info["Bag"]["1302"] = 3);
		Activity();

		// the contribution as HudFesDrop exchanges it: 元宵 for as many points
		Assert.Equal(1, BagRulesTest.Exchange(1302, 3, (int)ItemType.FesDropContributionValue, 3));
		Assert.Equal(new[] { 0, 3 }, new[] { Common.GetItemNumber(1302), Common.GetItemNumber((int)ItemType.FesDropContributionValue) });

		// the shop: more points than held are refused; two buy the 3000 silver
		Assert.Equal((int)ResultErrNum.ExchangeNotEnoughItem, BagRulesTest.Exchange((int)ItemType.FesDropContributionValue, 4, 2, 6000));
		Assert.Equal(1, BagRulesTest.Exchange((int)ItemType.FesDropContributionValue, 2, 2, 3000));
		Assert.Equal(1, Common.GetItemNumber((int)ItemType.FesDropContributionValue));
	}
}

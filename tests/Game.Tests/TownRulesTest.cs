using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules the town rests on, in-process: TiLi bought for gold (WebServerMonitor.OnAddTiLi and the price of the
// day's next purchase), TiLi growing back (at login from the time it fell below its cap, and by the countdown in
// the town, which is not counted again at the next login), the daily refresh of the day's purchases, and the weather
// button against the first stages' fixed day and night; the money tree's point in the top bar.
public class TownRulesTest : InProcessTest
{
	public TownRulesTest()
	{
		// no screens here: the items a reply gives are not shown
		GameRunningData.Instance.AttachRewardPop = false;
	}

	public override void Dispose()
	{
		ServerTime.Instance.syncTimeFlag = false;
		GameRunningData.Instance.AttachRewardPop = true;
		base.Dispose();
	}

	// a returning player with this TiLi, gold and tags logs in, then the server's time comes (the daily refresh and
	// TiLi's clock wait for it); returns the save the monitor keeps
	static UserInfo Login(int tiLi, int gold, int tiLiPurchasesLeft, JObject tags, params int[] stages)
	{
		InProcessTest.Login(info =>
		{
			foreach (int stage in stages)
				info["StageDic"][stage.ToString()] = new JObject { ["s"] = 65543 };
			info["TiLi"] = tiLi;
			info["Gold"] = gold;
			((JObject)info["ResetCount"])[((int)VipRefreshType.TiLiRefresh).ToString()] = tiLiPurchasesLeft;
			info["NetWorkPlayerTags"] = tags;
		});
		WebServerMonitor monitor = WebServerMonitor.Instance;
		ServerTime.Instance.syncTimeFlag = true;
		monitor.HandleServerTime();
		return monitor.LoginData.UserInfo;
	}

	// today's refresh time of the day's counts (05:00), as the monitor writes it
	static string Today()
	{
		return ServerTime.Instance.GetTime().AddHours(-5).ToString("yyyy-MM-dd") + " 05:00:00";
	}

	static JObject Tags(DateTime tiLiBelowCap, string purchasesRefreshed)
	{
		return new JObject
		{
			[PlayerPrefsEnum.TiLiT.ToString()] = tiLiBelowCap.Ticks.ToString(),
			[PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + (int)VipRefreshType.TiLiRefresh] = purchasesRefreshed,
			// the old VIP points were converted at an earlier login
			[PlayerPrefsEnum.VipExpConvertFlag.ToString()] = "1",
		};
	}

	// ReqAddTiLi as VipBuyTipsPanel sends it: TiLi bought for gold; returns the reply's result
	static int Buy(int tiLi, int gold)
	{
		int result = int.MinValue;
		ReqAddTiLi req = new ReqAddTiLi { TiLi = tiLi, CostGold = gold, IsAutoAdd = false };
		req.ReqSuccessCallback = () => result = 0;
		req.ReqFailedCallback = r => result = r;
		req.HttpRequest();
		return result;
	}

	[Fact]
	public void TiLiIsBoughtForTheDaysPriceAndRefusedWithTooLittleGold()
	{
		UserInfo user = Login(20, 50, 2, Tags(ServerTime.Instance.GetTime(), Today()));
		int n = (int)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT);
		int price = ProxyUser.Instance.GetVipRefreshGoldCost(VipRefreshType.TiLiRefresh);

		// bought: TiLi up, gold down by the day's price, the client's copy and the top bar's numbers the same
		Assert.Equal(0, Buy(n, price));
		Assert.Equal(20 + n, user.TiLi);
		Assert.Equal(50 - price, user.Gold);
		Assert.Equal(user.TiLi, ProxyUser.Instance.RecLogin.UserInfo.TiLi);
		Assert.Equal(user.Gold, ProxyUser.Instance.RecLogin.UserInfo.Gold);

		// the day's count used once more: the next purchase costs more
		ProxyUser.Instance.ReqResetNum(VipRefreshType.TiLiRefresh, 1);
		Assert.Equal(1, (int)user.ResetCount[(int)VipRefreshType.TiLiRefresh]);
		int next = ProxyUser.Instance.GetVipRefreshGoldCost(VipRefreshType.TiLiRefresh);
		Assert.True(next > price, "the second purchase costs " + next);

		// too little gold: refused, nothing changes
		int gold = user.Gold, tiLi = user.TiLi;
		Assert.True(next > gold, "gold enough");
		Assert.NotEqual(0, Buy(n, next));
		Assert.Equal(tiLi, user.TiLi);
		Assert.Equal(gold, user.Gold);
	}

	[Fact]
	public void TiLiGrowsBackAtLoginAndInTheTownOnce()
	{
		int recover = DataManager.VipData.GetObject(0).TiLiRecoverTime;
		// below the cap for two periods and a bit: two points at login, the rest of the period still to wait
		UserInfo user = Login(90, 0, 2, Tags(ServerTime.Instance.GetTime().AddSeconds(-(2 * recover + 100)), Today()));
		Assert.Equal(92, user.TiLi);
		Assert.InRange(user.RecoveryTime, recover - 100 - 5, recover - 100);

		// in the town the rest of the period passes and the countdown runs out: one point, asked as an automatic recovery
		ConfigManager.Instance.TalkingDataKeys = new System.Collections.Generic.List<TalkingDataKeys>();
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString());
		user.NetWorkPlayerTags[PlayerPrefsEnum.TiLiT.ToString()] = ServerTime.Instance.GetTime().AddSeconds(-recover).Ticks.ToString();
		ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime = -1;
		new TiLiUpdateScript().LateUpdate();
		Assert.Equal(93, user.TiLi);
		Assert.Equal(recover, ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime, 3);

		// the next login counts from that point (the frame's save made), so the town's point is not given again
		WebServerMonitor.Instance.Update();
		WebServerMonitor.Instance.HandleServerTime();
		Assert.Equal(93, WebServerMonitor.Instance.LoginData.UserInfo.TiLi);
	}

	[Fact]
	public void TheDaysPurchasesComeBackOnANewDayOnly()
	{
		int vip0 = DataManager.GetVipRefreshData(VipRefreshType.TiLiRefresh)[0].AddCount;
		// refreshed today: the used count stays
		UserInfo user = Login(100, 0, 0, Tags(ServerTime.Instance.GetTime(), Today()));
		Assert.Equal(0, (int)user.ResetCount[(int)VipRefreshType.TiLiRefresh]);

		// last refreshed yesterday: the day's purchases of VIP 0 again, and today written as the refresh time
		string yesterday = ServerTime.Instance.GetTime().AddHours(-5).AddDays(-1).ToString("yyyy-MM-dd") + " 05:00:00";
		user = Login(100, 0, 0, Tags(ServerTime.Instance.GetTime(), yesterday));
		Assert.Equal(vip0, (int)user.ResetCount[(int)VipRefreshType.TiLiRefresh]);
		Assert.Equal(Today(), user.NetWorkPlayerTags[PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + (int)VipRefreshType.TiLiRefresh]);
	}

	[Fact]
	public void TheWeatherButtonTurnsDayAndNightOncePastTheFirstStages()
	{
		TownWeatherManager weather = new GameObject("TownWeatherManager").AddComponent<TownWeatherManager>();
		MainMiddlePanel middle = new GameObject("MainMiddlePanel").AddComponent<MainMiddlePanel>();
		try
		{
			// stages 1 to 3 passed: night, then day again
			Login(100, 0, 2, Tags(ServerTime.Instance.GetTime(), Today()), 1, 2, 3);
			middle.Invoke_ChangeWeather();
			Assert.Equal(WeatherType.Night, weather.WeatherType);
			middle.Invoke_ChangeWeather();
			Assert.Equal(WeatherType.Day, weather.WeatherType);

			// stage 2 passed but not 3: the town's night stays; stage 1 but not 2: its day stays
			ProxyUser.Instance.RecLogin.UserInfo.StageDic.Remove(3);
			middle.Invoke_ChangeWeather();
			middle.Invoke_ChangeWeather();
			Assert.Equal(WeatherType.Night, weather.WeatherType);
			ProxyUser.Instance.RecLogin.UserInfo.StageDic.Remove(2);
			middle.Invoke_ChangeWeather();
			Assert.Equal(WeatherType.Day, weather.WeatherType);
		}
		finally
		{
			UnityEngine.Object.Destroy(weather.gameObject);
			UnityEngine.Object.Destroy(middle.gameObject);
		}
	}

	[Fact]
	public void TheTownViewFollowsADragAndStopsAtItsEdges()
	{
		HudMain main = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HudMain")).GetComponent<HudMain>();
		try
		{
			MainTownDrag drag = main.MainTownDrag;
			drag.Init(main);
			Transform view = drag.Target;
			float start = view.localPosition.x;
			// a finger moved 100 pixels to the left: the view follows it, then glides on with the last move's speed
			// (10 pixels a frame) falling to nought in half a second
			EngineHost.Execute("drag 700 360 600 360 0.33", _log);
			EngineHost.Execute("wait 1", _log);
			Assert.Equal(start - 100 - 10 * 14 / 2f, view.localPosition.x, 0);
			// a long drag either way stops at the town's edge
			EngineHost.Execute("drag 1200 360 0 360 0.33", _log);
			EngineHost.Execute("wait 1", _log);
			float right = view.localPosition.x;
			EngineHost.Execute("drag 1200 360 0 360 0.33", _log);
			EngineHost.Execute("wait 1", _log);
			Assert.Equal(right, view.localPosition.x);
			EngineHost.Execute("drag 0 360 1200 360 0.33", _log);
			EngineHost.Execute("drag 0 360 1200 360 0.33", _log);
			EngineHost.Execute("wait 1", _log);
			float left = view.localPosition.x;
			Assert.True(left > start && right < start, "the edges " + right + " and " + left);
		}
		finally
		{
			UnityEngine.Object.Destroy(main.gameObject);
		}
	}

	[Fact]
	public void TheMoneyTreesPointShowsWhileAFreeShakeOrABoxWaits()
	{
		InProcessTest.Login();
		ShakeTreeSaveInfo tree = ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo;
		Func<bool> point = () => RedPointManager.Instance.Pass(RedPointType.主界面_摇钱树, 0);
		// a new player's free shakes: the first waits
		Assert.True(point(), "no point for the free shake");
		// one taken: the next waits its time, then shows
		tree.FreeCount = 2;
		tree.LastFreeTime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.False(point(), "a point while the free shake waits its time");
		tree.LastFreeTime = ServerTime.Instance.GetTime(true).AddSeconds(-ShakeTreeDataManager.StaticWaitTime - 1).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.True(point(), "no point once the wait is over");
		// none left: no point, until five shakes reach the first box; opened, the point goes
		tree.FreeCount = 0;
		Assert.False(point(), "a point with no free shake left");
		tree.ShakeCount = 5;
		Assert.True(point(), "no point for the box reached");
		tree.TimeRewardsId.Add(1);
		Assert.False(point(), "the point stays after the box is opened");
	}
}

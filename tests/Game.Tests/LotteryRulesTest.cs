using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules the lotteries and shops rest on, in-process: a draw's pool (and every tenth draw's), the first draws and the
// free draw's count and time, the first ten-draw counted once, the server's drawn item taken into the bag and the save's
// pool, a limited shop item sold out for the day, and the town's event lottery, with no lottery activity from the server,
// shown without its integral.
public class LotteryRulesTest : InProcessTest
{
	static LotteryPoolManager HeroPool()
	{
		LotteryPoolManager pool = Singleton<LotteryPoolManager>.Instance;
		pool.LotteryDraw_Type = LOTTERYDRAW_TYPE.HERO;
		pool.LotteryType = LotteryType.Normal;
		pool.InitLotteryPool(null, LotteryType.Normal);
		return pool;
	}

	[Fact]
	public void DrawsComeFromThePoolAndEveryTenthFromItsOwnPool()
	{
		Login(info => { });
		LotteryPoolManager pool = HeroPool();
		LotteryDrawData row = DataManager.LotteryDrawDatas.First(d => d.ID == 1);
		// the pool's items with their least and most: "id;min;max;weight;times;rare;group|..."
		var items = row.ItemPool.Split('|').Select(s => s.Split(';')).ToDictionary(f => int.Parse(f[0]), f => (min: int.Parse(f[1]), max: int.Parse(f[2])));
		var tenth = row.ItemPoolFor10Count.Split('|').Select(s => int.Parse(s.Split(';')[0])).ToArray();

		pool.UserSaveInfo.AccumulateNumber = 3;
		for (int i = 0; i < 40; i++)
		{
			LotteryRewardsStruct r = pool.GetLotteryItem();
			Assert.True(items.ContainsKey(r.ItemID), "drawn outside the pool: " + r.ItemID);
			Assert.InRange(r.Num, items[r.ItemID].min, items[r.ItemID].max);
		}
		// the tenth draw comes from the pool of the tenth, once its items' draws have run down (nine draws since they last
		// came); the item drawn starts its count again
		pool.UserSaveInfo.AccumulateNumber = 10;
		for (int i = 0; i < pool.PoolSaveData.itemPoolForTenDataNum.Count; i++)
			pool.PoolSaveData.itemPoolForTenDataNum[i] = 1;
		Assert.Contains(pool.GetLotteryItem().ItemID, tenth);
		Assert.All(pool.PoolSaveData.itemPoolForTenDataNum, n => Assert.Equal(10, n));
	}

	[Fact]
	public void FirstSingleDrawIsFreeFromTheFirstDrawListThenWaitsItsTime()
	{
		UserInfo user = Login(info => { });
		LotteryPoolManager pool = HeroPool();
		Assert.True(pool.IsSingleFirst());
		Assert.True(pool.GetIsFree());
		int fragments = user.Bag.ContainsKey(101) ? (int)user.Bag[101] : 0;

		// the first single draw: on the device, free, the first-draw list's reward (ten of hero 101's fragments)
		pool.LotteryOne(LotteryType.Normal);
		Assert.Equal(fragments + 10, (int)user.Bag[101]);
		Assert.False(user.Bag.ContainsKey(23) && (int)user.Bag[23] != 0, "a token was taken");
		Assert.Single(pool.WebSaveInfo.SingleFirstDrawLst);
		Assert.False(pool.IsSingleFirst());
		Assert.Equal(0, (int)pool.WebSaveInfo.FreeCount);
		// the draw counts for the draw's daily task and the seven-day celebration's draws
		Assert.Equal(1, ProxyUser.Instance.UserStatistics.GetStatistics(DataManager.GetDailyTaskDataById((int)UserStatisticsType.XiaKeZhaoMu, TaskAchieveType.Normal, 0)));
		Assert.Equal(1, ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.ZhaoMuCount));

		// the free draw waits its time, and needs a free count left
		Assert.False(pool.GetIsFree());
		Assert.Matches("^(10:00|09:5[0-9])后免费$", pool.FreeTimeStr);
		pool.WebSaveInfo.LastFreeTime = ServerTime.Instance.GetTime(true).AddSeconds(-601).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.False(pool.GetIsFree());
		pool.WebSaveInfo.FreeCount = 1;
		Assert.True(pool.GetIsFree());
		pool.WebSaveInfo.LastFreeTime = ServerTime.Instance.GetTime(true).AddSeconds(-10).ToString("yyyy-MM-dd HH:mm:ss");
		Assert.False(pool.GetIsFree());
	}

	[Fact]
	public void TheServersDrawnItemReachesTheBagAndThePoolCountsFollowIt()
	{
		UserInfo user = Login(info => { });
		LotteryPoolManager pool = HeroPool();
		// past the first draws, a free draw waits
		pool.WebSaveInfo.SingleFirstDrawLst.Clear();
		pool.UserSaveInfo.SingleFirstDrawLst.Clear();
		int fragments = user.Bag.ContainsKey(102) ? (int)user.Bag[102] : 0;
		int drawn = pool.WebSaveInfo.AccumulateNumber;

		// the server's answer: seven of hero 102's fragments, group 1 of the pool
		RecUseLottery rec = new RecUseLottery { LotteryNumber = 1, Items = new System.Collections.Generic.List<LotteryRewardsStruct> { new LotteryRewardsStruct(102, 1, 1, 7, true, -10000) } };
		Broadcast.BroadcastMsg.Instance.Broadcast<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY.ToString(), rec);
		Assert.Equal(fragments + 7, (int)user.Bag[102]);
		Assert.Equal(drawn + 1, (int)pool.WebSaveInfo.AccumulateNumber);
		Assert.Equal(0, (int)pool.WebSaveInfo.FreeCount);
		// a draw counts down the tenth draw's pool in the save
		Assert.All(pool.WebSaveData.itemPoolForTenDataNum, n => Assert.Equal(9, n));
	}

	[Fact]
	public void FirstTenDrawCountsTenDrawsOnce()
	{
		Login(info => { });
		LotteryPoolManager pool = HeroPool();
		Assert.True(pool.IsSingleTen());
		DailyTaskData task = DataManager.GetDailyTaskDataById((int)UserStatisticsType.XiaKeZhaoMu, TaskAchieveType.Normal, 0);
		int drawn = ProxyUser.Instance.UserStatistics.GetStatistics(task);
		int celebrated = ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.ZhaoMuCount);

		// the server's answer to the first ten-draw: the draws come from the first ten-draw's own pools
		RecUseLottery rec = new RecUseLottery { LotteryNumber = 10, Items = new System.Collections.Generic.List<LotteryRewardsStruct>() };
		Broadcast.BroadcastMsg.Instance.Broadcast<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_USELOTTERY.ToString(), rec);
		Assert.False(pool.IsSingleTen());
		// ten draws for the draw's daily task and the seven-day celebration's draws, not twenty
		Assert.Equal(drawn + 10, ProxyUser.Instance.UserStatistics.GetStatistics(task));
		Assert.Equal(celebrated + 10, ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.ZhaoMuCount));
	}

	[Fact]
	public void LimitedShopItemSellsOutForTheDay()
	{
		// gift bag 21: once a day, 30 gold
		UserInfo user = Login(info => info["Gold"] = 100);
		GiftBagData limited = DataManager.GiftBagData.GetObject(21);
		Assert.True(limited.OnlyBuyOnceEveryDay);
		NewShopItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewShopItemPrefab);
		item.Init();
		item.SetData(limited, false, true);
		item.Invoke_Click();
		Assert.Equal(70, user.Gold);
		Assert.Equal(new[] { 21 }, user.SoldGiftBags);
		// the cell shown again (as the shop does on the purchase) is sold out
		item.OnUpdateUI(limited.Id);
		Assert.True(item.SellOut.activeSelf);
		// sold out: a second tap buys nothing
		item.Invoke_Click();
		Assert.Equal(70, user.Gold);
		Assert.Equal(1, (int)user.Bag[11]);

		// at login on a known clock, the same day it stays sold out; the next day it is back
		bool synced = ServerTime.Instance.syncTimeFlag;
		ServerTime.Instance.syncTimeFlag = true;
		try
		{
			string key = PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + (int)VipRefreshType.ShopItemRefresh;
			string today = Common.GetStandardCurDateTimeStr();
			Assert.Equal(new[] { 21 }, Login(info => { info["SoldGiftBags"] = new JArray(21); info["NetWorkPlayerTags"] = new JObject { [key] = today }; }).SoldGiftBags);
			string yesterday = DateTime.Parse(today).AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
			Assert.Empty(Login(info => { info["SoldGiftBags"] = new JArray(21); info["NetWorkPlayerTags"] = new JObject { [key] = yesterday }; }).SoldGiftBags);
		}
		finally
		{
			ServerTime.Instance.syncTimeFlag = synced;
		}
	}

	[Fact]
	public void EventLotteryWithoutTheServersActivityShowsNoIntegral()
	{
		// with no lottery activity from the server, the town's event lottery opens on its own board, without the
		// integral part (no integral reward to reach)
		Login(info => { });
		// the server's control without the lottery activity
		ServerControl(control => control.LotteryActivity = null);

		// the town, as after the login, and its event lottery button
		GameRunningData.Instance.LoadLevelScene();
		EngineHost.RunSeconds(5);
		try
		{
			HudMain.Instance.MainBottomPanel.Invoke_HuoDongLottery();
			EngineHost.RunSeconds(2);
			// the screen is up, with the lottery's own board and no integral to reach
			Assert.False(_log.ToString().Contains("[Exception]"), _log.ToString());
			HudLottery lottery = HudManager.Instance.GetHud(HudType.HudLottery) as HudLottery;
			Assert.NotNull(lottery);
			Assert.True(lottery.PanelRoot.activeSelf, "the lottery screen is not up");
			Assert.Equal("获取顶级侠客", lottery.TitleLbl.text);
			Assert.False(lottery.m_IntegralRoot.activeSelf, "the integral is shown: " + lottery.m_IntegralNumLbl.text);
			Assert.Equal("", lottery.m_IntegralNumLbl.text);
		}
		finally
		{
			// back to the title, where the other tests start
			HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false);
			EngineHost.RunSeconds(5);
		}
	}
}

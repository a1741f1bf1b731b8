using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the weapon integral shop": the player runs jobs/integralshop.txt on a fresh save folder (a new player, the
// town, the new lottery's integral shop: the day's items with their price and limit, purchases refused for too little
// currency) and the save holds the shop's pages with nothing bought. Run again with the server stand-in up (the server
// time), 20 weapon integral given and the shop's refresh day passed: the shop is drawn anew, its counts start over and
// the first item's group is bought for its price, the dear second item refused.
public class IntegralShopJobTest
{
	static JObject Login(string save, out JObject prefs)
	{
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		return JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
	}

	[Fact]
	public void DaysItemsListedPurchaseRefusedForTooLittleCurrencyThenBoughtAfterTheRefresh()
	{
		string save = Path.Combine(Path.GetTempPath(), "integralshop-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "integralshop.txt")).Skip(3).Take(town));
			string output = StartJobTest.RunPlayer("integralshop.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudNewLottery OpenIntegralStore")).Split("> screen");
			// the first page's three items of the day, each with its price and today's limit
			Assert.Equal(3, Regex.Matches(screens[1], "M_NameLbl \"").Count);
			Assert.Equal(3, Regex.Matches(screens[1], "m_CostItemNumLbl \"[0-9]+\"").Count);
			Assert.Equal(3, Regex.Matches(screens[1], "m_LimitBuyCountLbl \"[^\"]*今日可购买").Count);
			Assert.Equal(2, Regex.Matches(output, Regex.Escape("[HudTips] 神兵积分不足，可通过神兵抽奖获取!")).Count);
			// the second tab: its page's three items
			Assert.Equal(3, Regex.Matches(screens[^2].Substring(screens[^2].IndexOf("m_PagePanelList1")), "M_NameLbl \"").Count);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[^1]);
			Assert.DoesNotMatch(new Regex("^      HudWeaponIntegralShop$", RegexOptions.Multiline), screens[^1]);

			JObject prefs;
			JObject login = Login(save, out prefs);
			JObject user = (JObject)login["UserInfo"];
			JObject shop = (JObject)user["WeaponIntegralShopSaveInfo"]["m_HasBoughtCountDic"];
			Assert.Equal(new[] { "Page1", "Page2" }, shop.Properties().Select(p => p.Name));
			Assert.All(shop.Properties(), p => Assert.Empty((JArray)p.Value));
			Assert.Null(user["Bag"]["7002"]);

			// the refresh day passed (a count of the old day left), 20 weapon integral: the day's items drawn anew
			user["Bag"]["7006"] = 20;
			user["WeaponIntegralShopSaveInfo"]["m_HasBoughtCountDic"]["Page1"] = new JArray(0, 0, 1);
			user["NetWorkPlayerTags"]["WeaponShopRefreshDayTime"] = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd") + " 05:00:00";
			prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("integralshop.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			int price = int.Parse(BagJobTest.Label(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudNewLottery OpenIntegralStore"), "m_CostItemNumLbl"));
			Assert.Single(Regex.Matches(output, Regex.Escape("[HudTips] 神兵积分不足")));
			user = (JObject)Login(save, out prefs)["UserInfo"];
			Assert.Equal(20 - price, user["Bag"].Value<int>("7006"));
			Assert.Equal(new[] { 1, 0, 0 }, user["WeaponIntegralShopSaveInfo"]["m_HasBoughtCountDic"]["Page1"].Values<int>());
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), user["NetWorkPlayerTags"].Value<string>("WeaponShopRefreshDayTime").Substring(0, 10));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

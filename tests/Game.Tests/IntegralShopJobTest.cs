using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the weapon integral shop": the player runs jobs/integralshop.txt on a fresh save folder (a new player, the
// town, the new lottery's integral shop: the day's items with their price and limit, purchases refused for too little
// currency) and the save holds the shop's pages with nothing bought.
public class IntegralShopJobTest
{
	[Fact]
	public void DaysItemsListedPurchaseRefusedForTooLittleCurrency()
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
			Assert.Equal(2, Regex.Matches(screens[1], Regex.Escape("[HudTips] 神兵积分不足，可通过神兵抽奖获取!")).Count);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[2]);
			Assert.DoesNotMatch(new Regex("^      HudWeaponIntegralShop$", RegexOptions.Multiline), screens[2]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject shop = (JObject)user["WeaponIntegralShopSaveInfo"]["m_HasBoughtCountDic"];
			Assert.Equal(new[] { "Page1", "Page2" }, shop.Properties().Select(p => p.Name));
			Assert.All(shop.Properties(), p => Assert.Empty((JArray)p.Value));
			Assert.Null(user["Bag"]["7002"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

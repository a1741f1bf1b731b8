using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "royal duel shop": with the server stand-in up, on the save plot-chapter2.txt leaves (chapter 2 cleared, past
// adventure level 10, where the royal duel opens), with 100 武林币; jobs/royalduel-shop.txt registers from the town's
// button, opens the shop from the royal duel, buys the first item once for its price and is refused the second time
// for too little 武林币. Run again after the shop's refresh day has passed (100 武林币 again): the shop is drawn anew
// and the day's bought count starts over. The 武林币 and the passed day stay written into the save: the game gives
// 武林币 only for accessories and their fragments given back (AccessoryData WuMuNum, AccessoryFragmentData), which a
// new player does not hold in a run (royal duel layers give silver, its achievements gold), and a run cannot move the
// device's day. The save's shop seeds are set too, so that both draws are known and show other items: the shop's own,
// and the weapon integral shop's, whose rebuild on loading is the last seed before the refresh draws the new one.
public class RoyalDuelShopJobTest
{
	const string Shop = "send HudRoot/AllHuds/ShowHudRoot/HudRoyalDuel/RoyalDuelEnterPanel Invoke_ExchangeItems";

	internal static JObject Login(string save, out JObject prefs)
	{
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		return JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
	}

	internal static void Save(string save, JObject prefs, JObject login)
	{
		prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
	}

	// the names of the shop's three items
	static string Items(string output)
	{
		MatchCollection names = Regex.Matches(BagJobTest.ScreenAfter(output, Shop), "M_NameLbl \"([^\"]+)\"");
		Assert.Equal(3, names.Count);
		return string.Join(" ", names.Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void AnItemIsBoughtForWuLinBiTooLittleIsRefusedAndTheNextDayRefreshesTheShop()
	{
		string save = Path.Combine(Path.GetTempPath(), "royalduelshop-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "royalduel-shop.txt")).Skip(4).Take(town));

			using (GameServerRun run = new GameServerRun())
			{
				StartJobTest.RunPlayer("plot-chapter2.txt", save, 300000);
				JObject prefs;
				JObject login = Login(save, out prefs);
				login["UserInfo"]["WuMuCoin"] = 100;
				login["UserInfo"]["RoyalDuelSaveInfo"]["ShopSaveInfo"]["m_RandSeed"] = 1000;
				login["UserInfo"]["WeaponIntegralShopSaveInfo"]["m_RandSeed"] = 2000;
				Save(save, prefs, login);

				string output = StartJobTest.RunPlayer("royalduel-shop.txt", save, 120000);
				Assert.DoesNotContain("[Exception]", output);
				int price = int.Parse(BagJobTest.Label(BagJobTest.ScreenAfter(output, Shop), "m_CostItemNumLbl"));
				string items = Items(output);
				Assert.Contains("[HudTips] 武林币不足", output);
				JObject user = (JObject)Login(save, out prefs)["UserInfo"];
				JObject shop = (JObject)user["RoyalDuelSaveInfo"]["ShopSaveInfo"];
				Assert.Equal(100 - price, user.Value<int>("WuMuCoin"));
				Assert.Equal(new[] { 1, 0, 0 }, shop["m_HasBoughtCountDic"]["Page1"].Values<int>());

				// the refresh day has passed: the shop is drawn again and its counts start over
				login = Login(save, out prefs);
				login["UserInfo"]["NetWorkPlayerTags"]["RoyalDuelRefreshDayTime"] = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd") + " 05:00:00";
				login["UserInfo"]["WuMuCoin"] = 100;
				Save(save, prefs, login);
				output = StartJobTest.RunPlayer("royalduel-shop.txt", save, 120000);
				Assert.DoesNotContain("[Exception]", output);
				price = int.Parse(BagJobTest.Label(BagJobTest.ScreenAfter(output, Shop), "m_CostItemNumLbl"));
				user = (JObject)Login(save, out prefs)["UserInfo"];
				JObject again = (JObject)user["RoyalDuelSaveInfo"]["ShopSaveInfo"];
				Assert.Equal(100 - price, user.Value<int>("WuMuCoin"));
				Assert.Equal(new[] { 1, 0, 0 }, again["m_HasBoughtCountDic"]["Page1"].Values<int>());
				Assert.NotEqual(shop.Value<int>("m_RandSeed"), again.Value<int>("m_RandSeed"));
				Assert.NotEqual(items, Items(output));
			}
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "gift bags and the VIP shop": the player runs jobs/giftbag.txt on a fresh save folder (a new player, the
// town, the top bar's VIP gift offered with its top-up, the VIP shop's VIP0 gift bag bought for gold, a second
// purchase and the VIP1 bag refused) and the save holds the bag bought and its rewards; then jobs/giftbag-gold.txt on
// that save with 600 gold (the top bar's VIP gift bought for gold).
public class GiftBagJobTest
{
	[Fact]
	public void VipGiftOfferedVipShopBagBoughtOnceHigherLevelRefused()
	{
		string save = Path.Combine(Path.GetTempPath(), "giftbag-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "giftbag.txt")).Skip(3).Take(town));
			string output = StartJobTest.RunPlayer("giftbag.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			int open = output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainTopPanel Invoke_OpenVipGift");
			string before = output.Substring(0, open);
			int gold = int.Parse(Regex.Match(before.Substring(before.LastIndexOf("> screen")), "GoldNum \"([0-9]+)\"").Groups[1].Value);
			int silver = int.Parse(Regex.Match(before.Substring(before.LastIndexOf("> screen")), "SilverNum \"([0-9]+)\"").Groups[1].Value);
			string[] screens = output.Substring(open).Split("> screen");
			// the VIP4 gift bag for 500 gold, offered with the top-up; money unpaid, too little gold
			Assert.Contains("NoRmbCostLbl \"500\"", screens[1]);
			Assert.Contains("ToBeVipLbl \"", screens[1]);
			Assert.Contains("[HudTips] 购买失败,请重新购买", screens[1]);
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", screens[2]);
			// the offer's shop button opens the recharge page in its place; its close goes back to the gift bag
			Regex hud = new Regex("^      (\\S+)$", RegexOptions.Multiline);
			Assert.Equal(new[] { "HudMain", "HudMask", "HudBuyGiftBag", "HudTips", "HudVip" }, hud.Matches(screens[3]).Select(m => m.Groups[1].Value));
			Assert.Equal(new[] { "HudMain", "HudMask", "HudBuyGiftBag", "HudTips" }, hud.Matches(screens[4]).Select(m => m.Groups[1].Value));
			// the VIP shop: VIP0's bag at half price, then bought; a second purchase refused; VIP1's refused for the level
			Assert.Contains("m_NowPriceLbl \"50\"", screens[5]);
			Assert.Contains("m_BuyBtnLbl \"已购买\"", screens[6]);
			Assert.Contains("[HudTips] 已达限购次数", screens[6]);
			Assert.Contains("DescriptLbl \"VIP等级不足，是否提升至VIP1\"", screens[7]);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[8]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			// VIP0's bag: 50 gold paid, 10000 silver and 20 gold given
			Assert.Equal(gold - 50 + 20, user.Value<int>("Gold"));
			Assert.Equal(silver + 10000, user.Value<int>("Silver"));
			Assert.Equal(new JArray(16000), user["HasBoughtVipGiftBagIDList"]);

			// with 600 gold the top bar's VIP4 gift bag is bought (500 gold at its half price): 50000 silver and 100 gold
			JObject login = JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
			login["UserInfo"]["Gold"] = 600;
			prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "giftbag-gold.txt")).Skip(3).Take(town));
			output = StartJobTest.RunPlayer("giftbag-gold.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			string bought = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudBuyGiftBag Invoke_Buy");
			Assert.DoesNotMatch(new Regex("^      HudBuyGiftBag$", RegexOptions.Multiline), bought);
			HeroesJobTest.Shows(bought, "m_numLabel", "5.0w");
			user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(600 - 250 + 100, user.Value<int>("Gold"));
			Assert.Equal(silver + 10000 + 50000, user.Value<int>("Silver"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the shop": the player runs jobs/shop.txt on a fresh save folder (a new player, the town, the shop ZhenBaoGe:
// items bought for gold, the limited one sold out, the dear one and the money ones refused, the ZhaoCai tab) and the
// save holds what was bought.
public class ShopJobTest
{
	// a label's value in the last screen printed before the text at
	static int LabelBefore(string output, string name, int at)
	{
		string part = output.Substring(0, at);
		Match m = Regex.Match(part.Substring(part.LastIndexOf("> screen")), "^ *" + name + " \"([0-9]+)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void GoldItemsBoughtLimitedItemSellsOutDearAndMoneyItemsRefused()
	{
		string save = Path.Combine(Path.GetTempPath(), "shop-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "shop.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("shop.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			int open = output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainMiddlePanel Invoke_OpenZhenBaoGe");
			int gold = LabelBefore(output, "GoldNum", open), silver = LabelBefore(output, "SilverNum", open);
			string shop = output.Substring(open);
			// the DaoJu tab lists the items with their prices
			foreach (string item in new[] { "体力", "精铁", "还魂丹", "陨铁" })
				Assert.Contains("NameLbl \"" + item + "\"", shop);
			// the dear item opens the offer to buy gold; buying gold, the TiLi and silver for money answer unpaid
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", shop);
			Assert.Equal(4, Regex.Matches(shop, Regex.Escape("[HudTips] 购买失败,请重新购买")).Count);
			// the limited item is shown sold out, the others are not
			string daoJu = shop.Substring(shop.IndexOf("> screen", shop.IndexOf("> click HudRoot/AllHuds/ShowHudRoot/HudShop/_tabBtns0")));
			daoJu = daoJu.Substring(0, daoJu.IndexOf("VipBuyTipsPanel"));
			string[] cells = daoJu.Split("ShopItem(Clone)").Skip(1).ToArray();
			Assert.Equal(4, cells.Length);
			Assert.Equal(new[] { "还魂丹" }, cells.Where(c => c.Contains("SellOut")).Select(c => Regex.Match(c, "NameLbl \"([^\"]*)\"").Groups[1].Value));
			// back in the town
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), output.Substring(output.LastIndexOf("> screen")));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			// 精铁 twice (20 each), 还魂丹 once (30), silver once (10)
			Assert.Equal(gold - 80, user.Value<int>("Gold"));
			Assert.Equal(silver + 50000, user.Value<int>("Silver"));
			Assert.Equal(1, user["Bag"].Value<int>("11"));
			Assert.Null(user["Bag"]["403"]);
			Assert.Equal(new JArray(21), user["SoldGiftBags"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "money tree" (jobs/yaoqianshu.txt) on the server stand-in: the tree's button registers a new player and
// opens the tree; the free shake, a second one refused before its wait, ten shakes at the server's discount, a gold
// shake, the two shake-count boxes reached, the level box's rewards and the rank. The save and the server's state hold
// the tree, the silver and the gold; the top bar's point of the tree shows while a free shake or a box waits.
public class YaoQianShuJobTest
{
	// the silver the common top bar shows in the screen printed after the given command line
	static int CoinsAfter(string output, string command)
	{
		string rest = output.Substring(output.IndexOf(command));
		rest = rest.Substring(rest.IndexOf("> screen"));
		return int.Parse(Regex.Match(rest, "CurCoins \"(\\d+)\"").Groups[1].Value);
	}

	[Fact]
	public void ShakesBoxesAndRankGiveSilver()
	{
		string save = Path.Combine(Path.GetTempPath(), "yaoqianshu-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "yaoqianshu.txt")).Skip(2).Take(town));

			string output;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				output = StartJobTest.RunPlayer("yaoqianshu.txt", save, 300000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			Assert.DoesNotContain("not found: ", output);

			// the top bar's point of the tree: shown while a free shake or a box waits, gone when taken
			Func<string, bool> point = screen => Regex.IsMatch(screen, "^ *RedPoint_YaoQianShu\n *RedPointObj$", RegexOptions.Multiline);
			Assert.True(point(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudLevelResult Invoke_Close")));
			Assert.False(point(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudYaoQianShu OnOnceShakeFreeClick", true)));
			Assert.True(point(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudYaoQianShu OnTenSnakeClick")));
			Assert.False(point(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudYaoQianShu/shakeScrollPanel/awardsBoxs2 Invoke_Click")));
			// the tree opens after the name is taken: three free shakes, the ten shakes at half price
			Assert.Contains("CountDowmTimeLbl \"3/3\"", output);
			Assert.Contains("DiscountLbl \"5\\n折\"", output);
			// the free shake gives the level 1 tree's base silver; a second one before its wait is refused
			int before = CoinsAfter(output, "Invoke_OK");
			int free = CoinsAfter(output, "OnOnceShakeFreeClick");
			Assert.Equal(1000, free - before);
			Assert.Matches(new Regex("\\[HudTips\\] 0\\d:\\d\\d后免费收获"), output);
			// each paid shake gives the base silver times its rate (1, or an explosion of 2, 3 or 5)
			int ten = CoinsAfter(output, "OnTenSnakeClick") - free;
			int once = CoinsAfter(output, "OnOnceSnakeClick") - free - ten;
			Assert.True(ten >= 10000 && ten <= 50000 && ten % 1000 == 0, "ten shakes gave " + ten);
			Assert.True(once >= 1000 && once <= 5000 && once % 1000 == 0, "the gold shake gave " + once);
			// the 5 and 10 shake boxes: 5000 and 10000 silver; the 20 shake box is not reached, the level box shows its rewards
			Assert.Equal(15000, CoinsAfter(output, "awardsBoxs2 Invoke_Click") - free - ten - once);
			Assert.Contains("TitleLbl \"次数宝箱奖励\"", output);
			Assert.Contains("TitleLbl \"等级宝箱奖励\"", output);
			// the rank lists the player with the silver of the paid shakes
			string rank = output.Substring(output.IndexOf("OpenRankPanel"));
			Assert.Contains("TitleLbl \"今日排行榜\"", rank);
			Assert.Contains("NameLbl \"摇钱客\"", rank);

			// the gift code's charms: ten shakes on the 至尊招财符 and one on the 锦绣华彩, each at its rate, no gold spent
			string charms = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainTopPanel Invoke_OpenYaoQianShu");
			Assert.Contains("[HudTips] 兑换成功", output);
			Assert.Equal("[5dc94c]1[-]/1", BagJobTest.Label(charms, "ZhiZunZhaoCaiTieLbl"));
			Assert.Equal("[5dc94c]1[-]/1", BagJobTest.Label(charms, "ZhaoCaiTieLbl"));
			int opened = int.Parse(BagJobTest.Label(charms, "CurCoins"));
			string tenUsed = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudYaoQianShu OnTenSnakeClick");
			string onceUsed = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudYaoQianShu OnOnceSnakeClick");
			int tenCharm = int.Parse(BagJobTest.Label(tenUsed, "CurCoins")) - opened;
			int onceCharm = int.Parse(BagJobTest.Label(onceUsed, "CurCoins")) - opened - tenCharm;
			// each charm used is gone from the tree: its button gives way to the gold one
			Assert.DoesNotContain("ZhiZunZhaoCaiTieLbl", tenUsed);
			Assert.Equal("[5dc94c]1[-]/1", BagJobTest.Label(tenUsed, "ZhaoCaiTieLbl"));
			Assert.DoesNotContain("ZhaoCaiTieLbl", onceUsed);
			Assert.Matches(new Regex("^ *OnceUseJinZhuan\n *TenUseJinZhuan$", RegexOptions.Multiline), onceUsed);
			Assert.True(tenCharm >= 10000 && tenCharm <= 50000 && tenCharm % 1000 == 0, "ten charm shakes gave " + tenCharm);
			Assert.True(onceCharm >= 1000 && onceCharm <= 5000 && onceCharm % 1000 == 0, "the charm shake gave " + onceCharm);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject tree = (JObject)user["ShakeTreeInfo"];
			Assert.Equal(23, tree.Value<int>("ShakeCount"));
			Assert.Equal(23, tree.Value<int>("Exp"));
			Assert.Equal(2, tree.Value<int>("FreeCount"));
			// the 锦绣华彩's shake counts among the charms' shakes
			Assert.Equal(1, tree.Value<int>("ZhaoCaiTieCount"));
			Assert.Equal(new[] { 1, 2 }, tree["TimeRewardsId"].Values<int>());
			Assert.Equal(opened + tenCharm + onceCharm, user.Value<int>("Silver"));
			Assert.Equal(0, user["Bag"].Value<int>("21"));
			Assert.Equal(0, user["Bag"].Value<int>("22"));
			// 120 gold less 85 for ten shakes at half price and 28 for the twelfth shake; the charms' shakes cost none
			Assert.Equal(7, user.Value<int>("Gold"));
			JObject player = (JObject)((JObject)server["Users"]).Properties().First().Value;
			Assert.Equal(ten + once + tenCharm + onceCharm, player["ShakeSilver"].Value<int>("1"));
			Assert.Equal(22, player["ShakeCount"].Value<int>("1"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

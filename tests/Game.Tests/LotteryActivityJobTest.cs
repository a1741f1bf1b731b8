using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the activity lottery": with the game server stand-in running, the player runs jobs/lottery-activity.txt on
// a fresh save folder (a new player, the town's lottery button: the activity's board of heroes, registration, a draw
// for gold whose hero joins the player and whose integral goes to the server, a draw refused for too little gold) and
// the save holds the gold paid, the hero and the integral.
public class LotteryActivityJobTest
{
	[Fact]
	public void RegisteredDrawForGoldGivesAHeroAndIntegral()
	{
		string save = Path.Combine(Path.GetTempPath(), "lottery-activity-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "lottery-activity.txt")).Skip(4).Take(town));
			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("lottery-activity.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_HuoDongLottery")).Split("> screen");
			// the board: five heroes, the activity's time; the board's gold before and after the draw
			Assert.Equal(5, Regex.Matches(screens[1], "^ +cardname \"", RegexOptions.Multiline).Count);
			Assert.Contains("m_HuoDongTimeLbl \"活动时间：", screens[1]);
			int gold = int.Parse(Regex.Match(screens[1], "^        GoldNum \"([0-9]+)\"", RegexOptions.Multiline).Groups[1].Value);
			Assert.Matches(new Regex("^      HudCreateName$", RegexOptions.Multiline), screens[2]);
			Assert.Matches(new Regex("^        GoldNum \"" + (gold - 100) + "\"$", RegexOptions.Multiline), screens[3]);
			string hero = Regex.Match(screens[3], "HeroName \"([^\"]+)\"").Groups[1].Value;
			Assert.NotEqual("", hero);
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", screens[4]);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[5]);
			Assert.DoesNotMatch(new Regex("^      HudLottery$", RegexOptions.Multiline), screens[5]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(gold - 100, user.Value<int>("Gold"));
			int card = DataManager.CardData.First(c => c.Name == hero).Id;
			Assert.Equal(1, user["Cards"].Value<int>(card.ToString()));
			Assert.Equal(10, user["HuoDongLotteryInfo"].Value<int>("LotteryIntegral"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the activity lottery": with the game server stand-in running, the player runs jobs/lottery-activity.txt on
// a fresh save folder (a new player, the town's lottery button: the server's activity's board of heroes, title and time,
// registration, a draw for gold whose hero and silver join the player and whose integral goes to the server, the
// activity's first integral reward taken, a draw refused for too little gold) and the save holds the gold paid, the
// hero, the integral and the reward taken.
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
			// the board: five heroes, the server's activity's title, time and first integral reward; the gold and silver
			// before and after the draw (each of the activity's heroes comes with silver), then after the integral reward
			Assert.Equal(5, Regex.Matches(screens[1], "^ +cardname \"", RegexOptions.Multiline).Count);
			Assert.Contains("TitleLbl \"点金之手\"", screens[1]);
			Assert.Contains("m_HuoDongTimeLbl \"活动时间：2000.1.1~2099.12.31\"", screens[1]);
			Assert.Contains("m_IntegralNumLbl \"0/10\"", screens[1]);
			int gold = int.Parse(Regex.Match(screens[1], "^        GoldNum \"([0-9]+)\"", RegexOptions.Multiline).Groups[1].Value);
			Func<int, int> silver = i => int.Parse(Regex.Match(screens[i], "SilverNum \"([0-9]+)\"").Groups[1].Value);
			Assert.True(silver(3) > silver(1));
			Assert.Contains("m_IntegralNumLbl \"10/10\"", screens[3]);
			Assert.Matches(new Regex("m_RankValLbl \"10\"\\s+m_CompleteObj"), screens[4]);
			Assert.Equal(silver(3) + 5000, silver(4));
			Assert.Contains("m_IntegralNumLbl \"10/100\"", screens[4]);
			Assert.Matches(new Regex("^      HudCreateName$", RegexOptions.Multiline), screens[2]);
			Assert.Matches(new Regex("^        GoldNum \"" + (gold - 100) + "\"$", RegexOptions.Multiline), screens[3]);
			string hero = Regex.Match(screens[3], "HeroName \"([^\"]+)\"").Groups[1].Value;
			Assert.NotEqual("", hero);
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", screens[5]);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[6]);
			Assert.DoesNotMatch(new Regex("^      HudLottery$", RegexOptions.Multiline), screens[6]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(gold - 100, user.Value<int>("Gold"));
			int card = DataManager.CardData.First(c => c.Name == hero).Id;
			Assert.Equal(1, user["Cards"].Value<int>(card.ToString()));
			Assert.Equal(10, user["HuoDongLotteryInfo"].Value<int>("LotteryIntegral"));
			Assert.Equal(new[] { 1 }, user["HuoDongLotteryInfo"]["HasGotIntegralRewardIDLst"].ToObject<int[]>());
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the new lottery": with the game server stand-in running, the player runs jobs/newlottery.txt on a fresh
// save folder (a new player, the town, the hero pool's free first draw on the device; registration, the special pool
// of the activity with its free draw through the server, its integral reward and the integral rank; the hero pool's
// single and ten draws through the server with their tokens bought for gold, a ten draw refused for too little gold)
// and the save holds the draws, the free counts, the integral reward taken and the fragments.
public class NewLotteryJobTest
{
	[Fact]
	public void FirstDrawLocalThenRegisteredDrawsThroughTheServer()
	{
		string save = Path.Combine(Path.GetTempPath(), "newlottery-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "newlottery.txt")).Skip(5).Take(town));
			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("newlottery.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			int open = output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainRightPanel/MainLiBaoPanel OpenHudNewLottery");
			string lottery = output.Substring(open);
			string[] screens = lottery.Split("> screen");
			// the pool's heroes; the first single draw free, then its time
			foreach (string hero in new[] { "萧寒", "柳青", "石猛", "秦川" })
				Assert.Contains("cardname \"" + hero + "\"", screens[1]);
			Assert.Contains("FreeLbl \"本次免费\"", screens[1]);
			Assert.Matches("FreeLbl \"[0-9]{2}:[0-9]{2}后免费\"", screens[2]);
			Assert.Contains("HudLotteryAnim", screens[2]);
			// the special pool asks for registration first, then opens for its activity's time; its free draw goes through
			// the server and puts the player in the day's integral rank
			Assert.Matches(new Regex("^      HudCreateName$", RegexOptions.Multiline), screens[3]);
			Assert.Contains("TimeLbl \"活动时间：2000.1.1~2099.12.31\"", screens[4]);
			Assert.Contains("FreeLbl \"本次免费\"", screens[4]);
			Assert.Contains("HudLotteryAnim", screens[5]);
			// the draw's integral (10) opens the first integral reward, 5000 silver, which is taken; the second wants 100
			Assert.Matches(new Regex("m_RankValLbl \"10\"\\s+m_GetBtnObj"), screens[6]);
			Assert.Matches(new Regex("m_RankValLbl \"100\"\\s+m_NotCompleteObj"), screens[6]);
			Assert.Matches(new Regex("m_RankValLbl \"10\"\\s+m_CompleteObj"), screens[7]);
			Assert.Contains("[HudTips] 该奖励无法领取", screens[6]);
			Assert.Equal(int.Parse(Regex.Match(screens[6], "SilverNum \"([0-9]+)\"").Groups[1].Value) + 5000, int.Parse(Regex.Match(screens[7], "SilverNum \"([0-9]+)\"").Groups[1].Value));
			Assert.Contains("TitleLbl \"今日排行榜\"", screens[8]);
			string name = Regex.Match(screens[8], "^ *PlayerName \"([^\"]+)\"", RegexOptions.Multiline).Groups[1].Value;
			Assert.Matches(new Regex("IntegralLbl \"10\"\\s+NameLbl \"" + name + "\""), screens[8]);
			// the hero pool again: the token offered at the day's discount, the ten draw's tokens bought, ten cards
			Assert.Contains("TitleLbl \"6折购买侠客令\"", screens[9]);
			Assert.Contains("HudLotteryAnim", screens[10]);
			Assert.Contains("CostNumLbl \"60\"", screens[11]);
			Assert.Equal(11, Regex.Matches(screens[12], "m_numLabel \"10\"").Count);
			// the refused ten draw, then the town
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", screens[13]);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), screens[14]);
			Assert.DoesNotMatch(new Regex("^      HudNewLottery$", RegexOptions.Multiline), screens[14]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Match gold = Regex.Match(output.Substring(0, open).Substring(output.Substring(0, open).LastIndexOf("> screen")), "GoldNum \"([0-9]+)\"");
			// a token at 6 gold, six at 10 each
			Assert.Equal(int.Parse(gold.Groups[1].Value) - 66, user.Value<int>("Gold"));
			Assert.Equal(0, user["Bag"].Value<int?>("23") ?? 0);
			// the hero pool's draws, ten fragments each: the first single draw and nine of the first ten draw hero 101's,
			// the tenth hero 103's (the second single draw's hero 102 is also found elsewhere in the town); the special
			// pool's draw: ten of hero 138's or 101's fragments, or silver
			Assert.Equal(10, user["Bag"].Value<int>("103"));
			int extra = user["Bag"].Value<int>("101") + (user["Bag"].Value<int?>("138") ?? 0) - 100;
			Assert.True(extra == 0 || extra == 10, "fragments " + extra);
			JObject pool = (JObject)user["LotteryPoolSaveInfos"];
			Assert.Equal(12, pool.Value<int>("AccumulateNumber"));
			Assert.Equal(0, pool.Value<int>("FreeCount"));
			Assert.Empty((JArray)pool["SingleFirstDrawLst"]);
			Assert.Empty((JArray)pool["TenFirstDrawLst"]);
			JObject special = (JObject)user["LotteryPoolSpecialSaveInfos"];
			Assert.Equal(3, special.Value<int>("PoolId"));
			Assert.Equal(1, special.Value<int>("AccumulateNumberSpecial"));
			Assert.Equal(0, special.Value<int>("FreeCountSpecial"));
			Assert.Equal(new JArray(1), special["HasGotIntegralRewardIDLst"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the new lottery": with the game server stand-in running, the player runs jobs/newlottery.txt on a fresh
// save folder (a new player, the town, the hero pool: the free first draw on the device, registration, a single and
// a ten draw through the server with their tokens bought for gold, a ten draw refused for too little gold, the
// integral rank, the special pool) and the save holds the draws, the free count and the fragments.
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
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "newlottery.txt")).Skip(4).Take(town));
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
			// the next draw asks for registration; the token offered at the day's discount; the ten draw's tokens bought
			Assert.Matches(new Regex("^      HudCreateName$", RegexOptions.Multiline), screens[3]);
			Assert.Contains("TitleLbl \"6折购买侠客令\"", screens[4]);
			Assert.Contains("HudLotteryAnim", screens[5]);
			Assert.Contains("CostNumLbl \"60\"", screens[6]);
			Assert.Equal(11, Regex.Matches(screens[7], "m_numLabel \"10\"").Count);
			// the refused ten draw, the rank of the day, the special pool's activity not open
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", screens[8]);
			Assert.Contains("TitleLbl \"今日排行榜\"", screens[9]);
			Assert.Contains("[HudTips] 活动暂未开放！", lottery);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Match gold = Regex.Match(output.Substring(0, open).Substring(output.Substring(0, open).LastIndexOf("> screen")), "GoldNum \"([0-9]+)\"");
			// a token at 6 gold, six at 10 each
			Assert.Equal(int.Parse(gold.Groups[1].Value) - 66, user.Value<int>("Gold"));
			Assert.Equal(0, user["Bag"].Value<int?>("23") ?? 0);
			// twelve draws of ten fragments each (the bag held five before)
			Assert.Equal(125, new[] { "101", "102", "103", "138" }.Sum(id => user["Bag"].Value<int?>(id) ?? 0));
			JObject pool = (JObject)user["LotteryPoolSaveInfos"];
			Assert.Equal(12, pool.Value<int>("AccumulateNumber"));
			Assert.Equal(0, pool.Value<int>("FreeCount"));
			Assert.Empty((JArray)pool["SingleFirstDrawLst"]);
			Assert.Empty((JArray)pool["TenFirstDrawLst"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

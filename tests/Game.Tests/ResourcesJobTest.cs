using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "resource levels": the player runs jobs/resources.txt on a fresh save folder (a new player: the guide
// battle, the town, the resource levels, the locked level refused, two runs of the silver level with the cool-down
// between them, the refusals of a run in cool-down, of the one-key finish below VIP 1 and of a run with none left)
// and the save holds the runs and their silver.
public class ResourcesJobTest
{
	[Fact]
	public void SilverLevelRunTwiceWithItsCoolDownAndRefusals()
	{
		string save = Path.Combine(Path.GetTempPath(), "resources-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "resources.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("resources.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("Invoke_OpenResources")).Split("> screen");
			// the screen: the experience level locked, two silver runs
			Assert.Contains("LvLimitLbl \"[fee11b]5[-]级解锁\"", screens[1]);
			Assert.Contains("TipsLbl \"[634037]今日剩余[-][A12828]2[-][634037]次[-]\"", screens[1]);
			// a won run: its silver on the result screen; back in the town one run left and the cool-down running
			Assert.Contains("RewardNumLbl \"x 2050\"", screens[2]);
			Assert.Contains("TipsLbl \"[634037]今日剩余[-][A12828]1[-][634037]次[-]\"", screens[3]);
			Assert.Matches("CountDownLbl \"战斗冷却: 09:5[0-9]\"", screens[3]);
			// ten minutes later the cool-down is over; after the second run none is left
			Assert.Contains("CountDownLbl \"战斗冷却: 00:00\"", screens[5]);
			Assert.DoesNotContain("CountDownLbl \"战斗冷却: 09:", screens[5]);
			Assert.Contains("TipsLbl \"[634037]今日次数已用完[-]\"", screens[7]);
			// the refusals
			Assert.Contains("[HudTips] 达到5级后解锁", output);
			Assert.Contains("[HudTips] 请稍后再来", output);
			Assert.Contains("[HudTips] vip等级不足，请提升至vip1", output);
			Assert.Contains("[HudTips] 今日次数已用完", output);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// the runs left of each level, kept with the player's tags
			JObject runs = JObject.Parse(user["NetWorkPlayerTags"].Value<string>("REQ_RESOURCE_LEVEL_INFO"));
			Assert.Equal(0, runs["info"].Single(i => i.Value<int>("type") == 1001).Value<int>("leftnum"));
			Assert.Equal(2, runs["info"].Single(i => i.Value<int>("type") == 1002).Value<int>("leftnum"));
			// the silver level passed twice, free of TiLi; the silver each result screen showed (levels 0 and 1 gave 560)
			Assert.Equal(2, user["StageDic"]["1001"].Value<int>("s") >> 16);
			Assert.Equal(start.Value<int>("TiLi") - 6, user.Value<int>("TiLi"));
			int[] won = Regex.Matches(output, "RewardNumLbl \"x ([0-9]+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			Assert.Equal(2, won.Length);
			Assert.All(won, n => Assert.True(n >= 2000, "the run gave less than its 2000 silver"));
			Assert.Equal(start.Value<int>("Silver") + 560 + won.Sum(), user.Value<int>("Silver"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "love" (jobs/love.txt): the beauties' screen from the town; the first beauty, unlocked for a new player, is
// cultivated three times (a count, silver and TiLi each), a fourth time is refused with the offer to buy counts, the
// quick cultivation asks for a VIP level, the first happiness reward is taken, a gift raises the liking, the day's TiLi
// meals are asked for. The save holds the beauty's liking, happiness and reward, the counts, the silver and the TiLi.
public class LoveJobTest
{
	[Fact]
	public void CultivationGiftsTiLiAndHappinessReward()
	{
		string save = Path.Combine(Path.GetTempPath(), "love-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "love.txt")).Skip(2).Take(town));

			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("love.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			Assert.DoesNotContain("not found: ", output);

			// three counts a day; the fourth cultivation offers to buy counts; the quick one needs VIP 2
			Assert.Contains("CurMaxMajorCount \"[ca0f00]3[-][613923]/3[-]\"", output);
			string refused = output.Substring(output.LastIndexOf("LoveMajorPanel Invoke_Major"));
			Assert.Contains("CurMaxMajorCount \"[ca0f00]0[-][613923]/3[-]\"", refused);
			Assert.Contains("NoEnoughDescriptLbl \"双修次数已用完\"", refused);
			Assert.Contains("[HudTips] vip等级不足，请提升至vip2", output);
			Assert.Contains("双修达到愉悦值=500", output);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(0, user.Value<int>("ShuangXiuCnt"));
			JObject beauty = (JObject)user["BeautyInfo"]["1"];
			Assert.True(beauty.Value<bool>("IsActive"));
			// 10 happiness a cultivation; the gift of 50 liking; the reward of happiness 0 taken when its box's opening ends
			Assert.Equal(30, beauty.Value<int>("Happiness"));
			Assert.Equal(50, beauty.Value<int>("Liking"));
			Assert.Equal(new[] { 1 }, beauty["ReceivedRewards"].Values<int>());
			Assert.False(user["BeautyInfo"]["2"].Value<bool>("IsActive"));
			// silver: 1000 a cultivation, 500 the reward, less 5000 the gift
			Assert.Equal(20560 + 3 * 1000 + 500 - 5000, user.Value<int>("Silver"));
			// TiLi: 5 a cultivation, 50 each meal the hour allowed
			int meals = user["BeautyReceivedTiLi"].Count();
			Assert.Equal(94 + 3 * 5 + 50 * meals, user.Value<int>("TiLi"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

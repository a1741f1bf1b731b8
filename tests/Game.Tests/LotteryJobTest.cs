using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the classic lottery": the player runs jobs/lottery.txt on a fresh save folder (a new player, the town, the
// weapon board of HudLottery: a draw for gold, the board refreshed for gold, a draw refused for too little gold) and
// the save holds the gold paid, the reward drawn and the board's cleared draws.
public class LotteryJobTest
{
	// the values of a label of the lottery screen (a child of the screen's root) in each screen, in order
	static int[] Values(string output, string name)
	{
		return Regex.Matches(output, "^        " + name + " \"([0-9]+)\"", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	[Fact]
	public void DrawForGoldRefreshTheBoardAndRefuseWithTooLittleGold()
	{
		string save = Path.Combine(Path.GetTempPath(), "lottery-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "lottery.txt")).Skip(3).Take(town));
			string output = StartJobTest.RunPlayer("lottery.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string lottery = output.Substring(output.IndexOf("Invoke_WeaponLottery"));
			// the board's gold: before, after the draw (20), after the refresh (100 after one draw), then the refusal
			int[] gold = Values(lottery, "GoldNum");
			Assert.Equal(new[] { gold[0], gold[0] - 20, gold[0] - 20, gold[0] - 120, gold[0] - 120 }, gold.Take(5));
			Assert.Equal(new[] { 130, 100, 100, 130 }, Values(lottery, "RefreshCostLbl").Take(4));
			Assert.Contains("TitleLbl \"是否消耗100金砖手动刷新?\"", lottery);
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", lottery);
			// the drawn bag's reward as the award panel shows it, or a weapon (one) as the new weapon's screen does
			Match award = Regex.Match(lottery, "m_numLabel \"(?<n>[0-9]+)\"\\s+m_itemname \"(?<name>[^\"]+)\"|HudGetFashion\\s+FashionItemRoot\\s+FashionItem\\(Clone\\)\\s+NameLbl \"(?<name>[^\"]+)\"");
			Assert.True(award.Success, "no award shown");
			int item = DataManager.NewItemData.First(d => d.Name == award.Groups["name"].Value).Id;
			// back in the town
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), output.Substring(output.LastIndexOf("> screen")));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(gold[0] - 120, user.Value<int>("Gold"));
			Assert.True(user["Bag"].Value<int>(item.ToString()) >= (award.Groups["n"].Success ? int.Parse(award.Groups["n"].Value) : 1), "the reward is not in the bag");
			// the refresh cleared the board's draws
			Assert.False(user["DrawedGifts"]["101"]?.HasValues ?? false, "the board's draws are kept");
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

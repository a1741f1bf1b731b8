using System;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the seven-day celebration": with the server stand-in up, the player runs jobs/sevenday.txt on a fresh save
// folder: TiLi bought once finishes the first day's mission, its reward gives 2000 silver and a point, and the first
// total reward (three points) is refused; the unfinished missions offer their go-buttons, which open the money tree
// and the level map; a free shake of the tree finishes its mission, whose reward gives 1000 silver and a second point.
public class SevenDayJobTest
{
	// a label's text in the output after the given position
	static string Label(string output, int from, string name)
	{
		Match m = new Regex("^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline).Match(output, from);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void AFinishedMissionGivesItsRewardAndAPointTheTotalRewardWaitsForItsPoints()
	{
		string save = Path.Combine(Path.GetTempPath(), "sevenday-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("sevenday.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the first day's mission counts the TiLi bought: finished, no point yet
			int cele = output.IndexOf("\n      HudSevenDayCelebration\n", output.IndexOf("Invoke_SevenDayCele"));
			Assert.True(cele > 0, "no celebration");
			Assert.Equal("购买1次体力", Label(output, cele, "TitleLbl"));
			Assert.Equal("[634037][008058]1[-]/1", Label(output, cele, "JdLbl"));
			Assert.Equal("0", Label(output, cele, "IntegralLbl"));
			int silver = int.Parse(Label(output, output.LastIndexOf("\n> screen\n", cele), "SilverNum"));

			// its reward taken: 2000 silver and a point; the first total reward is refused
			int taken = output.IndexOf("\n> screen\n", output.IndexOf("GetRewards"));
			Assert.Equal(silver + 2000 + "", Label(output, taken, "SilverNum"));
			Assert.Equal("1", Label(output, taken, "IntegralLbl"));
			Assert.Contains("[HudTips] 当前积分不足", output.Substring(taken));

			// the unfinished missions offer their go-buttons, no reward; each opens its screen
			int go = -1, again = output.IndexOf("\n> screen\n", output.LastIndexOf("Invoke_SevenDayCele", output.IndexOf("GoToHud")));
			string mission = output.Substring(output.IndexOf("TitleLbl \"通关冒险第3关\"", again));
			mission = mission.Substring(0, mission.IndexOf("JdLbl"));
			Assert.Contains("GoBtn", mission);
			Assert.DoesNotContain("GetBtn", mission);
			foreach (string hud in new[] { "HudYaoQianShu", "HudLevelMap" })
			{
				go = output.IndexOf("GoToHud", go + 1);
				Assert.Contains("\n      " + hud + "\n", output.Substring(go, output.IndexOf("NestCommonPanel Invoke_Close", go) - go));
			}

			// the tree shaken once: its mission finished, its reward taken (1000 silver, the second point)
			int shaken = output.IndexOf("\n> screen\n", output.IndexOf("OnOnceShakeFreeClick"));
			string tree = output.Substring(output.IndexOf("TitleLbl \"摇钱树摇钱1次\"", shaken));
			Assert.Contains("GetBtn", tree.Substring(0, tree.IndexOf("JdLbl")));
			Assert.Equal("[634037][008058]1[-]/1", Label(tree, 0, "JdLbl"));
			int treeTaken = output.IndexOf("\n> screen\n", output.IndexOf("GetRewards", shaken));
			Assert.Equal(int.Parse(Label(output, shaken, "SilverNum")) + 1000 + "", Label(output, treeTaken, "SilverNum"));
			Assert.Equal("2", Label(output, treeTaken, "IntegralLbl"));

			// the save: the two missions taken, two points, no total reward
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject info = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"]["SevenDayCelebrationSaveInfo"];
			Assert.Equal((int)SevenDayCeleStatus.Finish, info["Itemdic"].Value<int>("1"));
			Assert.Equal((int)SevenDayCeleStatus.Finish, info["Itemdic"].Value<int>("9"));
			Assert.Equal(2, info.Value<int>("Integral"));
			Assert.Empty((JObject)info["RewardDic"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

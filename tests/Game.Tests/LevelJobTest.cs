using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "a level": the player runs jobs/level.txt on a fresh save folder (a new player: the guide battle, level 1,
// the town, the stage map, the team, 1-2 won, sweeps, refusals, 1-3 lost, the map again) and the save holds what the
// levels left.
public class LevelJobTest
{
	[Fact]
	public void GuideBattleLevelsWonAndLostLeaveStarsTiLiAndBag()
	{
		string save = Path.Combine(Path.GetTempPath(), "level-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "level.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("level.txt", save, 300000);

			// the refusals and both result panels
			Assert.Contains("[HudTips] 请至少选择一名侠客出战", output);
			Assert.Contains("[HudTips] 请选中侠客数量3位", output);
			Assert.Contains("LevelResultVictoryPanel", output);
			Assert.Contains("LevelResultFailPanel", output);
			Assert.DoesNotContain("[Exception]", output);
			// after the defeat the town's map button opens the stage map again
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Matches(new Regex("^      HudLevelMap$", RegexOptions.Multiline), last.Substring(0, last.IndexOf("    HideHudRoot")));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// stages 0, 1-1, 1-2 with three stars (1-1 passed once and swept 13 times), 1-3 lost
			JObject stages = (JObject)user["StageDic"];
			foreach (string id in new[] { "0", "1", "2" })
				Assert.Equal(7, stages[id].Value<int>("s") & 0xFFFF);
			Assert.Equal(14, stages["1"].Value<int>("s") >> 16);
			Assert.Equal(1, stages["2"].Value<int>("s") >> 16);
			Assert.Null(stages["3"]);
			// TiLi: the guide level is free, two wins and 13 sweeps at 6 each, the lost level is free
			Assert.Equal(start.Value<int>("TiLi") - 15 * 6, user.Value<int>("TiLi"));
			// the bag: 2 iron for each first pass of 1-1 and 1-2
			int iron = start["Bag"].Value<int?>("401") ?? 0;
			Assert.Equal(iron + 4, user["Bag"].Value<int>("401"));
			Assert.Equal(new JArray(101), user["BattleCards"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

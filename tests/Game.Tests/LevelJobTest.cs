using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "a level": the player runs jobs/level.txt on a fresh save folder (a new player: the guide battle, level 1,
// the town, the stage map, the team, 1-2 won twice, sweeps, refusals, 1-3 lost, the map again); each step shows its
// result and the save holds what the levels left.
public class LevelJobTest
{
	[Fact]
	public void GuideBattleLevelsWonAndLostLeaveStarsTiLiAndBag()
	{
		string save = Path.Combine(Path.GetTempPath(), "level-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output = StartJobTest.RunPlayer("level.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			// each screen the job shows (the first seven are the start job's), and what its steps log after it
			string[] screen = output.Split("> screen");

			// the stage map: chapter 1, chapter 2, hard mode
			Assert.Contains("CharpterText \"第一章\"", Shown(screen[8]));
			Assert.Contains("CharpterText \"第二章\"", Shown(screen[9]));
			Assert.Contains("CharpterText \"外传·风起青萍\"", Shown(screen[10]));
			// 1-2: its name, star conditions, rewards, TiLi cost and team; Go without a hero and a team of one refused
			foreach (string label in new[] { "1-2 林间伏击", "副本通关", "时间剩余30秒", "不使用药水", "\"420\"", "精铁", "[fee11b]6[-]", "萧寒" })
				Assert.Contains(label, Shown(screen[11]));
			Assert.Contains("[HudTips] 请至少选择一名侠客出战", screen[11]);
			// the bottom bar's team button opens the team screen
			Assert.Matches(new Regex("^      HudChangeMember$", RegexOptions.Multiline), Shown(screen[12]));
			Assert.Contains("[HudTips] 请选中侠客数量3位", screen[12]);
			// 1-2 won: the victory panel with the first-pass rewards; won again: without them
			Assert.Contains("LevelResultVictoryPanel", Shown(screen[14]));
			Assert.Contains("m_numLabel \"+420\"", Shown(screen[14]));
			Assert.Contains("FirstPassFlag", Shown(screen[14]));
			Assert.Contains("m_numLabel \"+420\"", Shown(screen[15]));
			Assert.DoesNotContain("FirstPassFlag", Shown(screen[15]));
			// too little TiLi for five sweeps of 1-1, then for hard 1-1: refused with the offer to buy TiLi
			Assert.Contains("立即购买体力", Shown(screen[16]));
			Assert.Contains("立即购买体力", Shown(screen[18]));
			// 1-3 lost: the revive offer, the fail panel; the town's map button opens the map again
			Assert.Contains("立即复活", Shown(screen[19]));
			Assert.Contains("LevelResultFailPanel", Shown(screen[20]));
			Assert.Matches(new Regex("^      HudLevelMap$", RegexOptions.Multiline), Shown(screen[22]));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// stages 0, 1-1, 1-2 with three stars (1-1 passed once and swept 12 times, 1-2 passed twice), 1-3 lost
			JObject stages = (JObject)user["StageDic"];
			foreach (string id in new[] { "0", "1", "2" })
				Assert.Equal(7, stages[id].Value<int>("s") & 0xFFFF);
			Assert.Equal(13, stages["1"].Value<int>("s") >> 16);
			Assert.Equal(2, stages["2"].Value<int>("s") >> 16);
			Assert.Null(stages["3"]);
			// TiLi: the guide level is free, three wins and 12 sweeps at 6 each, the lost level is free
			Assert.Equal(start.Value<int>("TiLi") - 15 * 6, user.Value<int>("TiLi"));
			// the bag: 2 iron for each first pass of 1-1 and 1-2, none for the replay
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

	// the screens shown on top (ShowHudRoot) in a screen's print
	static string Shown(string screen)
	{
		int top = screen.IndexOf("    ShowHudRoot");
		return screen.Substring(top, screen.IndexOf("    HideHudRoot") - top);
	}
}

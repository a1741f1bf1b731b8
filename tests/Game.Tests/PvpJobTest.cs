using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "pvp": with the server stand-in up, the player runs jobs/pvp.txt on a fresh save folder: the arena registers
// the new player and opens with its info; one hero is too few for the team, a match without a team is refused and
// times out. Then, the player holding three heroes, jobs/pvp-robot.txt sets the team, joins the match, meets nobody
// within the server's time, fights the robot's team in the KOF battle and wins: the settlement counts the match, the
// server counts the points and the win, the ranks list the player; the day's reward for taking part is taken once.
public class PvpJobTest
{
	const string Ready = "HudRoot/AllHuds/ShowHudRoot/Hud3vs3Ready/BattleReadyBottomPanel";

	// the player of a save holds 柳青 and 石猛 beside 萧寒
	internal static void GiveHeroes(string save)
	{
		string file = Path.Combine(save, "PlayerPrefs.json");
		JObject prefs = JObject.Parse(File.ReadAllText(file));
		JObject login = JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
		login["UserInfo"]["Cards"]["102"] = 1;
		login["UserInfo"]["Cards"]["103"] = 1;
		prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
		File.WriteAllText(file, prefs.ToString());
	}

	[Fact]
	public void ArenaRefusesNoTeamThenTheRobotMatchIsWonAndCounted()
	{
		string save = Path.Combine(Path.GetTempPath(), "pvp-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output, robot;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				output = StartJobTest.RunPlayer("pvp.txt", save, 180000);
				Assert.DoesNotContain("[Exception]", output);
				Assert.DoesNotContain("[Error] Broadcast", output);
				// the arena of a new player: no points, no place; one hero is too few, no team is refused
				string arena = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudRegistComplete Invoke_Ok");
				Assert.Equal("积分：0", BagJobTest.Label(arena, "point"));
				Assert.Equal("初入江湖", BagJobTest.Label(arena, "level"));
				Assert.Contains("[HudTips] 请选中侠客数量3位", output);
				Assert.Contains("[HudTips] 匹配超时", output);
				Assert.Contains("HudPvpRank", BagJobTest.ScreenAfter(output, "send " + Ready + " OpenRankPanel"));
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
				JToken team = ((JObject)server["Users"].First.First)["PvpCards"];
				Assert.True(team == null || team.Type == JTokenType.Null, "no arena team yet");

				// the same player with three heroes (as lotteries and fragments give them)
				GiveHeroes(save);
				robot = StartJobTest.RunPlayer("pvp-robot.txt", save, 300000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", robot);
			Assert.DoesNotContain("[Error] Broadcast", robot);
			// the KOF battle in the Test scene
			Assert.Contains("HudKOF", BagJobTest.ScreenAfter(robot, "send " + Ready + " OpenFightPanel"));
			// back in the arena: the win, its points and the first place
			string after = BagJobTest.ScreenAfter(robot, "send HudRoot/AllHuds/ShowHudRoot/Hud3vs3Ready/BattleReadyLeftPanel OpenDailyAwards");
			Assert.Equal("积分：20", BagJobTest.Label(after, "point"));
			Assert.Equal("第1名", BagJobTest.Label(after, "rank"));
			Assert.Equal("1场", BagJobTest.Label(after, "winnum"));
			// the day's reward for taking part: 5000 silver and 20 gold, once
			string award = BagJobTest.ScreenAfter(robot, "send HudRoot/AllHuds/ShowHudRoot/Hud3vs3Ready/BattleReadyLeftPanel OpenDailyAwards");
			string taken = BagJobTest.ScreenAfter(robot, "send HudRoot/AllHuds/ShowHudRoot/HudPvpAward/m_grid/AwardItem ReceiveButton", true);
			Assert.Equal(int.Parse(BagJobTest.Label(award, "SilverNum")) + 5000, int.Parse(BagJobTest.Label(taken, "SilverNum")));
			Assert.Equal(int.Parse(BagJobTest.Label(award, "GoldNum")) + 20, int.Parse(BagJobTest.Label(taken, "GoldNum")));
			Assert.Contains("[HudTips] 已领取请勿重复领取", robot);

			// the server: the team of three, the win and its points
			JObject user = (JObject)server["Users"].First.First;
			// the ranks list the player with his points and win
			string ranks = BagJobTest.ScreenAfter(robot, "send " + Ready + " OpenRankPanel");
			Assert.Contains("name \"" + user.Value<string>("Name") + "\"\n", ranks);
			Assert.Contains("points \"20\"\n", ranks);
			Assert.Equal(new[] { 101, 102, 103 }, user["PvpCards"].Select(c => c.Value<int>("CardId")).ToArray());
			Assert.Equal(20, user.Value<int>("PvpPoint"));
			Assert.Equal(1, user.Value<int>("PvpWin"));
			Assert.Equal(1, user.Value<int>("PvpTotal"));
			Assert.Equal(1, user["PvpFlags"].Value<int>("1"));
			// the save: the robot met (its id) and the battle over
			JObject saved = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			Assert.Equal("TRUE", saved.Value<string>("JDC_Over"));
			Assert.Equal(1, saved.Value<int>("JDC_LOUId"));
			// the settlement after the battle (HudBattleSettle) counted the day's and the week's match on its way to the town
			Assert.Equal(1, saved.Value<int>("PvpdayNum"));
			Assert.Equal(1, saved.Value<int>("PvpweekNum"));
			Assert.Equal(20, saved.Value<int>("PVP_POINT"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	// Two players run jobs/pvp-robot.txt at once, each on its own save prepared as above: they meet each other in a
	// Photon room (no robot), fight the KOF battle to its end, a round is won by a knock-out (the hero's health reaches 0),
	// and the server counts one win and one loss; each arena then shows its own points.
	[Fact]
	public void TwoPlayersAtOnceMeetInARoomAndTheServerCountsTheirMatch()
	{
		string[] saves = new[] { 0, 1 }.Select(i => Path.Combine(Path.GetTempPath(), "pvp-two-" + i + "-" + Guid.NewGuid().ToString("N"))).ToArray();
		try
		{
			string[] outputs;
			string printed;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				foreach (string save in saves)
				{
					StartJobTest.RunPlayer("pvp.txt", save, 180000);
					GiveHeroes(save);
				}
				// the operators' round time, shortened for the run (long enough for heroes that meet to knock one out):
				// a round not won by then goes to the healthier hero
				string rules = Path.Combine(AppContext.BaseDirectory, "gameserver.json"), unchanged = File.ReadAllText(rules);
				try
				{
					File.WriteAllText(rules, unchanged.Replace("\"RoundSeconds\": 90", "\"RoundSeconds\": 45"));
					Task<string>[] players = saves.Select(save => Task.Run(() => StartJobTest.RunPlayer("pvp-robot.txt", save, 900000))).ToArray();
					outputs = Task.WhenAll(players).Result;
				}
				finally
				{
					File.WriteAllText(rules, unchanged);
				}
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
				lock (run.Output)
					printed = run.Output.ToString();
			}
			// a round ended by a knock-out (flag 0, normal), not by the round time (2)
			Assert.Matches(@"\[photon\] round: \d+ beat \d+ \(0\)", printed);
			int[] wins = new int[2];
			for (int i = 0; i < 2; i++)
			{
				Assert.DoesNotContain("[Exception]", outputs[i]);
				Assert.DoesNotContain("[Error] Broadcast", outputs[i]);
				JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(saves[i], "PlayerPrefs.json")));
				// the match was against the other player: no robot was asked for
				Assert.Null(prefs["JDC_LOUId"]);
				JObject user = (JObject)server["Users"][prefs.Value<string>("UserId")];
				Assert.Equal(1, user.Value<int>("PvpTotal"));
				wins[i] = user.Value<int>("PvpWin");
				Assert.Equal(wins[i] == 1 ? 20 : 0, user.Value<int>("PvpPoint"));
				// back in the arena after the battle, with the points the server counted
				string after = BagJobTest.ScreenAfter(outputs[i], "send HudRoot/AllHuds/ShowHudRoot/Hud3vs3Ready/BattleReadyLeftPanel OpenDailyAwards", true);
				Assert.Equal("积分：" + user.Value<int>("PvpPoint"), BagJobTest.Label(after, "point"));
				Assert.Equal(wins[i] + "场", BagJobTest.Label(after, "winnum"));
			}
			Assert.Equal(1, wins.Sum());
		}
		finally
		{
			foreach (string save in saves)
				if (Directory.Exists(save))
					Directory.Delete(save, true);
		}
	}
}

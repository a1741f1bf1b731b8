using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "integral": with the server stand-in up, the player runs jobs/integral.txt on a fresh save folder: the
// integral match registers the new player and opens with the challenges of the day and the lowest duan wei; one hero
// is too few for the team; the opponents are listed and chosen again for silver; the shop and the reports open.
public class IntegralJobTest
{
	const string Match = "HudRoot/AllHuds/ShowHudRoot/HudIntegralMatch";

	[Fact]
	public void IntegralMatchOpensRefusesOneHeroAndRefreshesOpponentsForSilver()
	{
		string save = Path.Combine(Path.GetTempPath(), "integral-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				output = StartJobTest.RunPlayer("integral.txt", save, 180000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			// the match of a new player: five challenges, no integral, the lowest duan wei
			string match = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudRegistComplete Invoke_Ok");
			Assert.Equal("5/5", BagJobTest.Label(match, "ChallengeCountLbl"));
			Assert.Equal("0", BagJobTest.Label(match, "m_point"));
			Assert.Equal("青铜", BagJobTest.Label(match, "m_duabweiname"));
			Assert.Contains("[HudTips] 请选中侠客数量3位", output);
			// the opponents' screen; a new choice costs 10 silver, the next 20
			string opponents = BagJobTest.ScreenAfter(output, "send " + Match + " Invoke_Fight");
			Assert.Contains("HudSelectOpponent", opponents);
			Assert.Equal("10", BagJobTest.Label(opponents, "RefreshCost"));
			string refreshed = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudSelectOpponent Invoke_Refresh");
			Assert.Equal("20", BagJobTest.Label(refreshed, "RefreshCost"));
			Assert.Contains("[HudTips] 刷新成功", output);
			Assert.Equal(int.Parse(BagJobTest.Label(opponents, "SilverNum")) - 10, int.Parse(BagJobTest.Label(refreshed, "SilverNum")));
			Assert.Contains("HudIntegralShop", BagJobTest.ScreenAfter(output, "send " + Match + "/m_IntegralBottomPanel OpenIntegralShop"));
			Assert.Contains("HudIntegralZhanBao", BagJobTest.ScreenAfter(output, "send " + Match + "/m_IntegralBottomPanel OpenZhanBao"));

			// the server: the day's challenges, no team yet
			JObject user = (JObject)server["Users"].First.First;
			Assert.Equal(5, user.Value<int>("IntChallenges"));
			JToken team = user["IntCards"];
			Assert.True(team == null || team.Type == JTokenType.Null, "no integral team yet");
			// the save: one refresh today
			JObject saved = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			Assert.Equal(1, saved.Value<int>("JFS_HC"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "royal duel": with the server stand-in up, on the save plot-chapter2.txt leaves (chapter 2 cleared, past
// adventure level 10, where the royal duel opens); jobs/royalduel.txt registers from the town's button, changes the
// team (an empty team refused), wins layers 1-5 in the Test scene (stars, first-pass silver), buys a buff after
// layer 3 (one too dear for the stars held refused), takes the choice of the encounter that opens after layer 4,
// fights layer 6 with the fast battle (refused before five layers) and loses layer 7, which ends the run; the rank
// server holds the layers and stars, and the next day (jobs/royalduel-rank.txt) the tower's rank lists the player,
// though another player is ranked in the arena, whose ranks the tower's robots copy.
public class RoyalDuelJobTest
{
	const string Duel = "HudRoot/AllHuds/ShowHudRoot/HudRoyalDuel";

	[Fact]
	public void LayersWonWithStarsBuffBoughtFastBattleAndTheLostLayerEndsTheRun()
	{
		string save = Path.Combine(Path.GetTempPath(), "royalduel-job-" + Guid.NewGuid().ToString("N"));
		string arena = save + "-arena";
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			foreach (string job in new[] { "royalduel.txt", "royalduel-rank.txt" })
				Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", job)).Skip(3).Take(town));

			string output, next;
			JObject server, prefs, login, user;
			int silver;
			using (GameServerRun run = new GameServerRun())
			{
				// another player fought in the arena first: the arena ranks him, so the tower's rank takes robots from it
				StartJobTest.RunPlayer("pvp.txt", arena, 180000);
				PvpJobTest.GiveHeroes(arena);
				StartJobTest.RunPlayer("pvp-robot.txt", arena, 300000);
				StartJobTest.RunPlayer("plot-chapter2.txt", save, 300000);
				silver = JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"].Value<int>("Silver");
				output = StartJobTest.RunPlayer("royalduel.txt", save, 300000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
				// the next day (its refresh time set back): the tower's first opening takes the day's rank from the server
				login = RoyalDuelShopJobTest.Login(save, out prefs);
				user = (JObject)login["UserInfo"];
				login["UserInfo"]["NetWorkPlayerTags"]["RoyalDuelRefreshDayTime"] = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd") + " 05:00:00";
				RoyalDuelShopJobTest.Save(save, prefs, login);
				next = StartJobTest.RunPlayer("royalduel-rank.txt", save, 120000);
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// layer 1's three groups with their bosses; the refusals
			string layer = BagJobTest.ScreenAfter(output, "send " + Duel + "/RoyalDuelEnterPanel Invoke_GoToLayer");
			Assert.Matches("BossName \"山贼(头目)?\"", layer);
			Assert.Contains("[HudTips] 大侠需先通过5波解锁快速战斗！", output);
			Assert.Contains("[HudTips] 至少要派一名侠客上阵战斗", output);
			Assert.Contains("[HudTips] 当前剩余星星数不足", output);
			// layer 1 won: three stars, its first-pass silver
			string won = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudRoyalDuelLevelResult Invoke_Close", true);
			Assert.Equal("3", BagJobTest.Label(won, "CurCanUseStarsLbl"));
			Assert.Equal("1000", BagJobTest.Label(won, "m_numLabel"));
			// the buff offer after layer 3: 9 stars, the first bought for 3
			string offer = BagJobTest.ScreenAfter(output, "send " + Duel + "/RoyalDuelBuffPanel/BuffItems1 Invoke_ClickItem");
			Assert.Equal("9", BagJobTest.Label(offer, "CanUseStarNumLbl"));
			Assert.Contains("CostStar \"20\"", offer);
			Assert.Equal("6", BagJobTest.Label(BagJobTest.ScreenAfter(output, "send " + Duel + "/RoyalDuelBuffPanel/BuffItems0 Invoke_ClickItem"), "CurCanUseStarsLbl"));
			// after layer 4 the encounter opens on its own (its animation's event), with no button pressed
			int confirm = output.IndexOf("> send " + Duel + "/RoyalDuelEventPanel Invoke_Confirm");
			int shown = output.LastIndexOf("> screen", confirm);
			Assert.Matches("RoyalDuelEventPanel\n +TitleLbl \"[^\"]+\"", output.Substring(shown, confirm - shown));
			// the fast battle's result; the lost layer's panel, then the run's end
			Assert.Contains("RemainLbl \"[634037]我方剩余血量：", output);
			Assert.Contains("LevelResultFailPanel", BagJobTest.ScreenAfter(output, "wait 196"));
			// the tower opened again: the bought buff, attack +10%
			string again = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainMiddlePanel Invoke_OpenRoyalDuel");
			Assert.Equal("10%", BagJobTest.Label(again, "AttackAddPctLbl"));

			JObject duel = (JObject)user["RoyalDuelSaveInfo"];
			// six layers passed with three stars each, 3 spent on the buff; the lost layer ends the day's run
			Assert.Equal(6, duel.Value<int>("MaxLayerAllTime"));
			Assert.Equal(7, duel.Value<int>("CurrentLayer"));
			Assert.Equal(18, duel.Value<int>("TotalStarNums"));
			Assert.Equal(15, duel.Value<int>("CanUseStarNums"));
			Assert.Equal(0.1f, duel["CurBuffDatas"].Value<float>("2102"));
			Assert.Equal(0, duel.Value<int>("LeftBattleCount"));
			Assert.Empty((JArray)duel["CanUseXiake"]);
			// the encounter after layer 4 is finished; its first choice gave the merchant's 2000 silver (choice 1) beside the
			// first-pass silver of layers 1-3 (the encounter's pop-up is the last of the run), or the spring's health +5%
			// (choice 3)
			JObject encounter = (JObject)duel["RoyalDuelEventSaveDic"]["1"];
			Assert.True(encounter.Value<bool>("IsFinished"));
			if (encounter.Value<int>("ChooseID") == 3)
				Assert.Equal(0.05f, duel["CurBuffDatas"].Value<float>("2106"));
			Assert.Equal(silver + 6000 + (encounter.Value<int>("ChooseID") == 1 ? 2000 : 0), user.Value<int>("Silver"));
			// the rank server holds the layers and stars the player reached
			JObject account = (JObject)server["Users"][user.Value<string>("Uid")];
			Assert.Equal(6, account.Value<int>("RoyalLevelCount"));
			Assert.Equal(18, account.Value<int>("RoyalStars"));
			// the arena ranks the other player alone (his team set): one rank for the tower's robots to copy
			Assert.Single(((JObject)server["Users"]).Properties(), u => u.Value["PvpCards"]?.Type == JTokenType.Array);
			// the next day the tower's rank lists the player first, with the waves and stars of his run
			string rank = BagJobTest.ScreenAfter(next, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainMiddlePanel Invoke_OpenRoyalDuel");
			Assert.Equal("[57230c]" + account.Value<string>("Name"), BagJobTest.Label(rank, "UserName"));
			Assert.Equal("6", BagJobTest.Label(rank, "DefendWaves"));
			Assert.Equal("18", BagJobTest.Label(rank, "GetStars"));
			Assert.Equal("第1名", BagJobTest.Label(rank, "MyRankLabel"));
		}
		finally
		{
			foreach (string folder in new[] { save, arena })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "world boss": with the server stand-in up and its clock in the challenge hours (12:00-22:00), on the save
// plot-chapter2.txt leaves (chapter 2 cleared, past adventure level 10, where the world boss opens; 730 gold);
// jobs/worldboss.txt registers from the town's button, the server's activity opens HudWorldBoss with the boss's full
// blood (无敌大猩猩), the first challenge (free) fights the boss in the Test scene for a minute, the damage shows in
// HudWorldBossResult and, sent to the server, in the boss's blood and the ranks; the second challenge pays its 20 gold
// and adds its damage; the lotteries' draws take the gold down to 10, and the third challenge's 50 gold is more than
// the player holds: the offer to buy gold.
public class WorldBossJobTest
{
	const string Boss = "HudRoot/AllHuds/ShowHudRoot/HudWorldBoss";

	[Fact]
	public void TheBossIsFoughtAndItsDamageKeptByTheServerAndAChallengeWithTooLittleGoldIsRefused()
	{
		string save = Path.Combine(Path.GetTempPath(), "worldboss-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "worldboss.txt")).Skip(4).Take(town));

			string output;
			JObject server;
			using (GameServerRun run = new GameServerRun("--hours", (15 - DateTime.Now.Hour).ToString()))
			{
				StartJobTest.RunPlayer("plot-chapter2.txt", save, 300000);

				output = StartJobTest.RunPlayer("worldboss.txt", save, 200000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the server's activity opens the boss screen with the boss's full blood
			string opened = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudRegistComplete Invoke_Ok");
			Assert.Contains("HudWorldBoss", opened);
			Assert.Contains("[Error] BoSS当前血量->>>>>>10000000/10000000", output);
			// the boss is named as its level names it, on the boss screen's card and on the fight's boss bar
			Assert.Equal("无敌大猩猩", BagJobTest.Label(opened, "cardname"));
			string fight = BagJobTest.ScreenAfter(output, "send " + Boss + "/m_ChooseBattleCardsPanel/m_GridRoot/WorldBossCard Invoke_Click");
			Assert.Matches("FightCharacterPanel_Boss\n +NameLbl \"无敌大猩猩\"", fight);
			// the fight's damage in the result, then in the blood, the day's rank and the last minute's damage
			string damage = BagJobTest.Label(BagJobTest.ScreenAfter(output, "wait 50", true), "m_DamageLb");
			Assert.True(long.Parse(damage) > 0);
			string back = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudWorldBossResult Invoke_Close", true);
			Assert.Contains("[Error] BoSS当前血量->>>>>>" + (10000000 - long.Parse(damage)) + "/10000000", output);
			Assert.Equal("1", BagJobTest.Label(back, "m_MyRank"));
			Assert.Equal(damage, BagJobTest.Label(back, "m_MyDps"));
			Assert.Equal(damage, BagJobTest.Label(back, "m_UserDpsLb"));
			Assert.Equal("造成伤害" + damage, BagJobTest.Label(back, "m_ShowDamageLb"));
			Assert.Equal("20", BagJobTest.Label(back, "m_CostLb"));
			// the second challenge, paid: its damage adds to the player's in the blood and the rank; the next costs 50
			long second = long.Parse(BagJobTest.Label(BagJobTest.ScreenAfter(output, "wait 50"), "m_DamageLb"));
			back = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudWorldBossResult Invoke_Close");
			Assert.Contains("[Error] BoSS当前血量->>>>>>" + (10000000 - long.Parse(damage) - second) + "/10000000", output);
			Assert.Equal((long.Parse(damage) + second).ToString(), BagJobTest.Label(back, "m_MyDps"));
			Assert.Equal("50", BagJobTest.Label(back, "m_CostLb"));
			// the boss takes the server's blood: each challenge lasts its minute and deals more than a bandit's 1200 HP
			Assert.Equal(3, output.Split("[TalkingData] Mission.OnFailed 世界Boss: 0-0 超时退出").Length);
			Assert.True(long.Parse(damage) > 1200 && second > 1200);
			// the third challenge with 10 gold: the offer to buy gold
			string refused = BagJobTest.ScreenAfter(output, "send " + Boss + "/m_ChooseBattleCardsPanel Invoke_Go");
			Assert.Equal("当前所需元宝不足", BagJobTest.Label(refused, "DescriptLbl"));

			// the save: two challenges made (the first free), the gold the draws left, the hero kept for the boss's level
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(3, user["m_WorldBossInfo"].Value<int>("m_Num"));
			Assert.Equal(10, user.Value<int>("Gold"));
			Assert.Equal(new[] { 101, 0, 0 }, user["m_WorldBosBattleCardDic"]["10001"].ToObject<int[]>());
			// the server keeps each challenge's damage against the activity's boss
			JArray records = (JArray)server["BossDamage"];
			Assert.All(records, r => Assert.Equal(1, r.Value<int>("BossId")));
			Assert.Equal(new[] { long.Parse(damage), second }, records.Select(r => r.Value<long>("Damage")));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "rankings" (jobs/paihangbang.txt), run by two new players in turn on one server stand-in: each registers
// from the rank button, the fighting-power ranks list the players the server holds with the player's own rank and
// its reward (HudAwardsPanel), a praise of the first row gives its reward, a second praise the same day is refused,
// the reward tiers show, a row opens its player's profile; the first player, back, finds the team his login uploaded in
// his profile. The saves and the server's state hold the praises.
public class PaiHangBangJobTest
{
	static int Coins(string screen)
	{
		return int.Parse(Regex.Match(screen, "CurCoins \"(\\d+)\"").Groups[1].Value);
	}

	[Fact]
	public void RanksPraiseOnceADayAndRankReward()
	{
		string first = VipJobTest.Temp("paihangbang-job"), second = VipJobTest.Temp("paihangbang-job-2");
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "paihangbang.txt")).Skip(3).Take(town));

			string one, two, again;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				one = StartJobTest.RunPlayer("paihangbang.txt", first, 300000);
				two = StartJobTest.RunPlayer("paihangbang.txt", second, 300000);
				again = StartJobTest.RunPlayer("paihangbang.txt", first, 300000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			VipJobTest.NoErrors(one);
			VipJobTest.NoErrors(two);
			Assert.DoesNotContain("[Exception]", again);
			JObject users = (JObject)server["Users"];
			Assert.Equal(2, users.Count);
			JObject a = (JObject)users.Properties().First().Value, b = (JObject)users.Properties().Last().Value;

			// the first player alone: first place, its title and reward
			string ranks = FriendJobTest.ScreenAfter(one, "HudRegistComplete Invoke_Ok");
			Assert.Contains("name \"" + a.Value<string>("Name") + "\"", ranks);
			Assert.Contains("ChengHao \"第一名\"", ranks);
			Assert.Contains("我的排名：第[-][A12828]1[-]", ranks);
			Assert.Contains("      HudAwardsPanel\n", ranks);
			// its rank reward, the tiers from its own down: 29000 silver, 160 gold
			Assert.Contains("m_numLabel \"2.9w\"", ranks);
			Assert.Contains("m_numLabel \"160\"", ranks);
			// the second player finds both; the praise of the first row raises its count and gives 2000 silver
			ranks = FriendJobTest.ScreenAfter(two, "HudRegistComplete Invoke_Ok");
			Assert.Contains("name \"" + a.Value<string>("Name") + "\"", ranks);
			Assert.Contains("name \"" + b.Value<string>("Name") + "\"", ranks);
			Assert.Contains("我的排名：第[-][A12828]2[-]", ranks);
			Assert.Contains("Popularity \"1\"", ranks);
			Assert.Contains("m_numLabel \"9000\"", ranks);
			Assert.Contains("m_numLabel \"80\"", ranks);
			string praised = FriendJobTest.ScreenAfter(two, "LoopScrollView/0 Invoke_OnClick");
			Assert.Contains("Popularity \"2\"", praised);
			Assert.Equal(2000, Coins(praised) - Coins(ranks));
			// a second praise the same day is refused; the reward tiers follow each other
			Assert.Contains("[HudTips] 今天次数已用完", two);
			Assert.Matches("Rank \"第 1 名\"(.*\n)+ +Rank \"第 2~10 名\"(.*\n)+ +Rank \"第 11 名\"", FriendJobTest.ScreenAfter(two, "Invoke_OpenDetailPanel"));

			// a row's player: his profile from the server (his name, id, fighting power and arena duan wei)
			string profile = FriendJobTest.ScreenAfter(two, "LoopScrollView/0 Invoke_FriendInfo");
			Assert.Contains("UserNameLbl \"" + a.Value<string>("Name") + "\"", profile);
			Assert.Contains("IdLbl \"ID:" + a.Value<string>("Uid") + "\"", profile);
			Assert.Contains("HuaShanLbl \"初入江湖\"", profile);
			// the first player again: his team, uploaded at his login, in his profile
			profile = FriendJobTest.ScreenAfter(again, "LoopScrollView/0 Invoke_FriendInfo");
			Assert.Contains("NameLbl \"萧寒\"", profile.Substring(profile.IndexOf("HudFriendInfo")));
			Assert.Equal(2, a.Value<int>("Praised"));
			Assert.Equal(0, b.Value<int>("Praised"));
			Assert.Equal(a.Value<string>("Uid"), ((JObject)b["PraiseDay"]).Properties().Single().Name);
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(second, "PlayerPrefs.json")));
			Assert.Equal(a.Value<string>("Uid"), prefs.Value<string>("DianZanList"));
		}
		finally
		{
			foreach (string d in new[] { first, second })
				if (Directory.Exists(d))
					Directory.Delete(d, true);
		}
	}
}

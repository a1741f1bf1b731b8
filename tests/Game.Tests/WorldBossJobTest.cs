using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "world boss": with the server stand-in up, a new player's save (start.txt) once the player has passed
// adventure level 10, where the world boss opens; jobs/worldboss.txt registers from the town's button, the server's
// activity (open, its boss and blood) opens HudWorldBoss, which starts the day's challenges; the challenge panel is
// refused outside the challenge hours (12:00-22:00) with its tip.
public class WorldBossJobTest
{
	[Fact]
	public void TheServersActivityOpensTheBossScreenAndTheDaysChallengesStart()
	{
		string save = Path.Combine(Path.GetTempPath(), "worldboss-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "worldboss.txt")).Skip(3).Take(town));

			string output;
			using (GameServerRun run = new GameServerRun())
			{
				StartJobTest.RunPlayer("start.txt", save, 120000);
				JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
				JObject login = JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
				for (int i = 2; i <= 10; i++)
					login["UserInfo"]["StageDic"][i.ToString()] = new JObject { ["s"] = 65543 };
				prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
				prefs["SystemUnlock_WorldBoss"] = 1;
				File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());

				output = StartJobTest.RunPlayer("worldboss.txt", save, 120000);
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the server's activity is open: the boss screen with the boss's full blood, no "activity not open" tip
			Assert.DoesNotContain("[HudTips] 活动未开启", output);
			Assert.Contains("[Error] BoSS当前血量->>>>>>10000000/10000000", output);
			string screen = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudRegistComplete Invoke_Ok");
			Assert.Contains("HudWorldBoss", screen);
			TimeSpan now = DateTime.Now.TimeOfDay;
			if (now < TimeSpan.FromHours(11.9) || now > TimeSpan.FromHours(22.1))
				Assert.Contains("[HudTips] 未在挑战时间内", output);

			// the day's challenges start at the first, kept in the save
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(1, user["m_WorldBossInfo"].Value<int>("m_Num"));
			Assert.Equal(DateTime.Now.Date, DateTime.Parse(user["m_WorldBossInfo"].Value<string>("m_LastLoginTime")).Date);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the daily sign-in": the player runs jobs/signin.txt on a fresh save folder (the week's first day taken from
// its pop-up, the first no-loop gift, the days not due refused), then jobs/signin-next.txt on the same folder with the
// server's clock a day ahead (the second day of each), then the same again that day: no sign-in pops up.
public class SignInJobTest
{
	// the screens shown (ShowHudRoot's children) at each "screen" command of the output, in order
	static string[][] Screens(string output)
	{
		return output.Split("\n> screen\n").Skip(1).Select(s =>
		{
			Match m = Regex.Match(s, @"\n    ShowHudRoot\n((?:      .*\n)*)");
			return Regex.Matches(m.Groups[1].Value, "^      (\\S+)$", RegexOptions.Multiline).Select(x => x.Groups[1].Value).ToArray();
		}).ToArray();
	}

	// the top bar's gold and silver at the "screen" after the given command
	static int[] Money(string output, string command)
	{
		int at = output.IndexOf("\n> screen\n", output.IndexOf(command));
		return new[] { "GoldNum", "SilverNum" }.Select(n => int.Parse(new Regex("^ *" + n + " \"([0-9]+)\"", RegexOptions.Multiline).Match(output, at).Groups[1].Value)).ToArray();
	}

	static void Clean(string output)
	{
		Assert.DoesNotContain("[Exception]", output);
		Assert.DoesNotContain("[Error] Broadcast", output);
	}

	[Fact]
	public void EachServerDayGivesTheNextDaysGiftsOnce()
	{
		string save = Path.Combine(Path.GetTempPath(), "signin-job-" + Guid.NewGuid().ToString("N"));
		const string Item = "DailyNoLoopAwardItem(Clone)#";
		try
		{
			string first, next, again;
			using (new GameServerRun())
				first = StartJobTest.RunPlayer("signin.txt", save, 120000);
			using (new GameServerRun("--days", "1"))
			{
				next = StartJobTest.RunPlayer("signin-next.txt", save, 120000);
				again = StartJobTest.RunPlayer("signin-next.txt", save, 120000);
			}
			Clean(first);
			Clean(next);
			Clean(again);

			// the first day: the sign-in pops after the announcement, Get gives its 10000 silver; the first no-loop
			// item gives 10000 silver; opened again from the town, neither day 1 nor day 2 gives anything
			string[][] screens = Screens(first);
			int pop = Array.FindLastIndex(screens, s => s.Contains("HudDailyAward"));
			Assert.True(pop > 0, "no sign-in");
			int[] before = Money(first, "HudGongGao Invoke_Close");
			Assert.Equal(new[] { before[0], before[1] + 10000 }, Money(first, "HudDailyAward Invoke_Get"));
			Assert.Equal(new[] { before[0], before[1] + 20000 }, Money(first, Item + "0 Invoke_Get"));
			Assert.Equal(new[] { before[0], before[1] + 20000 }, Money(first, Item + "1 Invoke_Get"));
			Assert.DoesNotContain("HudAwardsPanel", Screens(first.Substring(first.IndexOf("Invoke_SevenLiBao")))[0]);

			// the next server day: the second day's 20 gold, day 1's no-loop item nothing, day 2's 20 gold
			Assert.Contains("HudDailyAward", Screens(next.Substring(next.IndexOf("HudGongGao Invoke_Close")))[0]);
			Assert.Equal(new[] { before[0] + 20, before[1] + 20000 }, Money(next, "HudDailyAward Invoke_Get"));
			Assert.Equal(new[] { before[0] + 20, before[1] + 20000 }, Money(next, Item + "0 Invoke_Get"));
			Assert.Equal(new[] { before[0] + 40, before[1] + 20000 }, Money(next, Item + "1 Invoke_Get"));

			// the same day again: no sign-in pops up and nothing is given
			Assert.DoesNotContain(Screens(again), s => s.Contains("HudDailyAward") || s.Contains("HudDailyNoLoopAward"));
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(new[] { 2, 2, before[0] + 40 }, new[] { user.Value<int>("WeekLoginRewardFlag"), user.Value<int>("WeekNoLoopLoginRewardFlag"), user.Value<int>("Gold") });
			Assert.True(user.Value<bool>("WeekLoginHasReward") && user.Value<bool>("WeekNoLoopLoginHasReward"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

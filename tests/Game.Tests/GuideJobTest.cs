using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "guides": the player runs jobs/guide.txt on a fresh save folder with a release build's config (SystemAllOpen
// off): the guide battle, the town, the resource levels refused while locked, 1-2 won, their guide (the town's button,
// then the silver level's), 1-3 lost, the fail guide's dialog and finger; the guide's flag is saved and it does not
// start again.
public class GuideJobTest
{
	// the lines of the object named at that indent in a screen, up to its next sibling
	static string Under(string screen, string indentedName)
	{
		Match m = Regex.Match(screen, "^" + Regex.Escape(indentedName) + "\\n((?:" + Regex.Escape(indentedName.Substring(0, indentedName.Length - indentedName.TrimStart().Length)) + "  .*\\n)*)", RegexOptions.Multiline);
		Assert.True(m.Success, "no " + indentedName.Trim());
		return m.Groups[1].Value;
	}

	[Fact]
	public void ResourceGuideOnUnlockAndFailGuideAfterADefeat()
	{
		string save = Path.Combine(Path.GetTempPath(), "guide-job-" + Guid.NewGuid().ToString("N"));
		string dir = AppContext.BaseDirectory;
		Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", Path.Combine(dir, "Resources", "BuildConfig", "Release.json"));
		try
		{
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "guide.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("guide.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// locked before 1-2
			Assert.Contains("[HudTips] 通关 [fee11b]1-2[-] 后开启 [fee11b]试练塔[-]", output);
			string[] screens = output.Substring(output.IndexOf("Invoke_OpenResources")).Split("> screen");
			// after 1-2 the guide's first step: its tip, the finger and the mask on the town's resource button
			Assert.Equal(1, Regex.Matches(output, Regex.Escape("[HudTips] 资源副本已开启，点击进入！")).Count);
			Assert.Contains("Finger(Clone)", Under(screens[1], "          ResourcesBtn"));
			// the second step on the silver level's panel of the opened screen
			Assert.Contains("[HudTips] 挑战银币关卡，获得大量银币！", output);
			Assert.DoesNotContain("Finger(Clone)", Under(screens[2], "          ResourcesBtn"));
			Assert.Contains("Finger(Clone)", Under(screens[2], "        ResourcesShangJinPanel"));
			// its tap ends the guide: the finger is gone
			Assert.DoesNotContain("Finger(Clone)", screens[3]);
			// after the defeat of 1-3: the fail guide's dialog, then its finger on the resource button again
			Assert.Contains("ContentLbl \"胜败乃兵家常事，莫要灰心。\"", screens[4]);
			Assert.Contains("Finger(Clone)", Under(screens[5], "          ResourcesBtn"));
			Assert.DoesNotContain("HudPlotDialog", screens[5]);

			// the guide's flag is saved with the start's guides; 1-2 won, 1-3 not
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			Assert.Equal(1, prefs.Value<int>("Guide_5001"));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(7, user["StageDic"]["2"].Value<int>("s") & 0xFFFF);
			Assert.Null(user["StageDic"]["3"]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", null);
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	// jobs/guide-fail.txt: past 1-6 the ranking is open and first of the fail guide's systems, so after the defeat of
	// 1-7 the town plays its dialog and points at the ranking's building
	[Fact]
	public void RankingFailGuideAfterADefeatPastItsStage()
	{
		string save = Path.Combine(Path.GetTempPath(), "guide-fail-job-" + Guid.NewGuid().ToString("N"));
		string dir = AppContext.BaseDirectory;
		Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", Path.Combine(dir, "Resources", "BuildConfig", "Release.json"));
		try
		{
			VipJobTest.StartsAsTheStartJob("guide-fail.txt");
			string output = StartJobTest.RunPlayer("guide-fail.txt", save, 300000);
			VipJobTest.NoErrors(output);
			string[] screens = output.Substring(output.LastIndexOf("HudLevelResult Invoke_Close")).Split("> screen");
			Assert.Contains("ContentLbl \"胜败乃兵家常事，莫要灰心。\"", screens[1]);
			Assert.Contains("ContentLbl \"去排行榜看看江湖高手，再来不迟！\"", screens[2]);
			Assert.Contains("Finger(Clone)", Under(screens[3], "          PaiHangBangSystem"));
			Assert.DoesNotContain("Finger(Clone)", Under(screens[3], "          ResourcesBtn"));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			Assert.Equal(1, prefs.Value<int>("SystemUnlock_PaiHangBangSystem"));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.NotNull(user["StageDic"]["6"]);
			Assert.Null(user["StageDic"]["7"]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", null);
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "plots": the player runs jobs/plot.txt on a fresh save folder (a new player: the guide battle, the town,
// the island's stage: its opening dialog paged through while the fight waits, the directed scene it leads into, the
// fight, the closing dialog skipped, the result; then 1-2 to 1-9, whose clear shows chapter 1's story in the town) and
// the save holds the stages won.
public class PlotJobTest
{
	static readonly Regex Dialog = new Regex("^      HudPlotDialog$", RegexOptions.Multiline), Director = new Regex("^      HudPlotDirector$", RegexOptions.Multiline);

	[Fact]
	public void StageDialogsAroundADirectedSceneAndTheChapterStory()
	{
		string save = Path.Combine(Path.GetTempPath(), "plot-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "plot.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("plot.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("Invoke_OpenHudEliteLevel")).Split("> screen");
			// the opening dialog's first page; three seconds later, the hero told to walk, it still waits and nobody
			// is hurt
			foreach (int i in new[] { 1, 2 })
			{
				Assert.Matches(Dialog, screens[i]);
				Assert.Contains("ContentLbl \"此山是我开，此树是我栽！\"", screens[i]);
				Assert.Contains("HealthLbl \"2800/2800\"", screens[i]);
			}
			Assert.Contains("NameLbls0 \"山贼头目\"", screens[1]);
			// Next: the second page
			Assert.Contains("ContentLbl \"光天化日，竟敢拦路劫财！\"", screens[3]);
			// past the last page the directed scene: the hero's call, the battle's buttons hidden
			Assert.DoesNotMatch(Dialog, screens[4]);
			Assert.Matches(Director, screens[4]);
			Assert.Contains("TalkContentLbl \"岛上的守卫，出来吧！\"", screens[4]);
			Assert.DoesNotMatch(new Regex("^      HudSingle$", RegexOptions.Multiline), screens[4]);
			// its end gives the fight back
			Assert.DoesNotMatch(Director, screens[5]);
			Assert.Matches(new Regex("^      HudSingle$", RegexOptions.Multiline), screens[5]);
			// the last bandit down: the closing dialog; skipped, the result
			Assert.Contains("ContentLbl \"侠客岛的试炼，你已通过。\"", screens[6]);
			Assert.DoesNotMatch(Dialog, screens[7]);
			Assert.Contains("LevelResultVictoryPanel", screens[7]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(7, user["StageDic"]["201"].Value<int>("s") & 0xFFFF);
			Assert.Equal(4, user.Value<int>("EliteCount"));

			// chapter 1 cleared with 1-9 (its ninth stage): the story of chapter 1 (plot 100001) in the town, its two
			// captions one after the other, then it ends on its own
			for (int id = 2; id <= 9; id++)
				Assert.NotNull(user["StageDic"][id.ToString()]);
			Assert.Null(user["StageDic"]["10"]);
			string story = output.Substring(output.IndexOf("MapItemsRoot/9(Clone) Invoke_Click"));
			string[] cleared = story.Split("> screen");
			Assert.Equal(4, cleared.Length);
			Assert.Contains("DescriptLbls0 \"山贼已除，山道重归太平。\"", cleared[1]);
			Assert.Contains("DescriptLbls0 \"然而山寨之中，另有隐情……\"", cleared[2]);
			Assert.DoesNotMatch(new Regex("^      HudPlotStory$", RegexOptions.Multiline), cleared[3]);
			Assert.Matches(new Regex("^      HudMain$", RegexOptions.Multiline), cleared[3]);
			Assert.DoesNotContain("HudPlotStory", output.Substring(0, output.IndexOf("MapItemsRoot/9(Clone) Invoke_Click")));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	// jobs/plot-chapter2.txt: chapter 1 cleared, then chapter 2's nine stages; the clear of 2-9 shows chapter 2's story
	// (plot 100002) in the town, which ends on its own
	[Fact]
	public void ChapterTwosStoryAfterItsLastStage()
	{
		string save = Path.Combine(Path.GetTempPath(), "plot-chapter2-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			VipJobTest.StartsAsTheStartJob("plot-chapter2.txt");
			string output = StartJobTest.RunPlayer("plot-chapter2.txt", save, 300000);
			VipJobTest.NoErrors(output);
			int last = output.LastIndexOf("HudLevelResult Invoke_Close");
			Assert.DoesNotContain("寨主伏诛", output.Substring(0, last));
			string[] cleared = output.Substring(last).Split("> screen");
			Assert.Contains("DescriptLbls0 \"寨主伏诛，江湖又添一段传说。\"", cleared[1]);
			Assert.DoesNotMatch(new Regex("^      HudPlotStory$", RegexOptions.Multiline), cleared[2]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			for (int id = 10; id <= 18; id++)
				Assert.NotNull(user["StageDic"][id.ToString()]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

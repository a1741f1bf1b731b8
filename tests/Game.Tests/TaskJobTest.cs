using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "tasks": with the server stand-in up (the server time), the player runs jobs/task.txt on a fresh save
// folder: the daily task of the two won levels is taken, the first activity box refused and then opened, the second
// tab's unfinished task does nothing, the upgrade's task leads to the equipment screen, the recruit task's to the new
// lottery, whose draw it counts; the town's task point goes when the task is taken; the save holds the flags.
public class TaskJobTest
{
	const string Daily = "HudRoot/AllHuds/ShowHudRoot/HudTask/TaskSecondPanels0/DailyTaskPanel";

	// the first task row's lines in a screen
	static string FirstTask(string screen)
	{
		int at = screen.IndexOf("DailyTaskItem(Clone)");
		Assert.True(at >= 0, "no task");
		int next = screen.IndexOf("DailyTaskItem(Clone)", at + 1);
		return next < 0 ? screen.Substring(at) : screen.Substring(at, next - at);
	}

	[Fact]
	public void WonLevelsTaskTakenActivityBoxOpenedOnceGoToOpensTheScreen()
	{
		string save = Path.Combine(Path.GetTempPath(), "task-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("task.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the daily tab: the two won levels finish the first task; no activity yet
			string open = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenTask", true);
			int silver = int.Parse(BagJobTest.Label(open, "SilverNum")), gold = int.Parse(BagJobTest.Label(open, "GoldNum"));
			Assert.Contains("ProgressLbl \"[008058]2/2[-]\"", FirstTask(open));
			Assert.Contains("CanGetFlag", FirstTask(open));
			Assert.Equal("0", BagJobTest.Label(open, "CurValueLbl"));
			// the town's task point shows while the task waits
			Regex point = new Regex("^          TaskRedPoint\n            RedPointObj$", RegexOptions.Multiline);
			Assert.Matches(point, open);
			// the box refused: its rewards shown
			string refused = BagJobTest.ScreenAfter(output, "send " + Daily + "/DailyTaskActiveValuePanel/BoxRoot/BoxPref(Clone)#0 Invoke_Click", true);
			Assert.Contains("DailyTaskAwardsPanel", refused);
			Assert.Equal("5000", BagJobTest.Label(refused, "CostSilverLbl"));
			// taken: the flag, 20 activity
			string taken = BagJobTest.ScreenAfter(output, "send " + Daily + "/TaskItemsRoot/DailyTaskItem(Clone)#0 Invoke_Get");
			Assert.Contains("FinishFlag", FirstTask(taken));
			Assert.Equal("20", BagJobTest.Label(taken, "CurValueLbl"));
			Assert.DoesNotMatch(point, taken);
			// the second tab (the server time synced): the hero level's task, unfinished
			string second = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudTask/TaskTabs1 Invoke_Open");
			Assert.Contains("TaskSecondPanels1", second);
			Assert.Contains("UnFinishFlag", FirstTask(second));
			// Go: the equipment screen, the tasks closed
			string equip = BagJobTest.ScreenAfter(output, "send " + Daily + "/TaskItemsRoot/DailyTaskItem(Clone)#1 Invoke_GoTo");
			Assert.Matches(new Regex("^      HudEquip$", RegexOptions.Multiline), equip);
			Assert.DoesNotMatch(new Regex("^      HudTask$", RegexOptions.Multiline), equip);
			// the recruit task's Go: the new lottery; its draw counted, the task to take
			Assert.Contains("HeroLotteryPanel(Clone)", BagJobTest.ScreenAfter(output, "send " + Daily + "/TaskItemsRoot/DailyTaskItem(Clone)#2 Invoke_GoTo"));
			string recruit = output.Substring(output.LastIndexOf("TitleLbl \"[623323]英雄招募1次[-]\""));
			Assert.Contains("ProgressLbl \"[008058]1/1[-]\"", recruit);
			Assert.Contains("CanGetFlag", recruit);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(new[] { "4_1_0_2_" }, user["HasFinishDailyTasks"].Select(t => (string)t));
			Assert.Equal(new[] { 1 }, user["HasFinishBoxRewardIds"].Select(t => (int)t));
			Assert.Equal(20, user.Value<int>("ActiveValue"));
			// the task's 2000 silver, the box's 5000 silver and 10 gold
			Assert.Equal(silver + 7000, user.Value<int>("Silver"));
			Assert.Equal(gold + 10, user.Value<int>("Gold"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "elite levels": the player runs jobs/elite.txt on a fresh save folder (a new player: the guide battle, the
// town, the island's screen, a refused sweep, the elite stage won, its sweeps and their end, a reset of its passes,
// the sweep refused for want of count, count bought) and the save holds what the stage left.
public class EliteJobTest
{
	[Fact]
	public void EliteStageWonSweptResetAndCountBought()
	{
		string save = Path.Combine(Path.GetTempPath(), "elite-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "elite.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("elite.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the island's first stage opens after 1-1 with its three passes and the player's five counts
			string island = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainMiddlePanel Invoke_OpenHudEliteLevel"));
			Assert.Contains("LevelName \"侠客岛·初探\"", island);
			Assert.Contains("TimesToPass \"3\"", island);
			Assert.Contains("CountLbl \"[BCFFEE]可挑战次数：[-][008058]5[-][BCFFEE]/5[-]\"", island);
			// the refusals: no sweep before three stars; the reset of the passes and the count offered for gold
			Assert.Contains("[HudTips] 关卡三星通关才能扫荡", island);
			Assert.Contains("NoEnoughDescriptLbl \"重置次数已用完\"", island);
			Assert.Contains("NoEnoughDescriptLbl \"侠客岛次数已用完\"", island);
			Assert.Contains("CountLbl \"[BCFFEE]可挑战次数：[-][A12828]0[-][BCFFEE]/5[-]\"", island);
			// the sweep of two, its rewards and the purchases
			Assert.Contains("MoppingMultiplyLbl \"扫荡 [ffff00]2[-] 次\"", island);
			// each sweep's row of rewards, then the sweep's end
			string[] sweep = island.Substring(island.IndexOf("MoppingRunningPanel Invoke_StartMopping")).Split("> screen");
			Assert.Contains("CountLbl \"第1次\"", sweep[1]);
			Assert.Contains("CountLbl \"第2次\"", sweep[1]);
			Assert.Contains("HudMoppingComplete", sweep[2]);
			Assert.Contains("LevelResultVictoryPanel", island);
			Assert.Contains("HudAwardsPanel", island);
			Assert.Contains("[HudTips] 重置完成!", island);
			Assert.Contains("[HudTips] 购买次数完成!", island);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// the elite stage with three stars, passed twice since its passes were reset
			Assert.Equal(7, user["StageDic"]["201"].Value<int>("s") & 0xFFFF);
			Assert.Equal(2, user["StageDic"]["201"].Value<int>("s") >> 16);
			// five counts: the win and four sweeps spent them, three bought
			Assert.Equal(3, user.Value<int>("EliteCount"));
			// TiLi: 1-1 (6), the win and four sweeps (10 each)
			Assert.Equal(start.Value<int>("TiLi") - 6 - 50, user.Value<int>("TiLi"));
			// gold: 1-1's first pass 20, the elite's 30, the reset and the count 30 each
			Assert.Equal(start.Value<int>("Gold") + 20 + 30 - 60, user.Value<int>("Gold"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "cave rush": with the server stand-in up, on the save plot-chapter2.txt leaves (chapter 2 cleared, past adventure
// level 10, where the cave rush opens); jobs/caverush.txt registers from the chat button, chooses level 1 (floors 1-2),
// is refused a path while the floor's boss stands, beats the boss in the Test scene, explores the five paths (a box of
// 5000 silver, a healing vial, a trap, the door, an empty room), goes down with the floor's 2000 silver in the package,
// takes the floor box and a chest of floor 2 (5000 silver each), ends the run with the package in full, buys a reset
// for 30 gold, chooses the level again and sweeps the passed floors with a sweep key bought for 20 gold from the offer
// that opens over the cave.
public class CaveRushJobTest
{
	[Fact]
	public void FloorsAreFoughtExploredAndSweptAndThePackageReachesTheBag()
	{
		string save = Path.Combine(Path.GetTempPath(), "caverush-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "caverush.txt")).Skip(4).Take(town));

			string output;
			JObject server;
			int silver, gold;
			using (GameServerRun run = new GameServerRun())
			{
				StartJobTest.RunPlayer("plot-chapter2.txt", save, 300000);
				JObject login = JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")));
				silver = login["UserInfo"].Value<int>("Silver");
				gold = login["UserInfo"].Value<int>("Gold");

				output = StartJobTest.RunPlayer("caverush.txt", save, 200000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the refused path; what the paths held; the reset's price once none is left
			Assert.Contains("[HudTips] 请先打败精英BOSS", output);
			Assert.Contains("[HudTips] [A12828]萧寒[-]增加[00ff00]20%[-]血量", output);
			Assert.Contains("[HudTips] [A12828]萧寒[-]减少[A12828]10%[-]血量", output);
			Assert.Contains("[HudTips] 里面什么都没有~", output);
			Assert.Equal("30", BagJobTest.Label(BagJobTest.ScreenAfter(output, "click HudRoot/AllHuds/ShowHudRoot/HudCaveRushSelect/_tabBtns0"), "CostNumLbl"));
			// the sweep key bought from the offer over the cave, which stays open with the key
			Assert.Equal("1", BagJobTest.Label(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudFastBuyPanel Invoke_Buy"), "m_MopCoinLbl"));

			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject cave = (JObject)user["CaveRushInfo"];
			// the first run's package: the boss's 1000, the box's 5000, the floor's 2000, the floor box's and the chest's 5000
			Assert.Equal(silver + 18000, user.Value<int>("Silver"));
			Assert.Equal(gold - 30 - 20, user.Value<int>("Gold"));
			// the sweep reached floor 2 again with the bought key spent; its package (1000 + 5000 + 2000, and the floor box
			// and chests the sweep takes on floor 2) is not yet taken
			Assert.Equal(2, cave.Value<int>("CurrentLayer"));
			Assert.Equal(2, cave.Value<int>("MaxReachLayer"));
			Assert.Equal(0, cave.Value<int>("MopCoinNum"));
			Assert.Equal(0, cave.Value<int>("ResetTimes"));
			Assert.True(cave["PackageDic"].Value<int>("2") >= 8000);
			// the server holds the highest floor reached
			Assert.Equal("2", server["Users"][user.Value<string>("Uid")]["Data"].Value<string>("1004"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

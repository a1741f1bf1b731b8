using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "equipment": the player runs jobs/equip.txt on a fresh save folder (a new player: the town, a piece levelled
// for silver up to the player's cap, stepped with iron, refused for want of material) and the save holds the piece's
// new id and level, the silver and the iron left.
public class EquipJobTest
{
	static string Label(string screen, string name)
	{
		Match m = Regex.Match(screen, "^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void PieceLevelledToTheCapAndSteppedRaisesTheFightingPower()
	{
		string save = Path.Combine(Path.GetTempPath(), "equip-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "equip.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("equip.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenEquip"))
				.Split("> screen").Skip(1).ToArray();
			Assert.Equal(5, screens.Length);
			// the first piece chosen; 铁甲 at level 2 (the next costs 400); after the step 精钢甲 +2 wants 10 玄铁
			Assert.Equal("铁剑 +1", Label(screens[0], "EquipItemName"));
			Assert.Equal("400", Label(screens[1], "UpgradeCostCoins"));
			Assert.Equal("精钢甲 +2", Label(screens[2], "EquipItemName"));
			Assert.Equal("0/10", Label(screens[2], "ProgressLbl"));
			// the fighting power rises with the level and again with the step
			int[] power = screens.Take(3).Select(s => int.Parse(Label(s, "ZDL"))).ToArray();
			Assert.True(power[0] < power[1] && power[1] < power[2], string.Join(" ", power));
			// the refusals: the cap, and the ways to get the missing material (after the step and from its button)
			Assert.Contains("[HudTips] 装备等级不能大于玩家等级2倍", output);
			Regex getPath = new Regex("^      HudGoodsGetPath$", RegexOptions.Multiline);
			Assert.DoesNotMatch(getPath, screens[2]);
			Assert.Matches(getPath, screens[3]);
			Assert.Matches(getPath, screens[4]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			// 201 became 202 at level 2; the others as they were
			Assert.Equal(new JObject { ["101"] = 1, ["202"] = 2, ["301"] = 1, ["401"] = 1, ["501"] = 1, ["601"] = 1 }, user["Equip"]);
			// silver: the start's and 560 from the guide levels, less 200 for the level and 2000 for the step
			Assert.Equal(start.Value<int>("Silver") + 560 - 200 - 2000, user.Value<int>("Silver"));
			// iron: the start's and 2 from the guide levels, less 5 for the step
			Assert.Equal(start["Bag"].Value<int>("401") + 2 - 5, user["Bag"].Value<int>("401"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

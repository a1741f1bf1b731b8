using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "accessories": the player runs jobs/accessory.txt on a fresh save folder (a new player: the town, 青玉冠 put on,
// a quench cancelled and one kept, awakened, refined, taken off, advanced (JingJie); the fragments sold, 护腕 smelted; the refusals) and the save's
// AccessorySummaryData holds what each step changed.
public class AccessoryJobTest
{
	static int Label(string screen, string name)
	{
		Match m = Regex.Match(screen, "^ *" + name + " \"([0-9]+)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return int.Parse(m.Groups[1].Value);
	}

	[Fact]
	public void AccessoryWornQuenchedAwakenedAndFragmentsSold()
	{
		string save = Path.Combine(Path.GetTempPath(), "accessory-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "accessory.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("accessory.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			string[] screens = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenAccessory"))
				.Split("> screen").Skip(1).ToArray();
			Assert.Equal(17, screens.Length);
			// the fighting power rises when 青玉冠 is worn and with its star, and falls back when it is off
			int[] power = screens.Select(s => Label(s, "ZDL")).ToArray();
			Assert.True(power[0] < power[1] && power[4] < power[6], string.Join(" ", power));
			Assert.Equal(power[0], power[9]);
			// JingJie's offer: 青玉冠 into 玄玉冠 for 5000 silver
			Assert.Contains("SliverCost \"5000\"", screens[10]);
			Assert.Contains("m_itemname \"玄玉冠\"", screens[10]);
			// the cancelled roll leaves the potential (20), the kept one spends some
			Assert.Equal(20, Label(screens[3], "RemainLabel"));
			Assert.InRange(Label(screens[4], "RemainLabel"), 0, 19);
			// two green stones refine it by 20 exp
			Assert.Contains("ExpLabel \"20/50\"", screens[7]);
			// the refusals: no quench stone and no blue refine stone (the ways to get them), the awakening above the accessory's stars, no fragment chosen
			Regex getPath = new Regex("^      HudGoodsGetPath$", RegexOptions.Multiline);
			Assert.DoesNotMatch(getPath, screens[4]);
			Assert.Matches(getPath, screens[5]);
			Assert.Matches(getPath, screens[8]);
			Assert.Contains("[HudTips] 当前饰品已觉醒到最大等级", output);
			Assert.Contains("[HudTips] 请至少选择一个碎片", output);
			Assert.Contains("[HudTips] 请选择一个或多个饰品", output);
			Assert.Contains("[HudTips] 剩余金砖不足", output);
			// the sale's offer: 10 fragments for 10 武林币
			Assert.Contains("TitleLbl \"可获得武穆令数量：\\n10\"", screens[12]);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			JObject was = (JObject)start["AccessorySummaryData"]["AccessorysDic"]["1"], acc = (JObject)user["AccessorySummaryData"]["AccessorysDic"]["1"];
			// taken off again; one star; JingJie made it 玄玉冠 (134), whose potential is 6 more (25 to 31); the kept roll moved
			// potential into the values and nothing was lost
			Assert.False(acc.Value<bool>("IsEquipped"));
			Assert.Equal(134, acc.Value<int>("AccessoryID"));
			Assert.Equal(1, acc.Value<int>("AwakeLevel"));
			Assert.Equal(20, acc.Value<int>("CurExp"));
			Assert.Equal(start["AccessorySummaryData"]["RefineStoneDic"].Value<int>("4311") - 2, user["AccessorySummaryData"]["RefineStoneDic"].Value<int>("GreenRefine"));
			string[] parts = { "RemainPotential", "AttackPotential", "DefensePotential", "HpPotential" };
			Assert.Equal(parts.Sum(p => was.Value<int>(p)) + DataManager.GetAccessoryDataById(134).Potential - DataManager.GetAccessoryDataById(128).Potential, parts.Sum(p => acc.Value<int>(p)));
			Assert.True(acc.Value<int>("RemainPotential") < was.Value<int>("RemainPotential") + 6);
			// both rolls spent a stone; the awakening's costs are kept for a later refund
			Assert.Equal(2, acc.Value<int>("QuenchCostNum"));
			Assert.Equal(0, user["Bag"].Value<int>("4301"));
			Assert.Equal(new JObject { ["4350"] = 1, ["2"] = 5000, ["4001"] = 2 }, acc["DevelopedConstDic"]);
			Assert.Equal(0, user["Bag"].Value<int>("4350"));
			Assert.Equal(start.Value<int>("Silver") + 560 - 5000 - 5000, user.Value<int>("Silver"));
			// 22 fragments: 2 for the star, 10 for JingJie, 10 sold for 10 武林币; 护腕 smelted for 10 more; the renewal refused, so the gold stays
			Assert.Equal(0, user["AccessorySummaryData"]["AccessoryFragmentsDic"].Value<int>("4001"));
			Assert.Null(user["AccessorySummaryData"]["AccessorysDic"]["2"]);
			Assert.Equal(start.Value<int>("WuMuCoin") + 10 + DataManager.GetAccessoryDataById(129).WuMuNum, user.Value<int>("WuMuCoin"));
			Assert.Equal(start.Value<int>("Gold") + 20, user.Value<int>("Gold"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

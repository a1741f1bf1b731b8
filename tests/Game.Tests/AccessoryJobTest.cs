using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "accessories": the player runs jobs/accessory.txt on a fresh save folder (a new player: the town, 青玉冠 put on,
// a quench cancelled and one kept, awakened, refined, taken off, advanced (JingJie); the fragments sold, 护腕 smelted; the refusals) and the save's
// AccessorySummaryData holds what each step changed; then jobs/accessory-grown.txt on that save with fragments, quench
// stones and gold (a 青玉冠 made from fragments, the fast quench, 玄玉冠 renewed).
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
			// the awakening's panel shows the new grade once its effect ends; JingJie's offer: 青玉冠 into 玄玉冠 for 5000
			// silver, its panel closed once its effect ends
			Assert.Contains("StarLevel \"0星1品\"", screens[6]);
			Assert.Contains("SliverCost \"5000\"", screens[10]);
			Assert.Contains("m_itemname \"玄玉冠\"", screens[10]);
			Assert.DoesNotContain("_AccessoryJingJiePanel", screens[11]);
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
			Assert.Equal(new JObject { ["4350"] = 1, ["2"] = 5000, ["4001"] = 2, ["4002"] = 1 }, acc["DevelopedConstDic"]);
			Assert.Equal(0, user["Bag"].Value<int>("4350"));
			Assert.Equal(start.Value<int>("Silver") + 560 - 5000 - 5000, user.Value<int>("Silver"));
			// 22 fragments: 2 for the star, 10 for JingJie, 10 sold for 10 武林币; 护腕 smelted for 10 more; the renewal refused, so the gold stays
			Assert.Equal(0, user["AccessorySummaryData"]["AccessoryFragmentsDic"].Value<int>("4001"));
			Assert.Null(user["AccessorySummaryData"]["AccessorysDic"]["2"]);
			Assert.Equal(start.Value<int>("WuMuCoin") + 10 + DataManager.GetAccessoryDataById(129).WuMuNum, user.Value<int>("WuMuCoin"));
			Assert.Equal(start.Value<int>("Gold") + 20, user.Value<int>("Gold"));

			// the same player further on: 10 fragments of 青玉冠, 5 quench stones, 2000 gold
			JObject login = JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
			JObject grown = (JObject)login["UserInfo"];
			grown["AccessorySummaryData"]["AccessoryFragmentsDic"]["4001"] = 10;
			grown["Bag"]["4301"] = 5;
			grown["Gold"] = 2000;
			prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
			output = StartJobTest.RunPlayer("accessory-grown.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			// the fragments make a new 青玉冠; the fast quench for attack spends the 5 stones; the renewal's offer, 玄玉冠 back
			Assert.Contains("Name \"青玉冠\"", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudGoodsGetPath/EquipDiaLeftPanel Synthesis"));
			string fast = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudAccessoryDetail/_AccessoryDetailLeftPanel/_AccessoryDetailQuenchPanel/_AccessoryFastQuenchPanel SelectOk");
			HeroesJobTest.Shows(fast, "CostStone", "5");
			HeroesJobTest.Shows(fast, "RemainStone", "0");
			Assert.Contains("m_itemname \"玄玉冠\"", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudAccessoryRecovery/BagAccessoryItemRoot/AccessoryItem(Clone)#0 OpenDetailPanel"));

			prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject made = (JObject)user["AccessorySummaryData"]["AccessorysDic"]["3"];
			acc = (JObject)user["AccessorySummaryData"]["AccessorysDic"]["1"];
			// the new 青玉冠 from the 10 fragments: the fast quench kept only rolls that raised attack, moving potential, for 5 stones
			Assert.Equal(128, made.Value<int>("AccessoryID"));
			Assert.Equal(5, made.Value<int>("QuenchCostNum"));
			Assert.Equal(20 + parts.Skip(1).Sum(p => made.Value<int>("Init" + p)), parts.Sum(p => made.Value<int>(p)));
			Assert.True(made.Value<int>("AttackPotential") >= made.Value<int>("InitAttackPotential"));
			// 玄玉冠 renewed for 1000 gold: refining, awakening and quench undone, their costs given back (2 quench stones, 5000 silver ...)
			Assert.Equal(new[] { 0, 0, 0 }, new[] { acc.Value<int>("CurExp"), acc.Value<int>("AwakeLevel"), acc.Value<int>("QuenchCostNum") });
			Assert.Empty(acc["DevelopedConstDic"]);
			Assert.Equal(1000, user.Value<int>("Gold"));
			Assert.Equal(2, user["Bag"].Value<int>("4301"));
			// the 10 fragments spent on 青玉冠; the renewal gave back the 2 of the awakening
			Assert.Equal(2, user["AccessorySummaryData"]["AccessoryFragmentsDic"].Value<int>("4001"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

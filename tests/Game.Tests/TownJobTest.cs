using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the town": the player runs jobs/town.txt on a fresh save folder with the server stand-in running (the
// login pop-ups, TiLi growing back, registration, the player's info and head, TiLi bought for gold, each town
// button's screen and the way back, the refusals); the save holds what the town changed and the server's collector
// the analytics posts. Then jobs/town-release.txt with a release build's config: locked systems and stages refused.
public class TownJobTest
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

	// a label's text in the output after the given position
	static string Label(string output, int from, string name)
	{
		Match m = new Regex("^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline).Match(output, from);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void PopUpsTiLiRegistrationPlayerInfoBuyingAndEachButtonsScreen()
	{
		string save = Path.Combine(Path.GetTempPath(), "town-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "town.txt")).Skip(2).Take(town));
			string output, collected;
			JObject account;
			// the server's clock at 3 o'clock, outside the world boss's hours (12:00-22:00)
			using (GameServerRun server = new GameServerRun("--hours", (3 - DateTime.Now.Hour).ToString()))
			{
				output = StartJobTest.RunPlayer("town.txt", save, 300000);
				collected = File.ReadAllText(Path.Combine(server.DataDir, "collect.log"));
				account = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(server.DataDir, "state.json")))["Users"]["10001"];
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			// the finger's drag of the town view is taken (what it moves the town rules' test checks)
			Assert.Contains("> drag 700 360 400 360 0.33\n> wait 1\n", output);
			string[][] screens = Screens(output);
			int first = Array.FindLastIndex(screens, s => s.Contains("HudGongGao"));
			Assert.True(first > 0, "no announcement");

			// the login pop-ups in ProxyPopHud's order, each close bringing the next, then the town alone
			Assert.Contains("HudHuoDongPop", screens[first + 1]);
			Assert.Contains("HudDailyAward", screens[first + 2]);
			Assert.Contains("HudDailyNoLoopAward", screens[first + 3]);
			Assert.Equal(new[] { "HudMain", "HudMask" }, screens[first + 4]);
			// the sign-in's first day gives silver: the top bar follows
			int silver = int.Parse(Label(output, 0, "SilverNum"));
			Assert.Equal(silver + 10000 + "", Label(output, output.IndexOf("HudDailyAward Invoke_Close"), "SilverNum"));

			// TiLi grows back one point in the five minutes waited
			int before = output.IndexOf("\n> wait 300\n");
			int tiLi = int.Parse(Label(output, output.LastIndexOf("\n", output.LastIndexOf("TiLiZhiLbl", before)), "TiLiZhiLbl").Split('/')[0]);
			int gold = int.Parse(Label(output, 0, "GoldNum"));
			Assert.True(tiLi < 100, "TiLi at its cap");
			Assert.Equal(tiLi + 1 + "/100", Label(output, before, "TiLiZhiLbl"));

			// the name screen's label from the language table; the analytics posts reached the collector
			Assert.Contains("NameLbl \"请输入您的昵称\"", output);
			Assert.Matches("\"opc\":\"[0-9]+\"", collected);

			// registration, then the player's info: level, VIP, fighting power, the registered name and id
			int info = output.IndexOf("\n      HudPlayerInfo\n");
			Assert.True(info > 0, "no player info");
			Assert.Equal("云中鹤", Label(output, info, "PlayerName"));
			Assert.Equal("1", Label(output, info, "LvLbl"));
			Assert.Equal("0", Label(output, info, "VipLbl"));
			Assert.Equal(Label(output, 0, "ZDL"), Label(output, info, "ZDL"));
			Assert.Equal("ID:10001", Label(output, info, "UserId"));
			// the head: the frames, the one worn, the one of the first login day, one not owned; the login day's is worn:
			// the server keeps it and the town's head shows it; OK on the one not owned keeps it
			int frames = output.IndexOf("HeadFrameSelectItem(Clone)");
			Assert.Equal("Frame_1", Label(output, frames, "FramaName"));
			Assert.Equal("Frame_3", Label(output, output.IndexOf("FramaName \"Frame_1\"", frames), "FramaName"));
			Assert.Equal("达成条件：VIP3获得", Label(output, output.IndexOf("FramaName \"Frame_2\""), "PathLbl"));
			int worn = output.IndexOf("Invoke_Ok");
			Assert.Equal("Frame_3", Label(output, output.IndexOf("\n        MainTopPanel\n", worn), "NameLbl"));
			Assert.Equal("{\"HeadIcon\":1,\"HeadFrame\":8503}", account["Data"].Value<string>(((int)LoadDataType.EXCHANGE_HEADE).ToString()));
			Assert.Contains("[HudTips] 已装备！", output.Substring(worn));

			// TiLi bought twice for 30 and 40 gold, the top bar following; the third is refused with the VIP offer
			int buy = output.IndexOf("Invoke_BuyTiLi");
			Assert.Equal("30", Label(output, buy, "NoFreeCostLbl"));
			Assert.Equal(2, Regex.Matches(output, @"\[HudTips\] 购买体力完成!").Count);
			Assert.Equal(gold - 30 + "", Label(output, output.IndexOf("购买体力完成!"), "GoldNum"));
			Assert.Contains("m_TipsLbl \"[634037]购买体力次数不足，是否提升至[A12828]VIP1[-]", output);

			// each button's screen opens and the common top bar's close goes back to the town
			string[] nested = { "HudLevelMap", "HudXiaKe", "HudEquip", "HudAccessory", "HudWeaponForg", "HudTask", "HudHuoDong",
				"HudHuoDongFestival", "HudBag", "HudResources", "HudEliteLevel", "HudShop", "HudVip", "HudShop", "HudShop", "HudVip",
				"HudWeaponForg", "HudXiangQian", "HudHuoDong", "HudCaveRushSelect", "HudLove", "HudVip",
				"HudIntegralMatch", "HudLottery", "HudVipDetail" };
			string[] over = { "HudChat", "HudSupremeCard", "HudSystemSetting", "HudShouChong", "HudSevenDayCelebration", "HudDailyNoLoopAward",
				"HudShare", "HudHeadManager" };
			int at = Array.FindIndex(screens, s => s.Contains("HudBuyTips2")) + 1;
			foreach (string hud in nested.Concat(new string[] { null }).Concat(over))
			{
				if (hud != null)
					Assert.Contains(hud, screens[at]);
				else
					Assert.Equal(new[] { "HudMain", "HudMask", "HudTips" }, screens[at]);
				at++;
			}
			Assert.Equal(new[] { "HudMain", "HudMask", "HudTips" }, screens[at]);
			// the other systems' buttons: each screen alone over the town, the one before it closed; then the town alone
			string[] others = { "HudPaiHangBang", "HudYaoQianShu", "Hud3vs3Ready", "HudRoyalDuel", "HudFriend", "HudFashionShop",
				"HudLottery", "HudBuyGiftBag", "HudBuyGiftBag", "HudLottery", "HudLottery",
				"HudNewLottery", "HudWuXue", "HudFesDrop", "HudNewYearCele" };
			Assert.Equal(new[] { "HudMain", "HudMask", "HudTips", "HudPaiHangBang", "HudAwardsPanel" }, screens[++at]);
			foreach (string hud in others.Skip(1))
				Assert.Equal(new[] { "HudMain", "HudMask", "HudTips", hud }, screens[++at]);
			Assert.Equal(new[] { "HudMain", "HudMask", "HudTips" }, screens[++at]);
			// the ranks give the rank's reward: its gold reaches the top bar
			int ranks = output.IndexOf("Invoke_OpenHudPaiHangBang");
			int rankGold = int.Parse(new Regex("m_numLabel \"([0-9]+)\"\n *m_itemname \"元宝\"").Match(output, ranks).Groups[1].Value);
			Assert.True(rankGold > 0, "no gold in the rank's reward");
			Assert.Equal(gold - 70 + rankGold + "", Label(output, ranks, "GoldNum"));
			// the festival drop's button shows while its activity runs
			Assert.Contains("FesDropBtnTrans", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainRightPanel/MainLiBaoPanel Invoke_FesDrop"));
			// a system not open is refused with its tip
			Assert.Contains("[HudTips] 不在活动时间内", output);

			// the save: the registered player, TiLi grown and bought, gold spent and the rank's reward, the day's purchases used
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			Assert.Equal(10001, prefs.Value<int>("UserId"));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			int bought = (int)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT);
			Assert.Equal(tiLi + 1 + 2 * bought, user.Value<int>("TiLi"));
			Assert.Equal(gold - 70 + rankGold, user.Value<int>("Gold"));
			Assert.Equal(0, user["ResetCount"].Value<int>(((int)VipRefreshType.TiLiRefresh).ToString()));
			Assert.Equal(8503, user["UserHead"].Value<int>("HeadFrame"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	// jobs/town-next.txt on the town's save, the server's clock a day ahead: the daily refresh gave back the day's TiLi
	// purchases, a sweep's exp and silver reach the top bar, the bottom bar's buttons leave the town alone, the gold
	// offers of the lottery's refresh (to the recharge) and of a TiLi purchase with too little gold
	[Fact]
	public void TheNextDayGivesBackTheDaysPurchasesTheTopBarFollowsASweepAndTheGoldOfferLeadsToTheRecharge()
	{
		string save = Path.Combine(Path.GetTempPath(), "town-next-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory, output;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "town-next.txt")).Skip(2).Take(town));
			using (new GameServerRun("--hours", (3 - DateTime.Now.Hour).ToString()))
				StartJobTest.RunPlayer("town.txt", save, 300000);
			Func<JObject> user = () => (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(
				Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject before = user();
			using (new GameServerRun("--days", "1"))
				output = StartJobTest.RunPlayer("town-next.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the day's purchases came back: the first costs 30 again and is bought, the top bar following
			int buy = output.IndexOf("Invoke_BuyTiLi");
			int gold = int.Parse(Label(output, buy, "GoldNum")), tiLi = int.Parse(Label(output, buy, "TiLiZhiLbl").Split('/')[0]);
			Assert.Equal("30", Label(output, buy, "NoFreeCostLbl"));
			int bought = output.IndexOf("[HudTips] 购买体力完成!");
			Assert.True(bought > buy, "not bought");
			int n = (int)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT);
			Assert.Equal(gold - 30 + "", Label(output, bought, "GoldNum"));
			Assert.Equal(tiLi + n + "/100", Label(output, bought, "TiLiZhiLbl"));

			// the lottery's draws (20 each) and refresh (100): the next refresh with too little gold left offers a gold
			// bag covering what is missing; its shop button leads to the recharge in the lottery's place, whose close
			// goes back to the town
			string offer = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudLottery Invoke_Refresh");
			int left = int.Parse(BagJobTest.Label(offer, "GoldNum"));
			Assert.Equal(gold - 30 - 20 - 100 - 3 * 20, left);
			Assert.Contains("DescriptLbl \"当前所需元宝不足\"", offer);
			int missing = int.Parse(BagJobTest.Label(offer, "RefreshCostLbl")) - left;
			Assert.True(missing > 0 && int.Parse(BagJobTest.Label(offer, "GetItemNumLbl")) >= missing, "the bag offered does not cover the refresh");
			string[][] screens = Screens(output);
			int shop = Array.FindLastIndex(screens, h => h.Contains("HudVip"));
			Assert.DoesNotContain("HudLottery", screens[shop]);
			Assert.DoesNotContain("HudBuyGoldOrSilver", screens[shop]);
			Assert.DoesNotContain(screens[shop + 1], h => h == "HudVip" || h == "HudLottery");
			// the bottom bar's fold opens nothing over the town; the red packet button opens the events, closed to the town
			Assert.Equal(screens[shop + 1], screens[shop + 2]);
			Assert.Contains("HudHuoDong", screens[shop + 3]);
			Assert.Equal(screens[shop + 1], screens[shop + 4]);

			// the day's second TiLi purchase (40 gold) with too little gold: refused, a gold bag for money offered instead,
			// whose purchase answers unpaid
			string tips = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainTopPanel Invoke_BuyTiLi");
			Assert.Equal("立即购买", BagJobTest.Label(tips, "LeftBtnLbl"));
			Assert.True(int.Parse(BagJobTest.Label(tips, "BuyGoldTips2")) >= 40 - left, "the gold bag does not cover the purchase");
			Assert.Contains("[HudTips] 购买失败,请重新购买", output.Substring(output.LastIndexOf("Invoke_BuyTiLi")));

			// the sweep: exp and silver up, TiLi down by five times 6; back in the town the top bar shows the saved values
			JObject after = user();
			Assert.True(after.Value<int>("Exp") > before.Value<int>("Exp"), "no exp from the sweep");
			Assert.True(after.Value<int>("Silver") > before.Value<int>("Silver"), "no silver from the sweep");
			Assert.Equal(tiLi + n - 30, after.Value<int>("TiLi"));
			int back = output.LastIndexOf("NestCommonPanel Invoke_Close");
			int lv = after.Value<int>("Lv");
			Assert.Equal(lv + "", Label(output, back, "PlayerLv"));
			Assert.Equal(after.Value<int>("Exp") - DataManager.UserLevelData.First(l => l.Id == lv).Exp + "", Label(output, back, "ExpLbl").Split('/')[0]);
			Assert.Equal(after.Value<string>("Silver"), Label(output, back, "SilverNum"));
			Assert.Equal(after.Value<int>("TiLi") + "/100", Label(output, back, "TiLiZhiLbl"));

			// the save: one of the day's two purchases used, today written as their refresh time
			Assert.Equal(left, user().Value<int>("Gold"));
			Assert.Equal(1, after["ResetCount"].Value<int>(((int)VipRefreshType.TiLiRefresh).ToString()));
			Assert.NotEqual(before["NetWorkPlayerTags"].Value<string>(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + (int)VipRefreshType.TiLiRefresh),
				after["NetWorkPlayerTags"].Value<string>(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + (int)VipRefreshType.TiLiRefresh));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	[Fact]
	public void ReleaseBuildRefusesLockedSystemsAndStagesPastTheNext()
	{
		string save = Path.Combine(Path.GetTempPath(), "town-release-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory, output;
			Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", Path.Combine(dir, "Resources", "BuildConfig", "Release.json"));
			try
			{
				output = StartJobTest.RunPlayer("town-release.txt", save, 120000);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", null);
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			foreach (string tip in new[] { "通关 [fee11b]1-7[-] 后开启 [fee11b]镶嵌[-]", "通关 [fee11b]1-5[-] 后开启 [fee11b]群雄岛[-]",
				"通关 [fee11b]2-0[-] 后开启 [fee11b]剑冢[-]", "通关 [fee11b]1-9[-] 后开启 [fee11b]饰品[-]", "还未解锁,无法进入关卡" })
				Assert.Contains("[HudTips] " + tip, output);
			string[][] screens = Screens(output);
			// the map opened (its stage passed); stage 1-3 refused, 1-2 ready
			Assert.Contains("HudLevelMap", screens[screens.Length - 2]);
			Assert.Contains("HudLevelReady", screens[screens.Length - 1]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "VIP" (jobs/vip.txt), on a server stand-in: the registered player's VIP detail pages the privileges of the
// VIP levels and opens the recharge page; VIP exp from a gift code raises the VIP level and the TiLi cap; VIP1's privilege
// gift bag shows the VIP upgrade screen; VIP1's one-key finish runs the silver level's two runs.
public class VipJobTest
{
	internal static string Temp(string name)
	{
		return Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
	}

	internal static void NoErrors(string output)
	{
		Assert.DoesNotContain("[Exception]", output);
		Assert.DoesNotContain("[Error] Broadcast", output);
		Assert.DoesNotContain("not found: ", output);
	}

	// the job's first lines (after its two lines of comment) are the start job's, up to the town
	internal static void StartsAsTheStartJob(string job)
	{
		string dir = AppContext.BaseDirectory;
		string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
		int town = Array.IndexOf(startJob, "# a town button: the bag");
		Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", job)).Skip(2).Take(town));
	}

	// the first screen printed after the command line
	internal static string LabelScreen(string output, string command)
	{
		int at = output.IndexOf(command);
		Assert.True(at >= 0, "no command " + command);
		string rest = output.Substring(at);
		rest = rest.Substring(rest.IndexOf("> screen"));
		int end = rest.IndexOf("\n> ", 1);
		return end > 0 ? rest.Substring(0, end) : rest;
	}

	// a label's text in the first screen printed after the command line (its last one, if last), below the object
	// named within, if given
	internal static string LabelAfter(string output, string command, string name, string within = null, bool last = false)
	{
		int at = last ? output.LastIndexOf(command) : output.IndexOf(command);
		Assert.True(at >= 0, "no command " + command);
		string rest = output.Substring(at);
		rest = rest.Substring(rest.IndexOf("> screen"));
		int end = rest.IndexOf("\n> ", 1);
		if (end > 0)
			rest = rest.Substring(0, end);
		if (within != null)
			rest = rest.Substring(rest.IndexOf(within));
		Match m = Regex.Match(rest, "^ *" + Regex.Escape(name) + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name + " after " + command);
		return m.Groups[1].Value;
	}

	internal static JObject Prefs(string saveDir)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(saveDir, "PlayerPrefs.json")));
	}

	internal static JObject SavedUser(JObject prefs)
	{
		return (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
	}

	[Fact]
	public void DetailPagesPrivilegesAndGiftCodeExpRaisesTheLevel()
	{
		StartsAsTheStartJob("vip.txt");
		string save = Temp("vip-job");
		try
		{
			using (new GameServerRun())
			{
				string output = StartJobTest.RunPlayer("vip.txt", save, 300000);
				NoErrors(output);
				// VIP0 with 0 of VIP1's 60 exp; its privileges; VIP1's, then VIP0's again
				Assert.Equal("VIP0", LabelAfter(output, "Invoke_OpenHudVipDetail", "m_CurVipLbl"));
				Assert.Equal("0/60", LabelAfter(output, "Invoke_OpenHudVipDetail", "m_VipExpProgressLbl"));
				Assert.Equal("VIP0特权：体力上限100，每日购买体力2次", LabelAfter(output, "Invoke_OpenHudVipDetail", "m_DialogLbl"));
				Assert.Equal("1", LabelAfter(output, "Invoke_RightVipPrevilege", "m_CurShowVipLbl"));
				Assert.Equal("VIP1开启一键完成", LabelAfter(output, "Invoke_RightVipPrevilege", "Content", "m_PrivilegeGrid"));
				Assert.Equal("0", LabelAfter(output, "Invoke_LeftVipPrevilege", "m_CurShowVipLbl"));
				// the recharge page: the charges with their prices
				Assert.Equal("60元宝", LabelAfter(output, "Invoke_OpenChargePanel", "NameLbl", "m_RechargePanel"));
				Assert.Equal("￥6.00", LabelAfter(output, "Invoke_OpenChargePanel", "RmbCostLbl", "m_RechargePanel"));
				// the gift code's VIP exp: taken once, VIP1, the TiLi cap of VIP1
				Assert.Contains("[HudTips] 兑换成功", output);
				Assert.Contains("[HudTips] 少侠,您已经兑换过了噢!", output);
				Assert.EndsWith("/100", LabelAfter(output, "Invoke_OpenChargePanel", "TiLiZhiLbl"));
				Assert.EndsWith("/110", LabelAfter(output, "HudSystemSetting Invoke_Close", "TiLiZhiLbl"));
				Assert.Equal("1", LabelAfter(output, "HudSystemSetting Invoke_Close", "VipLbl"));
				// the rise of the VIP level, with the recharge page still the top bar's screen: the VIP upgrade screen
				Assert.Contains("        m_UpgradeTitle\n", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudSystemSetting Invoke_Close"));
				Assert.Equal("VIP1", LabelAfter(output, "HudSystemSetting Invoke_Close", "m_VipLvLbl"));
				Assert.Equal("VIP1", LabelAfter(output, "Invoke_OpenHudVipDetail", "m_CurVipLbl", null, true));
				Assert.Equal("60/300", LabelAfter(output, "Invoke_OpenHudVipDetail", "m_VipExpProgressLbl", null, true));
				// VIP1's privilege gift bag: the upgrade screen with its title and VIP1, closed again
				string upgrade = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudVipDetail Invoke_Buy");
				Assert.Contains("        m_TeQuanLiBaoTitle\n", upgrade);
				Assert.Equal("VIP1", LabelAfter(output, "HudVipDetail Invoke_Buy", "m_VipLvLbl"));
				Assert.DoesNotContain("HudVipUpgrade", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudVipUpgrade Invoke_Close"));
				// VIP1's one-key finish of the silver level: its two runs for 20 gold, then none left
				Assert.Equal("20", LabelAfter(output, "Invoke_YiJianWanCheng", "CostGoldLbl"));
				Assert.Equal("x 4100", LabelAfter(output, "HudPrompt Invoke_Commit", "RewardNumLbl"));
				Assert.Equal("[634037]今日次数已用完[-]", LabelAfter(output, "HudLevelResult Invoke_Close", "TipsLbl", null, true));
				Assert.Contains("[HudTips] 今日次数已用完", output);

				JObject user = SavedUser(Prefs(save));
				Assert.Equal(1, user.Value<int>("VipLv"));
				Assert.Equal(60, user.Value<int>("VipExp"));
				// 120 gold, less the gift bag's 100 and the one-key finish's 20, and the bag's 40
				Assert.Equal(40, user.Value<int>("Gold"));
				Assert.Equal(2, user["StageDic"]["1001"].Value<int>("s") >> 16);
			}
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

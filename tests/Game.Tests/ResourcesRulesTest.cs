using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules of the resource levels, in-process on their screen: a run's cool-down, and the one-key finish of VIP 1
// that takes all runs left for gold in proportion to them.
public class ResourcesRulesTest : InProcessTest
{
	public override void Dispose()
	{
		foreach (HudType t in new[] { HudType.HudPrompt, HudType.HudLevelResult })
			if (HudManager.Instance.GetHud(t) != null)
				HudManager.Instance.CloseHud(t, false, null, false);
		EngineHost.RunFrames(30);
		base.Dispose();
	}

	// the silver level's panel of the screen as its prefab makes it, with the runs the monitor answers
	static ResourcesLevelPanel SilverPanel(out HudResources hud)
	{
		hud = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HudResources")).GetComponent<HudResources>();
		ProxyUser.Instance.RecResourceLevelInfo = null;
		new ReqResourceLevelInfo().HttpRequest();
		hud.ResourcesShangJinPanel.Init(hud);
		return hud.ResourcesShangJinPanel;
	}

	static int RunsLeft()
	{
		return WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags.TryGetValue("REQ_RESOURCE_LEVEL_INFO", out string tag)
			? Newtonsoft.Json.JsonConvert.DeserializeObject<RecResourceLevelInfo>(tag).info.Single(i => i.type == 1001).leftnum : 2;
	}

	[Fact]
	public void OneKeyFinishNeedsVipOneAndTakesAllRunsLeftForGold()
	{
		Login();
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo, saved = WebServerMonitor.Instance.LoginData.UserInfo;
		HudResources hud;
		ResourcesLevelPanel silver = SilverPanel(out hud);
		Assert.Equal(2, silver.CanPassTimes);

		// VIP 0: refused
		silver.Invoke_YiJianWanCheng();
		Assert.Null(HudManager.Instance.GetHud(HudType.HudPrompt));

		// VIP 1: both runs for 20 gold (the full cost is for the full day's runs), their silver, no runs left
		user.VipExp = saved.VipExp = 60;
		int gold = saved.Gold, silverBefore = saved.Silver;
		silver.Invoke_YiJianWanCheng();
		HudPrompt prompt = HudManager.Instance.GetHud(HudType.HudPrompt) as HudPrompt;
		Assert.NotNull(prompt);
		Assert.Equal("20", prompt.CostGoldLbl.text);
		prompt.Invoke_Commit();
		EngineHost.RunFrames(10);
		Assert.Equal(gold - 20, saved.Gold);
		int run = Common.GetLevelPassReward(1001, false, true).Where(r => r.ItemId == 2).Sum(r => r.ItemNum);
		Assert.True(run >= 2000, "a run gives less than the level's 2000 silver");
		Assert.Equal(silverBefore + 2 * run, saved.Silver);
		Assert.Equal(0, RunsLeft());
		silver.Init(hud);
		Assert.Equal(0, silver.CanPassTimes);
		Assert.Equal("[634037]今日次数已用完[-]", silver.TipsLbl.text);
	}

	[Fact]
	public void RunStartsTenMinutesOfCoolDown()
	{
		Login();
		HudResources hud;
		ResourcesLevelPanel silver = SilverPanel(out hud);
		Assert.False(silver.CountDownRoot.activeSelf);

		// a won run: one run left, and the panel counts ten minutes down before the next
		new ReqPassResource { type = ResourceLevelType.Silver }.HttpRequest();
		silver.Init(hud);
		Assert.Equal(1, RunsLeft());
		Assert.Equal(1, silver.CanPassTimes);
		Assert.True(silver.CountDownRoot.activeSelf);
		Assert.InRange(silver._remindSecond, 595, 600);
		Assert.StartsWith("战斗冷却: 09:5", silver.CountDownLbl.text);
		// a run 595 seconds ago leaves five seconds, counted down to the end
		silver.SetData(1, ServerTime.Instance.GetTime(true).AddSeconds(-595));
		Assert.True(silver.CountDownRoot.activeSelf);
		EngineHost.RunSeconds(4);
		Assert.True(silver.CountDownRoot.activeSelf);
		EngineHost.RunSeconds(2);
		Assert.False(silver.CountDownRoot.activeSelf);
		Assert.Equal("战斗冷却: 00:00", silver.CountDownLbl.text);
	}
}

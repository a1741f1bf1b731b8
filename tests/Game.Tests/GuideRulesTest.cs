using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules of a system's guide, in-process, with a release build's SystemAllOpen off: the system unlocks with the
// level its table row names, and from that level the town's showing starts its guide; only the button a step points
// at moves the guide on, the last step saves the guide as passed and a passed guide does not start again; a guide
// triggered while one runs that does not start (no steps in the table) leaves the running guide's steps in place.
public class GuideRulesTest : InProcessTest
{
	readonly bool _systemAllOpen = ConfigManager.Instance.SystemAllOpen;
	GameObject _buttons;

	public override void Dispose()
	{
		ConfigManager.Instance.SystemAllOpen = _systemAllOpen;
		if (_buttons != null)
			UnityEngine.Object.Destroy(_buttons);
		EngineHost.RunFrames(2);
		base.Dispose();
	}

	// a button of the guides with its id, registered as the screens' buttons are
	GuideBtn Button(string name, int id)
	{
		GuideBtn b = EngineHost.CreateObject("GuideRulesButtons/" + name, typeof(GuideBtn)).GetComponent<GuideBtn>();
		_buttons = b.transform.parent.gameObject;
		b.GuideBtnId = id;
		return b;
	}

	// the town shown alone (a screen over it closed)
	static void ShowTown()
	{
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ONLY_SHOW_MAIN.ToString());
		EngineHost.RunFrames(3);
	}

	// logged in with SystemAllOpen off, the guide's buttons of the town (5) and of the silver level (51) registered, and
	// the town shown once: the first showing of the town after the guide battle has its own work
	(GuideBtn town, GuideBtn silver) LoginWithTheGuidesButtons()
	{
		Login();
		ConfigManager.Instance.SystemAllOpen = false;
		GuideBtn town = Button("ResourcesBtn", 5), silver = Button("ResourcesShangJinPanel", 51);
		EngineHost.RunFrames(2);
		ShowTown();
		return (town, silver);
	}

	[Fact]
	public void UnlockStartsTheGuideItsButtonsMoveItOnAndItEndsPassedForGood()
	{
		(GuideBtn town, GuideBtn silver) = LoginWithTheGuidesButtons();
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo;

		// the resource levels open with 1-2 (SystemData: UnlockLevel 2, by the level alone); before, the town's
		// showing starts no guide
		Assert.False(SystemUtil.IsUnlockSystem(SystemType.Resource_FuBen));
		user.StageDic[1] = new StageProgress();
		Assert.False(SystemUtil.IsUnlockSystem(SystemType.Resource_FuBen));
		ShowTown();
		Assert.False(GuideManager.Instance.Guiding);
		user.StageDic[2] = new StageProgress();
		Assert.True(SystemUtil.IsUnlockSystem(SystemType.Resource_FuBen));

		// then it starts guide 5001 at the town's button
		Assert.False(GuideUtil.IsPassGuide(5001));
		ShowTown();
		Assert.True(GuideManager.Instance.Guiding);
		Assert.Equal(5001, GuideManager.Instance.CurGuideId);
		Assert.Same(town, GuideManager.Instance.GuideBtn);
		Assert.Same(town.transform, GuideManager.Instance.FingerObj.transform.parent);

		// a tap on another button does not move it on; the pointed one does, to the silver level's
		silver.OnClickGuideBtn();
		EngineHost.RunFrames(3);
		Assert.Same(town, GuideManager.Instance.GuideBtn);
		town.OnClickGuideBtn();
		EngineHost.RunFrames(3);
		Assert.Same(silver, GuideManager.Instance.GuideBtn);
		Assert.False(GuideUtil.IsPassGuide(5001));

		// the last step's tap ends it, saved as passed
		silver.OnClickGuideBtn();
		EngineHost.RunFrames(3);
		Assert.False(GuideManager.Instance.Guiding);
		Assert.Null(GuideManager.Instance.GuideBtn);
		Assert.Equal(1, PlayerPrefs.GetInt("Guide_5001", 0));

		// a later showing of the town does not start it again
		ShowTown();
		Assert.False(GuideManager.Instance.Guiding);
		Assert.Null(GuideManager.Instance.GuideBtn);
	}

	// a guide triggered while another runs, that does not start (4201, which the town's first showing triggers and
	// which GuideData has no steps for), leaves the running guide's steps: its button still moves it on
	[Fact]
	public void AGuideThatDoesNotStartLeavesTheRunningGuideItsSteps()
	{
		(GuideBtn town, GuideBtn silver) = LoginWithTheGuidesButtons();
		UserInfo user = ProxyUser.Instance.RecLogin.UserInfo;
		user.StageDic[1] = new StageProgress();
		user.StageDic[2] = new StageProgress();
		ShowTown();
		Assert.Equal(5001, GuideManager.Instance.CurGuideId);
		Assert.Same(town, GuideManager.Instance.GuideBtn);

		GuideManager.Instance.TriggerGuide(4201);
		EngineHost.RunFrames(3);
		town.OnClickGuideBtn();
		EngineHost.RunFrames(3);
		Assert.Same(silver, GuideManager.Instance.GuideBtn);
		Assert.Equal(5001, GuideManager.Instance.CurGuideId);
		Assert.False(GuideUtil.IsPassGuide(5001));
		// and its last step still ends it, passed
		silver.OnClickGuideBtn();
		EngineHost.RunFrames(3);
		Assert.False(GuideManager.Instance.Guiding);
		Assert.True(GuideUtil.IsPassGuide(5001));
	}
}

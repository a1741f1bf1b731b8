/*
 * Top-level HUD of the elite stage screen. It initializes the middle and bottom panels across
 * frames, routes broadcast messages to them, and runs the entry flow into a stage. Go checks the
 * unlock rules and stamina, TriggerGo1 checks the passes left, and TriggerGo2 opens the
 * level-ready HUD. Go stores its arguments in fields so that purchase callbacks can resume the
 * flow later.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudEliteLevel : HudBase {

	public EliteLevelMiddlePanel EliteLevelMiddlePanel;

	public EliteLevelBottomPanel EliteLevelBottomPanel;

	public override System.Collections.IEnumerator InitByCoroutine()
	{
		yield return null;
		EliteLevelMiddlePanel.gameObject.SetActive(true);
		EliteLevelBottomPanel.gameObject.SetActive(true);
		EliteLevelMiddlePanel.Init(this);
		EliteLevelBottomPanel.Init(this);

		yield return null;
		
		InitByCoroutineCallback();
	}
	
	/// <summary>
	/// Each registration here has a matching release in ReleaseListener. Keep the two lists in step
	/// so no handler outlives the HUD.
	/// </summary>
	public override void AddListener()
	{
		base.AddListener();
		Broadcast.BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.MOPPING_ELITE_LEVEL_SUCCESS.ToString(), OnMoppedEliteLevel);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), OnPassLevelSuccess);
		EliteLevelBottomPanel.AddListener();
	}
	
	public override void ReleaseListener()
	{
		base.ReleaseListener();
		Broadcast.BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MOPPING_ELITE_LEVEL_SUCCESS.ToString(), OnMoppedEliteLevel);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), OnResetEliteLevelLimit);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), OnPassLevelSuccess);
		EliteLevelBottomPanel.ReleaseListener();
	}

	public void OnMoppedEliteLevel()
	{
		EliteLevelMiddlePanel.OnMoppedEliteLevel();
	}

	//重置关卡次数
	public void OnResetEliteLevelLimit(int levelId)
	{
		foreach (EliteLevelItem item in EliteLevelMiddlePanel.Items)
		{
			if(item._data.Id == levelId)
			{
				item.UpdateUI();
			}
		}
	}

	//通关成功
	public void OnPassLevelSuccess(int levelId)
	{
		foreach (EliteLevelItem item in EliteLevelMiddlePanel.Items)
		{
			if(item._data.Id == levelId)
			{
				item.UpdateUI();
			}
		}
	}
	
	/// <summary>
	/// While the team change HUD is open, closing returns to the stage view instead of closing this
	/// HUD. It is refused if no battle cards are selected.
	/// </summary>
	public override void Invoke_Close()
	{
		if(HudManager.Instance.GetHud(global::HudType.HudChangeMember) != null)
		{
			if(ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count <= 0)
			{
				HudTips.Instance.PlayTip("请至少选择一名侠客出战", 1);
				return;
			}
			HudManager.Instance.CloseHud(global::HudType.HudChangeMember);
			EliteLevelMiddlePanel.gameObject.SetActive(true);
			EliteLevelBottomPanel.gameObject.SetActive(true);
			return;
		}
		base.Invoke_Close();
	}
	
	/// <summary>
	/// Expects at least three entries, and the first three are sent.
	/// </summary>
	public void OnReqChangeMember(List<CardInfo> cardInfos)
	{
		ProxyUser.Instance.ReqSingleChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
	}
	
	private void OnChangeMemberSuccess()
	{
		HudManager.Instance.CloseHud(global::HudType.HudChangeMember);
		EliteLevelMiddlePanel.gameObject.SetActive(true);
		EliteLevelBottomPanel.gameObject.SetActive(true);
	}

	NewLevelData _goLevelData;
	int _goLeftTimes;
	/// <summary>
	/// The checks run in order. First, the stage must have progress, be the next elite stage, or be
	/// opened by the config's unlock-all flag. Next comes the UnlockElite requirement, then
	/// stamina. When stamina is short, UseTiLi opens a purchase prompt with TriggerGo1 as its
	/// callback, and Go returns.
	/// </summary>
	public void Go(NewLevelData levelData, int leftTimes = 0)
	{
		_goLevelData = levelData;
		_goLeftTimes = leftTimes;
		
		//--检查前置关卡
		if(!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(levelData.Id)
		   && ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel) != levelData.Id
		   && !ConfigManager.Instance.UnlockAllLevel)
		{
			HudTips.Instance.PlayTip("前置关卡未通关", 1);
			return;
		}
		//--检查解锁关卡
		string []otherStageID = Util.GetStringArrayFromString(levelData.UnlockElite);
		
		if(otherStageID != null && otherStageID.Length>1)
		{
			if(!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(int.Parse(otherStageID[0])))
			{
				HudTips.Instance.PlayTip(otherStageID[1], 1);
				return;
			}
		}
		if(!EliteLevelBottomPanel.TiLi_Display.UseTiLi(TriggerGo1))
		{
			return;
		}
		TriggerGo1();
	}

	/// <summary>
	/// With no passes left, opens the per-stage refresh prompt, which continues to TriggerGo2
	/// through its callback.
	/// </summary>
	void TriggerGo1()
	{
		if(_goLeftTimes <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			tips.SetData(VipRefreshType.EliteBattleRefresh,
			             _goLevelData.Id.ToString(),
			             null,
			             TriggerGo2, null);
			return;
		}
		TriggerGo2();
	}

	void TriggerGo2()
	{
		// Records this HUD as the screen to return to after battle, then passes the stored passes
		// and stage id to the level-ready HUD.
		GameRunningData.Instance.BattleToMainHud = HudType.HudEliteLevel;
		HudLevelReady go = HudManager.Instance.OpenHud(HudType.HudLevelReady, false) as HudLevelReady;
		if(go != null)
		{
			go.MopLeftNum = _goLeftTimes;
			go.SetData(_goLevelData.Id);
		}
	}
}

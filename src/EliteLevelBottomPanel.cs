/*
 * Holds the bottom-bar actions of the elite stage screen: sweep, go and the switch to team change.
 * Init must run before any action, because each action reads the centered card through the owning
 * HudEliteLevel's middle panel.
 */
using UnityEngine;

public class EliteLevelBottomPanel : MonoBehaviour 
{
	public EliteCountPanel EliteCountPanel;
	private HudEliteLevel _manager;
	public TiLi_Display TiLi_Display;
	public void Init(HudEliteLevel manager)
	{
		_manager = manager;
		EliteCountPanel.Init();
	}

	public void AddListener()
	{
		TiLi_Display.AddListener();
		EliteCountPanel.AddListener();
	}
	public void ReleaseListener()
	{
		TiLi_Display.ReleaseListener();
		EliteCountPanel.ReleaseListener();
	}

	/// <summary>
	/// The checks run in order and stop at the first failure: a card is selected, the VIP level
	/// allows sweeping, the extra UnlockElite stage is cleared, this stage has three stars, the
	/// daily elite count is positive, the card has passes left and the bag has space. Only then
	/// does the card start sweeping.
	/// </summary>
	public void Invoke_Mop()
	{
		if(_manager.EliteLevelMiddlePanel.CurrEliteLevelItem == null)
			return;
		int vipOpenLevel = 0;
		//检查VIP等级
		if (!ProxyVip.Instance.CheckFuncOpen(FuncType.EliteLevelMop, out vipOpenLevel))
		{
			HudTips.Instance.PlayTip(string.Format("vip等级不足，请提升至vip{0}", vipOpenLevel.ToString()), 1);
			return;
		}
		NewLevelData data = _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data;
		
		// UnlockElite splits into a stage id and a tip text. The check needs both entries, so a
		// missing or single-entry value skips it. int.Parse throws if the first entry is not a
		// number.
		string[] otherStageID = Util.GetStringArrayFromString(data.UnlockElite);

		if(otherStageID != null && otherStageID.Length>1)
		{
			if(!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(int.Parse(otherStageID[0])))
			{
				HudTips.Instance.PlayTip(otherStageID[1], 1);
				return;
			}
		}
		if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(data.Id)
		    || (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(data.Id) && ProxyUser.Instance.RecLogin.UserInfo.StageDic[data.Id].StarCount < 3))
		{
			HudTips.Instance.PlayTip("关卡三星通关才能扫荡", 1);
			return;
		}
		if (ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			tips.SetData(VipRefreshType.EliteDailyCount);
			return;
		}
		
		if(_manager.EliteLevelMiddlePanel.CurrEliteLevelItem.LeftTimes <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			// Passing Invoke_Mop as the callback reruns the whole chain of checks once the passes
			// are refreshed.
			tips.SetData(VipRefreshType.EliteBattleRefresh,
			             _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data.Id.ToString(),
			             null,
			             Invoke_Mop, null);
			return;
		}

		if(Singleton<ProxyBag>.Instance.CheckBagFull())
		{
			return;
		}
		
		_manager.EliteLevelMiddlePanel.CurrEliteLevelItem.Invoke_Mopping();
	}
	
	/// <summary>
	/// Uses the same count check as the card's Invoke_Go and retries itself after a purchase.
	/// </summary>
	public void Invoke_Go()
	{
		if(_manager.EliteLevelMiddlePanel.CurrEliteLevelItem == null)
			return;
		if (ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			tips.SetData(VipRefreshType.EliteDailyCount, string.Empty, null, Invoke_Go);
			return;
		}
		NewLevelData data = _manager.EliteLevelMiddlePanel.CurrEliteLevelItem._data;
		_manager.Go(data, _manager.EliteLevelMiddlePanel.CurrEliteLevelItem.LeftTimes);
	}

	/// <summary>
	/// Hides both panels before opening the team change HUD. HudEliteLevel shows them again when
	/// that HUD closes or the change succeeds.
	/// </summary>
	public void OpenBattleReadyRightPanel()
	{
		_manager.EliteLevelMiddlePanel.gameObject.SetActive(false);
		_manager.EliteLevelBottomPanel.gameObject.SetActive(false);
		HudChangeMember hud = HudManager.Instance.OpenHud(HudType.HudChangeMember, false) as HudChangeMember;
		hud.SetData(ProxyUser.Instance.SortLevelCardInfos(), HudType.HudEliteLevel);
		
		if(hud != null)
		{
			HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
		}
	}
}

/*
 * Coordinates the martial-arts screen. It builds a map from skill id to level, feeds it to the
 * left list, middle detail and bottom totals panels, and keeps the current selection in
 * _curSelect. Broadcast messages drive the refreshes: selection, material changes, level and step
 * upgrades, equip changes, purchases and server control. Each upgrade or step handler rebuilds the
 * map, reselects and then plays sounds and effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Broadcast;

public class HudWuXue : HudBase
{
	public WuXueLeftPanel WuXueLeftPanel;
	public WuXueMiddlePanel WuXueMiddlePanel;
	public WuXueBottomPanel WuXueBottomPanel;
	public WuXueSettingPanel WuXueSettingPanel;
	/// <summary>
	/// Key is a skill id and value is its level. Ids sharing the same value of id/100 form one
	/// group, and the map holds one id per group.
	/// </summary>
	private Dictionary<int, int> _allWuGongDatas;
	private int _curSelect;

	public Dictionary<int, int> AllWuGongDatas { get { return _allWuGongDatas; } }

	/// <summary>
	/// Frames are yielded between stages. The left panel must be initialised and sorted before its
	/// first item can supply the starting selection.
	/// </summary>
	public override IEnumerator InitByCoroutine()
	{
		yield return null;
		_allWuGongDatas = new Dictionary<int, int>();
		WuXueLeftPanel.Init(this);
		WuXueMiddlePanel.Init(this);
		WuXueBottomPanel.Init(this);
		yield return null;
		SetData();

		yield return null;
		// The left panel has already sorted its items in Init, so this is the first item in its
		// sorted order.
		_curSelect = WuXueLeftPanel.WuXueItems[0].WuGongData.Id;
		OnSelectWuXue(_curSelect);
		WuXueLeftPanel.Reposition();

		yield return null;
		InitByCoroutineCallback();
	}

	public override void AddListener()
	{
		base.AddListener();
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXue);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshMaterial);
		BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevelSuccess);
		BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), OnStepLevelSuccess);
		BroadcastMsg.Instance.AddListener(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString(), OnChangeWuGong);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString(), OnReqingWuXueFastMaxLv);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString(), OnReqingWuXueFastMaxStep);
		BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
	}

	/// <summary>
	/// Each release must mirror an add in AddListener with the same message and delegate.
	/// </summary>
	public override void ReleaseListener()
	{
		base.ReleaseListener();
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXue);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshMaterial);
		BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevelSuccess);
		BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), OnStepLevelSuccess);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString(), OnChangeWuGong);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQING_WUXUE_FAST_MAX_LV.ToString(), OnReqingWuXueFastMaxLv);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQING_WUXUE_FAST_MAX_STEP.ToString(), OnReqingWuXueFastMaxStep);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
	}

	/// <summary>
	/// For each configured skill, the first owned skill in the same group supplies the key and
	/// level. If none is owned, the configured id is stored with level 1. Example: config 301 and
	/// owned 305 at level 7 give map[305] = 7.
	/// </summary>
	private void SetData()
	{
		_allWuGongDatas = new Dictionary<int, int>();
		foreach (var item in DataManager.WuGongDataDict)
		{
			bool hasWuGong = false;
			foreach (var wugong in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
			{
				if (wugong.Key / 100 == item.Key / 100)
				{
					if(!_allWuGongDatas.ContainsKey(wugong.Key))
					{
						 _allWuGongDatas.Add(wugong.Key, (int)wugong.Value); 
					}
					_allWuGongDatas[wugong.Key] = (int)wugong.Value;
					hasWuGong = true;
					break;
				}
			}
			if(!hasWuGong)
			{
				if(!_allWuGongDatas.ContainsKey(item.Key))
				{
					_allWuGongDatas.Add(item.Key, 1);
				}
				_allWuGongDatas[item.Key] = 1;
			}
		}

		// Totals are recalculated every time the map is rebuilt.
		WuXueBottomPanel.UpdateUI();
	}

	public void OnRefreshMaterial()
	{
		SetData();
		OnSelectWuXue(_curSelect);
	}

	/// <summary>
	/// The one-key flag picks both the sound and the effect variant.
	/// </summary>
	public void OnUpgradeLevelSuccess(bool _isOneKey)
	{
		SetData();
		WuXueMiddlePanel.WuXueIconUpdateUI();
		OnSelectWuXue(_curSelect);
		if(!_isOneKey)
		{
			AudioManager.PlaySound(AudioManager.UpgradePath);
		}
		else
		{
			AudioManager.PlaySound(AudioManager.YiJianUpgradePath);
		}
		WuXueMiddlePanel.PlayUpgradeFx(_isOneKey);
		UpdateTotalAddValue();
	}

	public void OnStepLevelSuccess(bool _isOneKey)
	{
		SetData();
		WuXueMiddlePanel.WuXueIconUpdateUI();
		OnSelectWuXue(_curSelect);
		if(!_isOneKey)
		{
			AudioManager.PlaySound(AudioManager.StepPath);
		}
		else
		{
			AudioManager.PlaySound(AudioManager.YiJianStepPath);
		}
		// Step changes can change the sort order, so the list is sorted again and the middle panel
		// is refreshed with the current level.
		WuXueLeftPanel.Sort();
		WuXueMiddlePanel.SetData(_curSelect, _allWuGongDatas[_curSelect]);
		WuXueMiddlePanel.PlayStepFx(_isOneKey);
		UpdateTotalAddValue();
	}

	/// <summary>
	/// Only plays the effect; the bottom values were already refreshed by SetData.
	/// </summary>
	public void UpdateTotalAddValue()
	{
		WuXueBottomPanel.PlayImprovementFx();
	}

	public void OpenSettingPanel()
	{
		// Activated before Init so the panel's own setup runs on an active object.
		WuXueSettingPanel.gameObject.SetActive(true);
		WuXueSettingPanel.Init(this);
	}

	/// <summary>
	/// Maps any id to the stored id of its group, so after SetData rebuilds the map with a
	/// different id in that group, the selection follows it. Example: 301 selects 305 when the map
	/// holds 305. If no group matches, the previous _curSelect is kept.
	/// </summary>
	public void OnSelectWuXue(int wuGongId)
	{
		foreach (var item in _allWuGongDatas)
		{
			if (wuGongId / 100 * 100 == item.Key / 100 * 100)
			{
				_curSelect = item.Key;
				break;
			}
		}
		WuXueLeftPanel.OnSelectWuXue(_curSelect);
		WuXueMiddlePanel.SetData(_curSelect, _allWuGongDatas[_curSelect]);
	}

	private void OnChangeWuGong()
	{
		AudioManager.PlaySound(AudioManager.ChangePlayerPath);
		WuXueSettingPanel.UpdateUI();
		WuXueLeftPanel.UpdateUI();
	}

	private void OnReqingWuXueFastMaxLv()
	{
		WuXueMiddlePanel.WuXueUpgradePanel.ReqingWuGongFastMaxLv();
	}

	private void OnReqingWuXueFastMaxStep()
	{
		WuXueMiddlePanel.WuXueStepPanel.ReqingWuGongFastMaxStep();
	}

	private void OnBuySuccess()
	{
		WuXueMiddlePanel.WuXueUpgradePanel.OnBuySuccess();
		WuXueMiddlePanel.WuXueStepPanel.OnBuySuccess();
	}

	private void OnServerControlSuccess()
	{
		WuXueMiddlePanel.WuXueUpgradePanel.OnServerControl();
		WuXueMiddlePanel.WuXueStepPanel.OnServerControl();
	}
}

/*
 * Drives one inlay slot for soul stones, identified by a system type, a sub type and an index
 * given to Init. SetData resolves a stone id against the user's inlaid stones, derives its config
 * and item data, and UpdateUI then shows one of three states: empty and unlocked, empty and
 * locked, or filled. ChangeItemInfo draws a filled slot either at once or through a timed swap
 * effect driven by Invoke, and the pending timers are cancelled whenever new data arrives.
 * TriggerXiangQian fills an empty slot or replaces a lower-level stone with the best available
 * one, and a click on an empty slot with no stone opens a fast-buy panel whose success callback
 * refreshes the owning panel's active view.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiangQianItem : MonoBehaviour
{
	#region 属性

	public UI2DSprite IconSprite;

	public UI2DSprite FrameSprite;

	public UILabel CanXiangQianFlag;

	public UILabel NameLbl;

	public RedPoint RedPoint;

	/// <summary>
	/// Read-only view of the stone config that SetData derived; null or id 0 when the slot is
	/// empty.
	/// </summary>
	public HunShiData HunShiData
	{
		get { return _hunShiData; }
	}

	public HunShiInfo HunShiInfo
	{
		get { return _hunShiInfo; }
	}

	#endregion

	#region 私有

	private NewItemData _newItemData;
	private HunShiData _hunShiData;
	private HunShiType _hunShiType;
	private HunShiInfo _hunShiInfo;
	/// <summary>
	/// Id of the stone drawn last, compared in ChangeItemInfo to decide whether to play the swap
	/// effect; empty states reset it to 0.
	/// </summary>
	private int _oldHunShiInfoId;
	private string _xinagQianNameTip;
	private bool _hasEmptyHunShi;
	private SystemType _systemType;
	private int _smallSystemType;
	private int _index;
	private XiangQianContentPanel _manager;
	private NewItemData _buyItemData;

	#endregion
	
	/// <summary>
	/// Must run before SetData or any click, because the UI and trigger paths read _manager and the
	/// slot key fields.
	/// </summary>
	public void Init(XiangQianContentPanel manager, SystemType systemType, int smallSystemType, int index)
	{
		_manager = manager;
		_systemType = systemType;
		_smallSystemType = smallSystemType;
		_index = index;
	}

	/// <summary>
	/// _newItemData is left null when no stone config exists, so UpdateUI only reads it on the
	/// filled path.
	/// </summary>
	private void SetData(HunShiInfo hunShiInfo, string xiangQianNameTip, bool startOpen = true)
	{
		_hunShiInfo = hunShiInfo;
		_xinagQianNameTip = xiangQianNameTip;
		_hasEmptyHunShi = _hunShiInfo == null || _hunShiInfo.Id == 0;
		_hunShiData = DataManager.GetHunShiDataByHunShiInfo(_hunShiInfo);
		if (_hunShiData != null && _hunShiData.Id != 0)
		{
			_newItemData = DataManager.NewItemData.GetObject(_hunShiData.ItemId);
		}
		else
		{
			_newItemData = null;
		}
		UpdateUI(startOpen);
	}

	public void SetData(int hunShiId, string xiangQianNameTip, bool startOpen = true)
	{
		// Pending swap timers from an earlier call are cancelled so a late _changeItemInfo cannot
		// draw a stone that is no longer here.
		CancelInvoke("_closeChangeEffect");
		CancelInvoke("_changeItemInfo");
		HunShiInfo hunShiInfo = null;
		// An id of 0, or one missing from UsedHunShiInfos, leaves hunShiInfo null, and the slot is
		// treated as empty.
		if (hunShiId != 0 && ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.ContainsKey(hunShiId))
		{
			hunShiInfo = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[hunShiId];
		}
		SetData(hunShiInfo, xiangQianNameTip, startOpen);
	}

	private void UpdateUI(bool startOpen = true)
	{
		ChangeEffectObj.SetActive(false);
		// Empty and unlocked: a green hint text, with the optional name tip on a second line,
		// replaces the icon.
		if (_hasEmptyHunShi && _manager.Unlock)
		{
			CanXiangQianFlag.gameObject.SetActive(true);
			if (!string.IsNullOrEmpty(_xinagQianNameTip))
			{
				CanXiangQianFlag.text = "[5bd201]可刻印\n" + _xinagQianNameTip + "[-]";
			}
			else
			{
				CanXiangQianFlag.text = "[5bd201]可刻印[-]";
			}
			NameLbl.text = string.Empty;
			IconSprite.sprite2D = null;
			FrameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/CIRCLE_QUALITY_WHITE");
			_oldHunShiInfoId = 0;
			UpdateRedPointDisplay();
			ChangeEffectObj.SetActive(false);
			EffectObj.SetActive(false);
		}
		else if (_hasEmptyHunShi && !_manager.Unlock)
		{
			// Empty and locked: a grey hint text names the unlock requirement from the manager.
			CanXiangQianFlag.gameObject.SetActive(true);
			CanXiangQianFlag.text = "[c7c7c7]需解锁\n" + _manager.SmallSsytemTypeStr + "[-]";
			NameLbl.text = string.Empty;
			IconSprite.sprite2D = null;
			FrameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures +"/$Goods/CIRCLE_QUALITY_WHITE");
			_oldHunShiInfoId = 0;
			UpdateRedPointDisplay();
			ChangeEffectObj.SetActive(false);
			EffectObj.SetActive(false);
		}
		else
		{
			CanXiangQianFlag.gameObject.SetActive(false);
			// ChangeItemInfo runs before _oldHunShiInfoId is updated, so it still compares against
			// the previously drawn stone.
			ChangeItemInfo(startOpen);
			NameLbl.text = _hunShiData.Level + "级" + _newItemData.Name;
			NameLbl.color = Common.GetQualityColor((QUALITY_EMUM) _newItemData.ItemQuality);
			_oldHunShiInfoId = _hunShiInfo.Id;
		}
	}

	public void Invoke_Click()
	{
		if (!_manager.Unlock)
		{
			return;
		}
		// When no inlay request was started, the click is forwarded to the owning panel with the
		// current stone, which may be null.
		if (!TriggerXiangQian(true))
		{
			_manager.Manager.OnClickXiangQianItem(_hunShiInfo);
		}
	}

	public bool TriggerXiangQian(bool click = false)
	{
		if (_hasEmptyHunShi && _manager.Unlock)
		{
			// Empty, unlocked slot: if any stone fits this slot, an inlay request is sent and its
			// result is returned.
			HunShiInfo bestHunShiInfo = ProxyUser.Instance.PxHunShi.GetBestHunShiInfo(_systemType, _smallSystemType, _index);
			if (bestHunShiInfo != null)
			{
				// 刻印
				return ProxyUser.Instance.PxHunShi.ReqXiangQian(_systemType, _smallSystemType, _index, true, null);
			}
			//没有可刻印的魂石
			if (click)
			{
				int itemId = 0;
				_hunShiType = DataManager.GetHunShiTypeByXiangQian(_systemType, _smallSystemType, _index);
				// The purchasable item is looked up from the slot's stone type with a fixed second
				// argument of 2, and the purchase dialog offers 10 of it.
				itemId = DataManager.GetItemIdByHunShiData(_hunShiType, 2);
				_buyItemData = DataManager.GetItemInfo(itemId);
				var hud = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
				hud.SetData(
					itemId,
					SourceGetChineseType.魂石,
					SourceUseChineseType.魂石购买,
					10,  //购买数量
					"魂石",
					BuySuccessCallback,
					1,
					SystemType.XiangQian,
					1,
					-1,
					true
				);
				return false;
			}
		}
		else if (!_hasEmptyHunShi && _manager.Unlock && !click)
		{
			// Filled slot, only on the non-click path: a better stone replaces the current one,
			// e.g. current level 3 and best level 5 leads to an unpick and then an inlay.
			HunShiInfo bestHunShiInfo = ProxyUser.Instance.PxHunShi.GetBestHunShiInfo(_systemType, _smallSystemType, _index);
			
			HunShiData compareData = null;
			if (bestHunShiInfo != null) 
			{
				compareData = DataManager.GetHunShiDataByHunShiInfo(bestHunShiInfo);
			}
            if (compareData != null && _hunShiData.Level < compareData.Level)
			{
				ProxyUser.Instance.PxHunShi.ReqUnPick(_hunShiInfo.Id);
				// 刻印
				return ProxyUser.Instance.PxHunShi.ReqXiangQian(_systemType, _smallSystemType, _index, true, null);
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// After a purchase, the view that is active is refreshed so the new stone appears: the combine
	/// bag, the selected equipment, or the selected martial skill.
	/// </summary>
	private void BuySuccessCallback()
	{
		//如果在组合面板里面
		if (_manager.Manager.XiangQianCombinePanel.gameObject.activeSelf)
		{
			_manager.Manager.XiangQianBagPanel.SetData(new List<HunShiType>() { _hunShiType }, false, "放入魂石");
		}
		else if (_manager.Manager.CurXiangQianSystemType == SystemType.EquipSystem)
		{
			if (_manager.Manager.XiangQianEquipPanel.SelectXiangQianEquipItem != null)
			{
				_manager.Manager.XiangQianEquipPanel.OnSelectEquipItem(
					_manager.Manager.XiangQianEquipPanel.SelectXiangQianEquipItem);
			}
		}
		else if (_manager.Manager.CurXiangQianSystemType == SystemType.WuXueSystem)
		{
			if (_manager.Manager.XiangQianWuxuePanel.SelectWugongID != 0)
			{
				_manager.Manager.XiangQianWuxuePanel.OnSelectWuXueItem(_manager.Manager.XiangQianWuxuePanel.SelectWugongID);
			}
		}

		// Records the purchase as an analytics event using the bought item's name.
		CollectInfoManager.TalkingDataEvent(TalkingDataEvent.BuyHunShi, _buyItemData.Name, string.Empty,
			string.Empty);
	}
	
	public void ChangeItemInfo(bool startOpen = true)
	{
		//表示没有魂石了
		if (_hunShiInfo == null || _hunShiInfo.Id == 0)
		{
			IconSprite.sprite2D = null;
			FrameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures +"/$Goods/CIRCLE_QUALITY_WHITE");
			ChangeEffectObj.SetActive(false);
			EffectObj.SetActive(false);
			UpdateRedPointDisplay();
			return;
		}
		// The same stone as last time is redrawn at once with no swap effect.
		if (_hunShiInfo.Id == _oldHunShiInfoId)
		{
			_changeItemInfo();
			UpdateRedPointDisplay();
			return;
		}
		// With startOpen false the slot is cleared, the effect is shown, the icon is swapped after
		// 0.22 s and the effect is hidden after 0.8 s.
		if (startOpen)
		{
			ChangeEffectObj.SetActive(false);
			_changeItemInfo();
		}
		else
		{
			IconSprite.sprite2D = null;
			FrameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures +"/$Goods/CIRCLE_QUALITY_WHITE");
			ChangeEffectObj.SetActive(true);
			CancelInvoke("_changeItemInfo");
			CancelInvoke("_closeChangeEffect");
			Invoke("_changeItemInfo", 0.22f);
			Invoke("_closeChangeEffect", 0.8f);
		}
	}

	private void _closeChangeEffect()
	{
		ChangeEffectObj.SetActive(false);
	}

	private void _changeItemInfo()
	{
		UpdateRedPointDisplay();
		EffectObj.SetActive(true);
		IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _newItemData.IconName);
		// The frame path is CIRCLE_ followed by the quality enum name, unlike the plain quality
		// name used for item backgrounds.
		FrameSprite.sprite2D = Common.GetSpriteFromResources( ResourceType.Textures + "/$Goods/CIRCLE_" + ((QUALITY_EMUM)_newItemData.ItemQuality));
	}

	/// <summary>
	/// The red point is keyed by system, sub type, index and stone id, with 0 standing for an empty
	/// slot.
	/// </summary>
	public void UpdateRedPointDisplay()
	{
		RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.镶嵌_格子, (int)_systemType, _smallSystemType, _index,
			_hunShiInfo != null ? _hunShiInfo.Id : 0);
	}

	#region 特效

	public GameObject ChangeEffectObj;
	public GameObject EffectObj;

	#endregion
}

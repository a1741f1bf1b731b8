/*
 * Shows one unequipped soul stone's icon, quality frame, level and name, up to two stat bonuses
 * and its experience, then routes the player's choice to the owning HudXiangQian or straight to
 * the server proxy. Init stores the manager and hides the panel, and OpenPanel loads the stone's
 * table data before UpdateUI draws from it. The HunShiState passed to OpenPanel decides which
 * button group is shown and what Invoke_FangRuXieXia does. Invoke_XiangQian picks an inlay slot
 * from the user's slot table, and Invoke_FastHeCheng hands the stone's Exp to the fast-combine
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HunShiDetailPanel : MonoBehaviour {
	private UnequipedHunshiInfo _hunShiInfo;
	private HunShiData				_hunShiData;
	private NewItemData				_itemData;
	private HunShiState				_state;
	private HudXiangQian			_manager;

	/// <summary>
	/// Holds only the nonzero bonuses, so its count decides how many of the two icon slots UpdateUI
	/// fills.
	/// </summary>
	private Dictionary<int, int>	_attributions		= new Dictionary<int, int>();
	public GameObject				XiangQianBtns;
	public GameObject				HeChengBtns;
	public UILabel					HandHeChengBtnLbl;
	public UI2DSprite				IconSprite;
	public UI2DSprite				KuangSprite;
	public UILabel					Name;
	public PanelEffect				PanelEffect;
	public UI2DSprite				Attribution1;
	public UI2DSprite				Attribution2;
	public UILabel					Attrib1Lbl;
	public UILabel					Attrib2Lbl;
	public UILabel					ExpLbl;

	public List<Sprite>			LANSALIXSprites;

	private List<Sprite>			_attribSprites;
	private List<int>				_attribValues;
	
	/// <summary>
	/// Must run before any button handler, since they all call through _manager.
	/// </summary>
	public void Init(HudXiangQian manager) {
		_manager = manager;
		ClosePanel();
	}

	/// <summary>
	/// The table data must be loaded here before UpdateUI, which reads _hunShiData and _itemData.
	/// </summary>
	public void OpenPanel(UnequipedHunshiInfo hunShiInfo, HunShiState state) {
		this.gameObject.SetActive(true);
		this.PanelEffect.Do(.0f, false, null, true, false);
		_hunShiInfo		= hunShiInfo;
		_hunShiData		= DataManager.GetHunShiDataByHunShiInfo(_hunShiInfo);
		_itemData		= DataManager.GetItemInfo(_hunShiData.ItemId);
		_state			= state;
		UpdateUI();
	}

	public void ClosePanel() {
		this.gameObject.SetActive(false);
	}

	private void UpdateUI() {
		// Use and CanFangRu show the same button group and differ only in the label text;
		// CanXiangQian shows the other group.
		if (_state == HunShiState.Use) {
			XiangQianBtns.SetActive(false);
			HeChengBtns.SetActive(true);
			HandHeChengBtnLbl.text = "卸下";
		}
		else if (_state == HunShiState.CanFangRu) {
			XiangQianBtns.SetActive(false);
			HeChengBtns.SetActive(true);
			HandHeChengBtnLbl.text = "放入";
		}
		else if (_state == HunShiState.CanXiangQian) {
			XiangQianBtns.SetActive(true);
			HeChengBtns.SetActive(false);
		}

		IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _itemData.IconName);
		KuangSprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_itemData.ItemQuality);
		Name.text	= _hunShiData.Level + "级" + _itemData.Name;

		// Keys 0, 1 and 2 index LANSALIXSprites as attack, defence and health, so that list needs at
		// least three sprites.
		_attributions.Clear();
		if (_hunShiData.AddAttack != 0) {
			_attributions.Add(0, _hunShiData.AddAttack);
		}
		if (_hunShiData.AddDefence != 0) {
			_attributions.Add(1, _hunShiData.AddDefence);
		}
		if (_hunShiData.AddHealth != 0) {
			_attributions.Add(2, _hunShiData.AddHealth);
		}
		_attribSprites	= new List<Sprite>();
		_attribValues	= new List<int>();
		foreach (KeyValuePair<int, int> item in _attributions) {
			_attribSprites.Add(LANSALIXSprites[item.Key]);
			_attribValues.Add(item.Value);
		}

		// With two bonuses the second slot is shown again, because a previous opening with one
		// bonus may have hidden it.
		if (_attributions.Count == 1) {
			Attribution1.sprite2D	= _attribSprites[0];
			Attrib1Lbl.text			= "+" + _attribValues[0].ToString();
			Attribution2.gameObject.SetActive(false);
			Attrib2Lbl.gameObject.SetActive(false);
		}
		else if (_attributions.Count == 2) {
			Attribution2.gameObject.SetActive(true);
			Attrib2Lbl.gameObject.SetActive(true);
			Attribution1.sprite2D	= _attribSprites[0];
			Attrib1Lbl.text			= "+" + _attribValues[0].ToString();
			Attribution2.sprite2D	= _attribSprites[1];
			Attrib2Lbl.text			= "+" + _attribValues[1].ToString();
		}

		// The required Exp is read from the record whose Id is one higher; at max level it is 0.
		// Example: Id 12 at level 3 with max 5 reads record 13, so Exp 120 against 300 shows
		// "120/300".
		int nextExp	= _hunShiData.Level < DataManager.GetHunShiMaxLevelByType(_hunShiInfo.Type) ? Ex.GetObject(DataManager.HunShiData, _hunShiData.Id + 1).Exp : 0;
		ExpLbl.text	= _hunShiInfo.Exp.ToString() + "/" + nextExp.ToString();
	}

	#region btns
	/// <summary>
	/// The panel closes first, then the state decides the manager call; CanXiangQian does nothing
	/// here.
	/// </summary>
	public void Invoke_FangRuXieXia() {
		ClosePanel();
		if (_state == HunShiState.CanFangRu) {
			_manager.OnFangRuHeCheng(_hunShiInfo, true, -1);
		}
		else if (_state == HunShiState.Use) {
			_manager.OnXieXiaHeCheng(_hunShiInfo);
		}
	}

	public void Invoke_XiangQian() {
		if(!_manager.UnlockXiangQian())
        {
			ClosePanel();
			return;
		}

		// Any system type other than the two below leaves this fresh, empty dictionary.
		Dictionary<int, List<int>> xiangQianInfo = new Dictionary<int, List<int>>();
		if (_manager.CurXiangQianSystemType == SystemType.EquipSystem) {
			xiangQianInfo	= ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.EquipXiangQianDic;
		}
		else if (_manager.CurXiangQianSystemType == SystemType.WuXueSystem) {
			xiangQianInfo	= ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.WuGongXiangQianDic;
		}
		int pos		= 0;
		// When a user table was picked, this writes the empty list into it, so the indexed lookups
		// below cannot throw.
		if (!xiangQianInfo.ContainsKey( _manager.CurXiangQianSmallSystemType)) {
			xiangQianInfo.Add( _manager.CurXiangQianSmallSystemType, new List<int>());
		}
		bool canPut = false;
		List<HunShiType> hunShiTypes = DataManager.GetHunShiTypes(_manager.CurXiangQianSystemType, _manager.CurXiangQianSmallSystemType);
		// First pass takes the first slot whose type matches and that is empty, either past the
		// list's end or holding 0.
		for (int i = 0; i < hunShiTypes.Count; i++) {
			if ( xiangQianInfo[ _manager.CurXiangQianSmallSystemType].Count <= i || xiangQianInfo[ _manager.CurXiangQianSmallSystemType][i] == 0) {
				if (hunShiTypes[i] == _hunShiInfo.Type) {
					pos		= i;
					canPut	= true;
					break;
				}
			}
		}

		// Second pass takes the first filled matching slot whose stone has less Exp. Example: slot
		// 1 holds 80 Exp and this stone has 120, so pos is 1 and ReqUnPick for the old stone is
		// sent before ReqXiangQian.
		if (!canPut) {
			for (int i = 0; i < hunShiTypes.Count; i++) {
				if (xiangQianInfo[_manager.CurXiangQianSmallSystemType].Count > i && xiangQianInfo[_manager.CurXiangQianSmallSystemType][i] != 0 && hunShiTypes[i] == _hunShiInfo.Type) {
					HunShiInfo hunShiInfo = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[xiangQianInfo[_manager.CurXiangQianSmallSystemType][i]];
					if (hunShiInfo.Exp < _hunShiInfo.Exp) {
						pos = i;
						ProxyUser.Instance.PxHunShi.ReqUnPick(hunShiInfo.Id);
						canPut = true;
						break;
					}
				}
			}
			// Every matching slot holds a stone with at least as much Exp, so only a tip is shown
			// and the panel stays open.
			if (!canPut) {
				HudTips.Instance.PlayTip("已经刻印更高级的魂石", 1f, 0f, false, null);
				return;
			}
		}

		ProxyUser.Instance.PxHunShi.ReqXiangQian(_manager.CurXiangQianSystemType, _manager.CurXiangQianSmallSystemType, pos, false, _hunShiInfo);
		ClosePanel();
	}

	/// <summary>
	/// OpenPanel runs before SetData; the target is the combine panel's HunShiInfo and this stone's
	/// Exp selects which unused stones serve as material.
	/// </summary>
	public void Invoke_FastHeCheng() {
		ClosePanel();
		_manager.XiangQianCombinePanel.HunShiFastCombinePanel.OpenPanel();
		_manager.XiangQianCombinePanel.HunShiFastCombinePanel.SetData(_manager.XiangQianCombinePanel.HunShiInfo, _hunShiInfo.Exp);
	}

	public void Invoke_Close() {
		ClosePanel();
	}

	#endregion
}

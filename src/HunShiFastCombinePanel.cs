/*
 * Lets the player choose how many unused soul stones of one Exp value to feed into a target stone
 * and sends that combine request. SetData fixes the target, the material Exp and the available
 * count, and UpdateUI previews the resulting Exp on two sliders. Each button handler changes
 * _count, mirrors it into usedMatMap through setMaterial, then redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public class HunShiFastCombinePanel : MonoBehaviour {
	public UILabel						CountLbl;
	public UILabel						ExpLbl;
	public UILabel						MultiMinusLbl;
	public UILabel						MultiAddLbl;
	public UI2DSprite					Icon;
	public UI2DSprite					Frame;
	public PanelEffect					PanelEffect;

	private NewItemData					_itemData;
	private HunShiData					_hunShiData;
	private HunShiInfo					_targetHunShiInfo;

	private int							_curExp;
	private int							_maxExp;
	private int							_maxCount;

	/// <summary>
	/// Number of material stones chosen; the handlers keep it between 0 and _maxCount.
	/// </summary>
	private int							_count				= 1;
	private KeyValuePair<int, int>		allMatKV;
	/// <summary>
	/// Maps material Exp to count and only ever holds one entry, the key of allMatKV.
	/// </summary>
	private IDictionary<int, int>		usedMatMap			= new Dictionary<int, int>();
	private int							_multiNum			= 10;
	public UISlider						BaseSlider;
	public UISlider						AddSlider;

	public void OpenPanel() {
		this.gameObject.SetActive(true);
		this.PanelEffect.Do(.0f, false, null, true, false);
	}

	public void SetData(HunShiInfo target, int exp) {
		_targetHunShiInfo	= target;
		_count				= 1;
		_hunShiData			= DataManager.GetHunShiDataByHunShiInfo(_targetHunShiInfo);
		_itemData			= DataManager.GetItemInfo(_hunShiData.ItemId);

		usedMatMap.Clear();
		// Indexed by stone type then Exp, this gives how many unused stones match; a missing key
		// makes the Dictionary indexer throw KeyNotFoundException.
		_maxCount			= ProxyUser.Instance.RecLogin.UserInfo.UnUsedHunShiInfosDic[_targetHunShiInfo.Type][exp];
		allMatKV			= new KeyValuePair<int, int>(exp, _maxCount);
		setMaterial(_count);
		UpdateUI();
	}

	private void UpdateUI() {
		Icon.sprite2D	= Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _itemData.IconName);
		Frame.sprite2D	= Common.GetItemQualityKuang((QUALITY_EMUM)_itemData.ItemQuality);
		// Example: target Exp 50 plus 3 stones of 20 gives 110; with _maxExp 200 the add slider
		// shows 0.55.
		_curExp			= _targetHunShiInfo.Exp + _count * allMatKV.Key;
		_maxExp			= _hunShiData.Level < DataManager.GetHunShiMaxLevelByType(_targetHunShiInfo.Type) ? Ex.GetObject(DataManager.HunShiData, _hunShiData.Id + 1).Exp : 0;
		// At max level _maxExp is 0, so this branch skips the division.
		if (_maxExp != 0) {
			BaseSlider.value= _targetHunShiInfo.Exp / (float)_maxExp > 1 ? 1 : _targetHunShiInfo.Exp / (float)_maxExp;
			AddSlider.value	= (float)_curExp / _maxExp			> 1 ? 1 : (float)_curExp / _maxExp;
		}
		else {
			BaseSlider.transform.localScale			= Vector3.one;
			AddSlider.transform.localScale			= Vector3.one;
		}
		CountLbl.text	= _count.ToString();
		ExpLbl.text		= _curExp.ToString() + "/" + _maxExp.ToString();
		MultiMinusLbl.text	= string.Format("-{0}",_multiNum);
		MultiAddLbl.text	= string.Format("+{0}", _multiNum);
	}

	private void setMaterial(int count) {
		usedMatMap[allMatKV.Key] = count;
	}

	#region btns
	public void Invoke_AddItemOnce() {
		if (_count + 1 <= _maxCount) {
			_count++;
		}
		setMaterial(_count);
		UpdateUI();
	}
	public void Invoke_MinusItemOnce() {
		if (_count - 1 >= 0) {
			_count--;
		}
		setMaterial(_count);
		UpdateUI();

	}
	public void Invoke_AddItemMulti() {
		// Example: with _maxCount 25 and _count 20, adding 10 would overshoot, so _count becomes
		// 25.
		if (_count + _multiNum <= _maxCount) {
			_count += _multiNum;
		}
		else {
			_count = _maxCount;
		}
		setMaterial(_count);
		UpdateUI();
	}
	public void Invoke_MinusItemMulti() {
		if (_count - _multiNum >= 0) {
			_count -= _multiNum;
		}
		else {
			_count = 0;
		}
		setMaterial(_count);
		UpdateUI();
	}
	public void Invoke_Max() {
		_count = _maxCount;
		setMaterial(_count);
		UpdateUI();
	}
	public void Invoke_Min() {
		_count = 0;
		setMaterial(_count);
		UpdateUI();
	}
	public void Invoke_HeCheng() {
		// A count of 0 is reachable through the minus buttons, so it is rejected here before any
		// request.
		if (usedMatMap.Count == 0 || _count == 0) {
			HudTips.Instance.PlayTip("请放入魂石！", 1f, 0f, false, null);
			return;
		}
		if (_hunShiData.Level >= DataManager.GetHunShiMaxLevelByType(_targetHunShiInfo.Type)) {
			HudTips.Instance.PlayTip("无需合成,已经是最强魂石!", 1f, 0f, false, null);
		}
		else {
			ProxyUser.Instance.PxHunShi.ReqHeCheng(_targetHunShiInfo.Id, usedMatMap, true);
		}
	}
	public void Invoke_ClosePanel() {
		ClosePanel();
	}

	public void ClosePanel() {
		this.gameObject.SetActive(false);
	}
	#endregion
}

/*
 * Drives a panel where materials are placed into a row of hole slots around a central HunShiInfo,
 * previewing the experience they would add and sending the HeCheng request. Init builds one
 * OneHunShiItem per entry in Holes, but only on its first call; OpenPanel then SetData load the
 * centre item, rebuild the empty slot keys and redraw through UpdateUI and
 * UpdateCenterItemDisplay. AddMaterial and RemoveMaterial edit _hunShiMaterials and _tempMaterials
 * together. The second dictionary survives a successful HeCheng, so OnHeChengSuccess can still
 * tell which hole effects to play. Success effects are chained with Invoke timers that SetData
 * cancels, and Update steps the OneKeyFangRu sequence across frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PG;
using UnityEngine;

public class XiangQianCombinePanel : MonoBehaviour
{
	public HudXiangQian Manager
	{
		get
		{
			return this._manager;
		}
	}

	public HunShiInfo HunShiInfo
	{
		get
		{
			return this._hunShiInfo;
		}
	}

	public Dictionary<int, UnequipedHunshiInfo> GetHunShiMaterials()
	{
		return this._hunShiMaterials;
	}

	/// <summary>
	/// InitOneKeyFangRu runs first so any one-key run left from earlier use stops. Slot items are
	/// built only on the first call. On later calls _hunShiMaterials is just cleared and stays
	/// without keys until SetData refills it, so AddMaterial finds no slot before OpenPanel.
	/// </summary>
	public void Init(HudXiangQian manager)
	{
		this.InitOneKeyFangRu();
		this._manager = manager;
		this.ClosePanel();
		this._hunShiMaterials.Clear();
		if (!this._initOnce)
		{
			this._oneHunShiItems.Clear();
			for (int i = 0; i < this.Holes.Count; i++)
			{
				// Each item sits under its hole with zero position and unit scale, and its
				// GameObject is named by the slot index; that index is also the key in both
				// material dictionaries.
				OneHunShiItem hunShiItem = ((GameObject)UnityEngine.Object.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/OneHunShiItem", CacheResType.None))).GetComponent<OneHunShiItem>();
				hunShiItem.Init(this);
				hunShiItem.SetData(null);
				hunShiItem.transform.parent = this.Holes[i].transform;
				hunShiItem.transform.localPosition = Vector3.zero;
				hunShiItem.transform.localScale = Vector3.one;
				hunShiItem.gameObject.name = i.ToString();
				this._oneHunShiItems.Add(hunShiItem);
				this._hunShiMaterials.Add(i, null);
				this._tempMaterials.Add(i, null);
			}
			this._initOnce = true;
		}
		// AddGuideBtn returns without change when Holes has fewer than two entries.
		this.AddGuideBtn(0, 0x8e);
		this.AddGuideBtn(1, 0x8f);
		this.HunShiFastCombinePanel.ClosePanel();
	}

	public void OpenPanel(HunShiInfo hunShiInfo)
	{
		base.gameObject.SetActive(true);
		this._manager.XiangQianBagPanel.TitleLbl.text = "放入魂石";
		this.ResetFxState();
		this.SetData(hunShiInfo, false);
	}

	public void ClosePanel()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// All four pending Invoke callbacks are cancelled first, so an effect chain started for a
	/// previous item cannot fire against the new one. Static data is reloaded, then one null key
	/// per hole is recreated; _tempMaterials is left untouched.
	/// </summary>
	public void SetData(HunShiInfo hunShiInfo, bool heChengRefresh = false)
	{
		base.CancelInvoke("UpdateCenterItemDisplay");
		base.CancelInvoke("OnTrailComplete");
		base.CancelInvoke("ResetFxState");
		base.CancelInvoke("PlaySuccessTip");
		this._hunShiInfo = hunShiInfo;
		this._hunShiData = DataManager.GetHunShiDataByHunShiInfo(this._hunShiInfo);
		this._itemData = DataManager.GetItemInfo(this._hunShiData.ItemId);
		this._hunShiMaterials.Clear();
		for (int i = 0; i < this.Holes.Count; i++)
		{
			this._hunShiMaterials.Add(i, null);
		}
		// With heChengRefresh true, UpdateUI skips UpdateCenterItemDisplay, so the centre labels
		// and sliders keep their previous values.
		this.UpdateUI(heChengRefresh);
		this._ShowHunShiDetailInfo(this._itemData);
	}

	private void _ShowHunShiDetailInfo(NewItemData itemData)
	{
		if (this.KuangSprite != null)
		{
			// Expects a HunShiItemDetailInfo component on the parent of KuangSprite.
			this.KuangSprite.transform.parent.GetComponent<HunShiItemDetailInfo>().Init(itemData);
		}
	}

	private void Update()
	{
		this.OneKeyLogic();
	}

	public void UpdateUI(bool heChengRefresh = false)
	{
		// An item whose index is at or past the dictionary's count is shown empty, which covers
		// the time after _hunShiMaterials was cleared.
		for (int i = 0; i < this._oneHunShiItems.Count; i++)
		{
			if (this._hunShiMaterials.Count > i)
			{
				this._oneHunShiItems[i].SetData(this._hunShiMaterials[i]);
			}
			else
			{
				this._oneHunShiItems[i].SetData(null);
			}
		}
		if (heChengRefresh)
		{
		}
		else
		{
			this.UpdateCenterItemDisplay();
		}
	}

	/// <summary>
	/// Fills the first null slot in the dictionary's enumeration order and redraws. If every slot
	/// is occupied, or the dictionary has no keys, it logs and returns false.
	/// </summary>
	public bool AddMaterial(UnequipedHunshiInfo hunShiInfo)
	{
		if (hunShiInfo == null)
		{
			return false;
		}
		foreach (KeyValuePair<int, UnequipedHunshiInfo> keyValuePair in this._hunShiMaterials)
		{
			if (keyValuePair.Value == null)
			{
				this._hunShiMaterials[keyValuePair.Key] = hunShiInfo;
				this._tempMaterials[keyValuePair.Key] = hunShiInfo;
				this.UpdateUI(false);
				return true;
			}
		}
		PGDebug.LogError("合成槽位已填满");
		return false;
	}

	/// <summary>
	/// Fills the given index only when that key exists and holds null; an unknown index and an
	/// occupied slot both log and return false.
	/// </summary>
	public bool AddMaterial(UnequipedHunshiInfo hunShiInfo, int index)
	{
		if (hunShiInfo == null)
		{
			return false;
		}
		if (this._hunShiMaterials.ContainsKey(index) && this._hunShiMaterials[index] == null)
		{
			this._hunShiMaterials[index] = hunShiInfo;
			this._tempMaterials[index] = hunShiInfo;
			this.UpdateUI(false);
			return true;
		}
		PGDebug.LogError("此槽位已存在魂石");
		return false;
	}

	/// <summary>
	/// Matches by reference, clears the first slot holding that object in both dictionaries and
	/// redraws; returns false when no slot holds it.
	/// </summary>
	public bool RemoveMaterial(UnequipedHunshiInfo hunShiInfo)
	{
		if (hunShiInfo == null)
		{
			return false;
		}
		foreach (KeyValuePair<int, UnequipedHunshiInfo> keyValuePair in this._hunShiMaterials)
		{
			if (keyValuePair.Value == hunShiInfo)
			{
				this._hunShiMaterials[keyValuePair.Key] = null;
				this._tempMaterials[keyValuePair.Key] = null;
				this.UpdateUI(false);
				return true;
			}
		}
		return false;
	}

	public void Invoke_Unpick()
	{
		this.ClosePanel();
		ProxyUser.Instance.PxHunShi.ReqUnPick(this._hunShiInfo.Id);
	}

	/// <summary>
	/// Reopens the equip or WuXue panel, whichever matches the manager's current system type; any
	/// other type reopens neither, but the bag panel is still reset with the current types.
	/// </summary>
	public void Invoke_Return()
	{
		this.ClosePanel();
		if (this._manager.CurXiangQianSystemType == SystemType.EquipSystem)
		{
			this._manager.XiangQianEquipPanel.OpenPanel(false);
			this._manager.XiangQianEquipPanel.UpdateUI();
			this._manager.XiangQianEquipPanel.XiangQianContentPanel.SetData(this._manager.XiangQianEquipPanel.SmallSystemType, false);
		}
		else if (this._manager.CurXiangQianSystemType == SystemType.WuXueSystem)
		{
			this._manager.XiangQianWuxuePanel.OpenPanel(false);
			this._manager.XiangQianWuxuePanel.UpdateUI();
			this._manager.XiangQianWuxuePanel.XiangQianContentPanel.SetData(this._manager.XiangQianWuxuePanel.SmallSystemType, false);
		}
		this._manager.XiangQianBagPanel.SetData(this._manager.CurXiangQianSystemType, this._manager.CurXiangQianSmallSystemType, true, "刻印魂石");
	}

	public void Invoke_HeCheng()
	{
		// Two local checks come before any request: at least one material is placed, and the
		// centre level is below the type's maximum. Each failed check only shows a tip.
		if (this._hunShiMaterials == null || this._hunShiMaterials.Values.All(m => m == null))
		{
			HudTips.Instance.PlayTip("没有放入可合成的魂石,请从背包放入!", 1f, 0f, false, null);
			return;
		}
		HunShiData hunShiDataByHunShiInfo = DataManager.GetHunShiDataByHunShiInfo(this._hunShiInfo);
		if (hunShiDataByHunShiInfo.Level >= DataManager.GetHunShiMaxLevelByType(this._hunShiInfo.Type))
		{
			HudTips.Instance.PlayTip("无需合成,已经是最强魂石!", 1f, 0f, false, null);
			return;
		}
		// Only non-null slots are sent, in dictionary order, so empty holes are dropped from the
		// request.
		List<UnequipedHunshiInfo> materials = new List<UnequipedHunshiInfo>();
		foreach (KeyValuePair<int, UnequipedHunshiInfo> keyValuePair in this._hunShiMaterials)
		{
			if (keyValuePair.Value != null)
			{
				materials.Add(keyValuePair.Value);
			}
		}
		ProxyUser.Instance.PxHunShi.ReqHeCheng(this._hunShiInfo.Id, materials, false);
	}

	/// <summary>
	/// Clears the material keys but not _tempMaterials, which OnHeChengSuccess reads afterwards to
	/// pick the hole effects.
	/// </summary>
	public void OnPre_HeChengSuccess()
	{
		if (this._hunShiMaterials != null)
		{
			this._hunShiMaterials.Clear();
		}
	}

	/// <summary>
	/// On the normal path, effects play for holes recorded in _tempMaterials, the record is
	/// cleared, and OnTrailComplete shows the centre effect 0.2 s later. fastCombine skips the hole
	/// effects and goes straight to the centre effect. Both paths then queue PlaySuccessTip at +0.5
	/// s and ResetFxState at +1 s.
	/// </summary>
	public void OnHeChengSuccess(bool fastCombine = false)
	{
		if (this.CenterFx != null && this.CenterFx.gameObject.activeSelf)
		{
			this.CenterFx.gameObject.SetActive(false);
		}
		if (!fastCombine)
		{
			for (int i = 0; i < this._oneHunShiItems.Count; i++)
			{
				// HoleFxs is indexed by slot index, so it needs at least as many entries as
				// _oneHunShiItems.
				if (this._tempMaterials.ContainsKey(i) && this._tempMaterials[i] != null && this.HoleFxs[i] != null)
				{
					this.HoleFxs[i].gameObject.SetActive(true);
					this.HoleFxs[i].Play(true);
				}
			}
			this._tempMaterials.Clear();
			base.Invoke("OnTrailComplete", 0.2f);
		}
		else
		{
			if (this.CenterFx != null)
			{
				this.CenterFx.gameObject.SetActive(true);
				this.CenterFx.Play(true);
			}
			this.UpdateCenterItemDisplay();
			base.Invoke("PlaySuccessTip", 0.5f);
			base.Invoke("ResetFxState", 1f);
		}
	}

	/// <summary>
	/// Because this runs 0.2 s after OnHeChengSuccess, the tip appears at 0.7 s and the reset at
	/// 1.2 s on the normal path.
	/// </summary>
	private void OnTrailComplete()
	{
		foreach (ParticleSystem particleSystem in this.HoleFxs)
		{
			particleSystem.Stop(true);
			particleSystem.transform.localPosition = Vector3.zero;
			particleSystem.gameObject.SetActive(false);
		}
		if (this.CenterFx != null)
		{
			this.CenterFx.gameObject.SetActive(true);
			this.CenterFx.Play(true);
		}
		this.UpdateCenterItemDisplay();
		base.Invoke("PlaySuccessTip", 0.5f);
		base.Invoke("ResetFxState", 1f);
	}

	private void PlaySuccessTip()
	{
		HudTips.Instance.PlayTip("合成成功", 1f, 0f, false, null);
	}

	/// <summary>
	/// Also called from OpenPanel, so the panel opens with every effect stopped, hidden and
	/// recentred.
	/// </summary>
	private void ResetFxState()
	{
		this.CenterFx.gameObject.SetActive(false);
		foreach (ParticleSystem particleSystem in this.HoleFxs)
		{
			particleSystem.Stop(true);
			particleSystem.transform.localPosition = Vector3.zero;
			particleSystem.gameObject.SetActive(false);
		}
	}

	private void InitOneKeyFangRu()
	{
		this._oneKeyIng = false;
		this._oneKeyLst = null;
		this._oneKeyInterval = 0.17f;
	}

	/// <summary>
	/// Queues every slot item. _oneKeyTiming starts equal to the interval, so the first item is
	/// tried on the next Update rather than 0.17 s later.
	/// </summary>
	public void OneKeyFangRu()
	{
		this._oneKeyLst = new List<OneHunShiItem>();
		for (int i = 0; i < this._oneHunShiItems.Count; i++)
		{
			this._oneKeyLst.Add(this._oneHunShiItems[i]);
		}
		this._oneKeyIng = true;
		this._oneKeyTiming = this._oneKeyInterval;
		this._curOneKeyIndex = 0;
	}

	/// <summary>
	/// Pops items from the front, recursing past those whose TriggerFangRu returns false, until one
	/// returns true. An empty queue ends the run. Example: with four items where the first two
	/// return false, one call consumes three items and returns true.
	/// </summary>
	private bool ContinueOneKey()
	{
		if (this._oneKeyLst.Count == 0)
		{
			this._oneKeyIng = false;
			return false;
		}
		OneHunShiItem oneHunShiItem = this._oneKeyLst[0];
		this._oneKeyLst.Remove(oneHunShiItem);
		return oneHunShiItem.TriggerFangRu() || this.ContinueOneKey();
	}

	/// <summary>
	/// The timer resets only after an item was placed. When the queue runs out, ContinueOneKey has
	/// already cleared _oneKeyIng, so later frames do nothing.
	/// </summary>
	public void OneKeyLogic()
	{
		if (this._oneKeyIng)
		{
			this._oneKeyTiming += Time.deltaTime;
			if (this._oneKeyTiming >= this._oneKeyInterval && this.ContinueOneKey())
			{
				this._oneKeyTiming = 0f;
			}
		}
	}

	public void UpdateCenterItemDisplay()
	{
		this.HandleAttribution();
		// The preview sums the centre Exp and every placed material's Exp. _maxExp is the Exp of
		// the HunShiData whose Id is one higher, or 0 at max level. Example: Exp 30 with materials
		// 20 and 40 and next Exp 80 gives the label 90/80, a current slider of 0.375 and an added
		// slider clamped to 1.
		int materialExp = 0;
		foreach (KeyValuePair<int, UnequipedHunshiInfo> keyValuePair in this._hunShiMaterials)
		{
			if (keyValuePair.Value != null)
			{
				materialExp += keyValuePair.Value.Exp;
			}
		}
		this._curExp = this._hunShiInfo.Exp + materialExp;
		this._maxExp = ((this._hunShiData.Level >= DataManager.GetHunShiMaxLevelByType(this._hunShiInfo.Type)) ? 0 : Ex.GetObject<HunShiData>(DataManager.HunShiData, this._hunShiData.Id + 1).Exp);
		if (this._maxExp != 0)
		{
			this.CurExpSlider.value = ((float)this._hunShiInfo.Exp / this._maxExp <= 1f) ? ((float)this._hunShiInfo.Exp / this._maxExp) : 1f;
			this.AddExpSlider.value = ((float)this._curExp / this._maxExp <= 1f) ? ((float)this._curExp / this._maxExp) : 1f;
		}
		else
		{
			this.CurExpSlider.value = 1f;
			this.AddExpSlider.value = 1f;
		}
		this.ExpLbl.text = this._curExp.ToString() + "/" + this._maxExp.ToString();
		this.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + this._itemData.IconName, false);
		this.KuangSprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)this._itemData.ItemQuality);
		this.NameLbl.text = Common.GetHunShiFullName(this._itemData.Id);
		this.AddAttackLbl.text = this._GetHunShiAddValueStr(this._attribValues[0], this._hunShiData, 0);
		this.AddDefenceLbl.text = this._GetHunShiAddValueStr(this._attribValues[1], this._hunShiData, 1);
		this.AddHealthLbl.text = this._GetHunShiAddValueStr(this._attribValues[2], this._hunShiData, 2);
	}

	/// <summary>
	/// attrType 0, 1 or 2 selects AddAttack, AddDefence or AddHealth. When that value is zero, or
	/// hunShiData is null, the dash text is returned. Otherwise it returns baseValue shortened by
	/// Common.GetEasyNumStr, wrapped in the colour tag and closed with [-].
	/// </summary>
	private string _GetHunShiAddValueStr(int baseValue, HunShiData hunShiData, int attrType)
	{
		string colorTag = "[008058]";
		if (hunShiData == null)
		{
			return string.Format("{0} --[-]", colorTag);
		}
		int addValue = 0;
		switch (attrType)
		{
		case 0:
			addValue = hunShiData.AddAttack;
			break;
		case 1:
			addValue = hunShiData.AddDefence;
			break;
		case 2:
			addValue = hunShiData.AddHealth;
			break;
		}
		if (addValue != 0)
		{
			return string.Format("{0}+{1}[-]", colorTag, Common.GetEasyNumStr(baseValue));
		}
		return string.Format("{0} --[-]", colorTag);
	}

	/// <summary>
	/// Rebuilds keys 0, 1 and 2 from _hunShiData, each zero when it is null, then copies values and
	/// keys into the parallel lists that UpdateCenterItemDisplay reads by position.
	/// </summary>
	public void HandleAttribution()
	{
		this._attributions.Clear();
		this._attributions.Add(0, 0);
		this._attributions.Add(1, 0);
		this._attributions.Add(2, 0);
		if (this._hunShiData != null)
		{
			this._attributions[0] = this._hunShiData.AddAttack;
			this._attributions[1] = this._hunShiData.AddDefence;
			this._attributions[2] = this._hunShiData.AddHealth;
		}
		this._attribValues.Clear();
		this._attribTypes.Clear();
		foreach (KeyValuePair<int, int> keyValuePair in this._attributions)
		{
			this._attribValues.Add(keyValuePair.Value);
			this._attribTypes.Add(keyValuePair.Key);
		}
	}

	public void AddGuideBtn(int holeIndex, int guideBtnId)
	{
		if (this.Holes == null)
		{
			return;
		}
		if (this.Holes == null || this.Holes.Count <= holeIndex)
		{
			return;
		}
		// An existing GuideBtn is reused, so repeated Init calls only overwrite its id.
		GuideBtn guideBtn = this.Holes[holeIndex].GetComponent<GuideBtn>();
		if (guideBtn == null)
		{
			guideBtn = this.Holes[holeIndex].gameObject.AddComponent<GuideBtn>();
		}
		guideBtn.GuideBtnId = guideBtnId;
	}

	public HunShiFastCombinePanel HunShiFastCombinePanel;

	private HudXiangQian _manager;

	public List<GameObject> Holes;

	private NewItemData _itemData;

	private HunShiData _hunShiData;

	private HunShiInfo _hunShiInfo;

	private List<OneHunShiItem> _oneHunShiItems = new List<OneHunShiItem>();

	/// <summary>
	/// Slot index to placed material, null when the slot is empty; its keys decide which holes
	/// AddMaterial can use.
	/// </summary>
	private Dictionary<int, UnequipedHunshiInfo> _hunShiMaterials = new Dictionary<int, UnequipedHunshiInfo>();

	/// <summary>
	/// Keeps each placed material past OnPre_HeChengSuccess and SetData; it is cleared only on the
	/// normal path of OnHeChengSuccess.
	/// </summary>
	private Dictionary<int, UnequipedHunshiInfo> _tempMaterials = new Dictionary<int, UnequipedHunshiInfo>();

	private bool _initOnce;

	public Transform CenterPos;

	public ParticleSystem CenterFx;

	public List<ParticleSystem> HoleFxs;

	private List<OneHunShiItem> _oneKeyLst;

	private bool _oneKeyIng;

	/// <summary>
	/// Seconds between one-key placements, set by InitOneKeyFangRu.
	/// </summary>
	private float _oneKeyInterval;

	private float _oneKeyTiming;

	private int _curOneKeyIndex;

	public UI2DSprite IconSprite;

	public UI2DSprite KuangSprite;

	public UILabel NameLbl;

	private int _curExp;

	/// <summary>
	/// 0 at max level, in which case both sliders show full.
	/// </summary>
	private int _maxExp;

	public UILabel ExpLbl;

	public UISlider CurExpSlider;

	public UISlider AddExpSlider;

	public UILabel AddAttackLbl;

	public UILabel AddDefenceLbl;

	public UILabel AddHealthLbl;

	private Dictionary<int, int> _attributions = new Dictionary<int, int>();

	private List<int> _attribValues = new List<int>();

	private List<int> _attribTypes = new List<int>();
}

/*
 * Builds the scrolling row of elite stage cards and tracks which card is centered. Init creates
 * one pooled card, 300 units apart, for each elite entry in DataManager.NewLevelData, then
 * refreshes every card. The centering callback sets CurrEliteLevelItem, which the bottom panel and
 * the card actions depend on.
 */
using UnityEngine;
using System.Collections.Generic;


public class EliteLevelMiddlePanel : MonoBehaviour
{
	List<EliteLevelItem> _items ;
	public EliteLevelConditionPanel EliteLevelConditionPanel; 
	public EliteLevelItem CurrEliteLevelItem;
	public GameObject ItemRoot;
	private int _leftTimes;
	private HudEliteLevel _manager;
	public UICenterOnChild UICenter;
	public List<EliteLevelItem> Items
	{
		get
		{
			return _items;
		}
	}
	
	public HudEliteLevel Manager
	{
		get
		{
			return _manager;
		}
	}
	
	bool _initCenterOn = false;
	float _timing = 0;
	public void Init(HudEliteLevel manager)
	{
		_timing = 0;
		_initCenterOn = false;
		_manager = manager;
		UICenter.onCenter = OnCenterCallback;
		UICenter.onFinished = OnCenterCompleteCallback;
		// Cards are created only while the list is null or empty. Later Init calls reuse them and
		// only reset state and refresh.
		if(_items == null || _items.Count == 0)
		{
			_items = new List<EliteLevelItem>();
			int i = 0;
			foreach(NewLevelData data in DataManager.NewLevelData)
			{
				if(data.LevelSystemType == LevelSystemType.EliteLevel)
				{
					GameObject go = Singleton<PoolManager>.Instance.BorrowResource(
						ResourceType.Hud + "/$Items/EliteLevelItem");
					go.transform.parent = ItemRoot.transform;
					go.transform.localPosition = new Vector3(i * 300, 0);
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					EliteLevelItem level = go.GetComponent<EliteLevelItem>();
					level.Init(this, data);
					_items.Add(level);
					i++;
				}
			}
		}
		EliteLevelConditionPanel.gameObject.SetActive(false);
		UpdateUI();
	}
	
	public void SetData(int levelId,bool firstpass)
	{
	}
	
	/// <summary>
	/// About 0.2 seconds after Init, centers once on the first card whose stage has no progress
	/// entry. If every stage has progress, nothing is centered, but the flag is still set, so this
	/// runs only once.
	/// </summary>
	private void Update()
	{
		_timing += Time.deltaTime;
		if(!_initCenterOn && _timing > 0.2f && _items != null)
		{
			foreach (EliteLevelItem item in _items)
			{
				if(!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(item._data.Id))
				{
					UICenter.CenterOn(item.transform);
					break;
				}
			}
			_initCenterOn = true;
		}
	}
	
	public void UpdateUI()
	{
		for (int i = 0; i < _items.Count; i ++)
		{
			_items[i].UpdateUI();
		}
	}

	EliteLevelItem _movingItem;
	/// <summary>
	/// Runs each time a card is centered. It sets the current card, asks for a gold and gem
	/// refresh, and shows that stage's stamina cost.
	/// </summary>
	void OnCenterCallback(GameObject centeredObject)
	{
		_movingItem = centeredObject.GetComponent<EliteLevelItem>();
		CurrEliteLevelItem = _movingItem;
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
		_manager.EliteLevelBottomPanel.TiLi_Display.UpdateConsumeTiLi(CurrEliteLevelItem._data.CostTiLi);
	}

	void OnCenterCompleteCallback()
	{
	}

	/// <summary>
	/// Recomputes the current card's passes left the same way UpdateUI does, without rebuilding its
	/// icons.
	/// </summary>
	public void OnMoppedEliteLevel()
	{
		Dictionary<int, StageProgress> stageDic = ProxyUser.Instance.RecLogin.UserInfo.StageDic;
		_leftTimes = CurrEliteLevelItem._data.PassLimit;
		StageProgress stageProgress = null;
		if(stageDic.TryGetValue(CurrEliteLevelItem._data.Id, out stageProgress))
		{
			_leftTimes -= stageProgress.PassCount;
		}
		
		CurrEliteLevelItem.TimesToPass.text = _leftTimes.ToString();
		CurrEliteLevelItem.LeftTimes = _leftTimes;
	}
}

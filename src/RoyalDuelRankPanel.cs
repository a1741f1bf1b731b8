/*
 * Shows a royal duel panel with two tabs, a ranking list and a reward list, that one button
 * switches between. Init must supply the manager before use, because both list builders read rank
 * data from it. OpenPanel calls SetData, which opens the reward tab and then fills the summary
 * labels through UpdateUI. UpdateUI reads _rankInfo, which only the list builders copy from the
 * manager. Rank rows are pooled and reused on each refresh, while reward rows are built once from
 * static data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Royal duel rank panel.
/// </summary>
public class RoyalDuelRankPanel:MonoBehaviour
{
	public UILabel MyRankLbl;

	//Last round star numbers
	public UILabel LastDayStarNums;
	
	public UILabel LastDayCave;
	
	public Transform RankRoot;
	
	public UIScrollView RankScrollView;

	public PanelEffect PanelEffect;
	
	public Transform AwardRoot;
	
	public UIScrollView AwardScrollView;
	
	public GameObject RankPanel;
	
	public RoyalDuelLayerPanel RoyalDuelLayerPanel;

	public UILabel BtnLbl;
	
	private GameObject _itemPref;
	
	private GameObject RankAwardPref;
	
	private List<RoyalDuelRankItem> _rankItems;
	
	private RecRoyalDuelRank _rankInfo;
	
	private List<RoyalDuelRankAwardItem> _rankAwardItems;
	
	private HudRoyalDuel _manager;

	/// <summary>
	/// Starts true, and SetData sets it back to true on every open, so the first button press shows
	/// the ranking.
	/// </summary>
	private bool _isOnAwardPanel = true;
	
	public HudRoyalDuel Manager
	{
		get
		{
			return _manager;
		}
	}

	public void Init(HudRoyalDuel manager)
	{
		this._manager = manager;
	}

	public void SetData()
	{
		_isOnAwardPanel = true;
		SwapTap(_isOnAwardPanel);

		UpdateUI();
	}

	/// <summary>
	/// The button label names the tab the next press switches to, not the one now shown.
	/// </summary>
	public void SwapTap(bool _isAwardPanel)
	{
		if(_isAwardPanel)
		{
			HandleRankAwardItems();
			AwardScrollView.gameObject.SetActive(true);
			RankScrollView.gameObject.SetActive(false);
			BtnLbl.text = "查看排行";
		}else
		{
			HandleRankItems();
			AwardScrollView.gameObject.SetActive(false);
			RankScrollView.gameObject.SetActive(true);
			BtnLbl.text = "查看奖励";
		}
	}

	/// <summary>
	/// Returns early, leaving existing rows as they are, when the manager has no rank list.
	/// </summary>
	void HandleRankItems()
	{
		if (_manager.RoyalDuelRankInfo == null || _manager.RoyalDuelRankInfo.ranklist == null)return;

		_rankInfo = _manager.RoyalDuelRankInfo;
		
		if(_rankItems == null)
		{
			_rankItems = new List<RoyalDuelRankItem>();
		}
		
		int RankInfo = 0;
		
		// Example: 10 entries and 6 pooled rows create 4 new rows; with 5 entries none are created
		// and the sixth row keeps its old data.
		if(_rankInfo.ranklist.Count > _rankItems.Count)
		{
			RankInfo = _rankInfo.ranklist.Count - _rankItems.Count;
		}
		
		
		if(_itemPref == null )
		{
			_itemPref = GameRunningData.Instance.Load(ResourceType.Hud + "/$HudRoyalDuel/RoyalDuelRankItem2",CacheResType.None) as GameObject;
		}
		
		for (int i = 0; i < RankInfo; i++) {
			var item = GameObject.Instantiate(_itemPref).GetComponent<RoyalDuelRankItem>();
			if(item!= null)
			{
				item.transform.parent = RankRoot;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				
				item.Init(_rankInfo.ranklist[i]);
				
				_rankItems.Add(item);
			}
		}
		
		int _rankInfoCount = _rankInfo.ranklist.Count;
		
		// Reinitialises every row, including the new ones, so reused rows show the current
		// entries.
		for (int i = 0; i < _rankInfoCount; i++) {
			_rankItems[i].Init(_rankInfo.ranklist[i]);
		}

		// Rows are placed at the origin, so the grid must lay them out again.
		RankRoot.GetComponent<UIGrid> ().repositionNow = true;
	}

	void HandleRankAwardItems()
	{
		// Copied here as well because SetData opens this tab, and UpdateUI depends on this copy.
		_rankInfo = _manager.RoyalDuelRankInfo;

		if(RankAwardPref == null)
		{
			RankAwardPref = GameRunningData.Instance.Load<GameObject>(ResourceType.Hud + "/$HudRoyalDuel/RoyalDuelRankAwardItem",CacheResType.None);
		}

		if(_rankAwardItems == null)
		{
			_rankAwardItems = new List<RoyalDuelRankAwardItem>();
		}
		
		// Rows are built only while the list is empty, so the award table is read once for the
		// life of the panel.
		if(_rankAwardItems.Count == 0)
		{
			for (int i = 0; i < DataManager.RoyalDuelRankAwardData.Count; i++) {
				var item = GameObject.Instantiate(RankAwardPref).GetComponent<RoyalDuelRankAwardItem>();

				if(item != null)
				{
					item.transform.parent = AwardRoot;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					
					item.Init(DataManager.RoyalDuelRankAwardData[i]);
					
					_rankAwardItems.Add(item);
				}
			}
		}

		AwardRoot.GetComponent<UIGrid> ().repositionNow = true;
	}

	public void UpdateUI()
	{
		// Nothing is updated until a list builder has fetched rank info.
		if(_rankInfo == null)
		{
			return;
		}
		
		// A rank of 0 shows placeholder text instead of a number.
		if(_rankInfo.myrank == 0 )
		{
			MyRankLbl.text = "无";
		}else
		{
			MyRankLbl.text = _rankInfo.myrank.ToString();
		}

		//Just need to get local dictionary info
		LastDayStarNums.text = Singleton<ProxyRoyalDuel>.Instance.
			LocalRoyalDuelSaveInfo.LastDayStarsNum.ToString();

		// An empty history shows zero waves.
		if(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count != 0)
			LastDayCave.text  = Singleton<ProxyRoyalDuel>.Instance.
				LocalRoyalDuelSaveInfo.HistoryInfo[Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count].ToString() + "波";
		else
			LastDayCave.text  = "0波";
	}

	public void OpenPanel()
	{
		PanelEffect.Do(0,false);

		SetData();

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Button handler that flips the tab flag and redraws the matching list.
	/// </summary>
	public void Invoke_PaiHangBang()
	{
		this._isOnAwardPanel = !_isOnAwardPanel;

		SwapTap(_isOnAwardPanel);
	}

	public void ClosePanel()
	{
		gameObject.SetActive(false);
	}
}

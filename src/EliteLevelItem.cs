/*
 * One card in the elite stage carousel, created by EliteLevelMiddlePanel. UpdateUI reads the
 * player's stage progress to work out stars, passes left and lock state, and it rebuilds the
 * pooled reward and drop icons on each call. LeftTimes is read by the bottom panel and rewritten
 * by the middle panel after a sweep. Click and detail actions respond only when this card is the
 * centered one.
 */
using UnityEngine;
using System.Collections.Generic;

public class EliteLevelItem : MonoBehaviour
{
	public NewLevelData _data;
	public UILabel LevelName;
	public UILabel LevelIndex;
	public UILabel TargetZhanLi;
	public UILabel TimesToPass;
	public UI2DSprite LevelIcon;

	public Transform StarRoot;

	public GameObject MayDropItemRoot;
	public GameObject DropItemRoot;

	public GameObject UnlockedRoot;
	public GameObject LockedRoot;
	public UI2DSprite[] LockGray;
	public UILabel LockTips;

	List<NewItem> _mayDropItem = new List<NewItem>();
	List<NewItem2> _dropItems = new List<NewItem2>();

	List<int> _levelStars;
	int _star;
	
	/// <summary>
	/// Passes left on this stage are PassLimit minus the recorded PassCount, for example 3 - 1 = 2.
	/// The value stays at PassLimit when the stage has no progress entry.
	/// </summary>
	public int LeftTimes;
	UIScrollView uIScrollView;
	EliteLevelMiddlePanel _manager;

	public int LvIndex
	{
		get
		{
			return _data.LevelIndex;
		}
	}
	public void Init(EliteLevelMiddlePanel manager, NewLevelData data)
	{
		_manager = manager;
		_data = data;
	}
	
	/// <summary>
	/// Shrinks the icon as the card moves sideways, with scale = 1000 / (1000 + x). An offset of x
	/// = 0 gives 1 and x = 250 gives 0.8. On a frame where the scroll view is unset, it is first
	/// looked up in the parents.
	/// </summary>
	void Update()
	{
		if(uIScrollView != null)
		{
			float x = Mathf.Abs(uIScrollView.transform.localPosition.x + this.transform.localPosition.x);
			LevelIcon.transform.localScale = Vector3.one * 1000 / (1000 + x);
		}
		else
		{
			uIScrollView = NGUITools.FindInParents<UIScrollView>(this.transform);
		}
	}
	
	NewLevelData _oldData;
	public void UpdateUI()
	{
		//当前可挑战次数等于地图上剩余的次数 - 已挑战的次数
		LeftTimes = _data.PassLimit;
		bool isLock = true;
		//取当前关卡的信息
		Dictionary<int, StageProgress> stageDic = ProxyUser.Instance.RecLogin.UserInfo.StageDic;
		// _star holds the earned stars when progress exists, 0 when this is the next elite stage
		// to play, and -1 in every other case. A value of -1 forces the locked view further down.
		_star = 0;
		StageProgress stageProgress = null;
		if(stageDic.TryGetValue(_data.Id, out stageProgress))
		{
			//关卡的星级
			_star = stageProgress.StarCount;
			LeftTimes -= stageProgress.PassCount;
			isLock = false;
		}
		else if(ProxyUser.Instance.GetNextLevelId(LevelSystemType.EliteLevel) == _data.Id)
		{
			_star = 0;
			//解锁标志
		}
		else if(!ConfigManager.Instance.UnlockAllLevel)
		{
			_star = -1;
		}
		else if(ConfigManager.Instance.UnlockAllLevel)
		{
			_star = -1;
		}

		//可挑战次数
		TimesToPass.text = LeftTimes.ToString();
		
		int userZhanli = (int)Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, 
		                                                       ProxyUser.Instance.RecLogin.UserInfo.Defence, 
		                                                       ProxyUser.Instance.RecLogin.UserInfo.Health);
		//战力达标 与 战力未达标文字显示
		if(userZhanli >= _data.RecommendedFighting)
		{
			TargetZhanLi.text = "[63d64d]" + _data.RecommendedFighting.ToString() + "[-]";
		}
		else
		{
			TargetZhanLi.text = "[A12828]" + _data.RecommendedFighting.ToString() + "[-]";	
		}
		
		//关卡星星显示
		TransformExtension.SetChildActiveForStar(StarRoot, _star);
		//关卡名称
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
		{
			if (string.IsNullOrEmpty (_data.NameNoIp))
			{
				LevelName.text = _data.Name;
			}
			else
			{
				LevelName.text = _data.NameNoIp;
			}
		}
		else
		{
			LevelName.text = _data.Name;
		}
		
		//关卡图片更新
		if(LevelIcon.sprite2D == null || LevelIcon.sprite2D.name != _data.IconName)
		{
			Sprite s1 =  Common.GetSpriteFromResources(ResourceType.Textures + "/$EliteLevel/" + _data.IconName, false);
			if(s1 != null)
			{
				LevelIcon.sprite2D = s1;
				LevelIcon.MakePixelPerfect();
			}
		}

		LevelIndex.text = _data.LevelIndex.ToString();
		//--------------------
		//奖励显示
		List<LevelRewardItemData> rewrdItems = Common.GetLevelRewardItems(_data.Id, false);
		// Pooled icons from the last call are returned before new ones are borrowed, so repeated
		// refreshes do not pile up children. Reward icons sit 143 units apart.
		if(_dropItems != null)
		{
			//清理之前的星级标记
			foreach (NewItem2 item in _dropItems)
			{
				Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item2", item.gameObject);
			}
			_dropItems.Clear();
		}
		for (int i = 0; i < rewrdItems.Count; i ++)
		{
			GameObject item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item2");
			NewItem2 i1 = item.GetComponent<NewItem2>();
			i1.Init(rewrdItems[i].ItemId, rewrdItems[i].ItemNum);
			i1.m_numLabel.color = new Color(254/255f, 225/255f, 27/255f);
			item.transform.parent = DropItemRoot.transform;
			item.transform.localPosition = new Vector3(143*i, 0, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			_dropItems.Add(i1);
		}
		
		//--------------------
		//可能掉落
		List<Vector4> itemIds = Common.GetLevelDropItems(_data.Id);
		if(_mayDropItem != null)
		{
			//清理之前的星级标记
			foreach (NewItem item in _mayDropItem)
			{
				Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", item.gameObject);
			}
			_mayDropItem.Clear();
		}
		for(int i = 0; i < itemIds.Count; i ++)
		{
			GameObject item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item");
			NewItem i1 = item.GetComponent<NewItem>();
			i1.m_alignment = AlignMentType.OnlyPic;
			i1.Init((int)itemIds[i].x, (int)itemIds[i].y);
			
			item.transform.parent = MayDropItemRoot.transform;
			item.transform.localPosition = new Vector3(i * 77.5f, 0, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			_mayDropItem.Add(i1);
		}
		
		string []conditionStr = null;
		bool unlockStatus = false;
		
		// The unlocked view needs _star of 0 or more and an UnlockElite value whose first stage id
		// appears in the player's progress. An empty UnlockElite therefore shows the locked view.
		if(!string.IsNullOrEmpty(_data.UnlockElite))
		{
			conditionStr = Util.GetStringArrayFromString(_data.UnlockElite);
			if(conditionStr != null && conditionStr.Length>1)
			{
				if(ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(int.Parse(conditionStr[0])))
				{
					unlockStatus = true;
				}
			}
		}
		
		if(_star >= 0 && unlockStatus)
		{
			LevelIcon.transform.localPosition = new Vector3(23, 0);
			UnlockedRoot.SetActive(true);
			LockedRoot.SetActive(false);
			foreach (UI2DSprite item in LockGray)
			{
				item.color = Color.white;
			}
		}
		else
		{
			LevelIcon.transform.localPosition = Vector3.zero;
			UnlockedRoot.SetActive(false);
			LockedRoot.SetActive(true);
			//处理未通关关卡的描述
			if(conditionStr != null && conditionStr.Length>1)
			{
				if(!string.IsNullOrEmpty(conditionStr[1]))
				{
					LockTips.text = conditionStr[1];
				}
				else
				{
					LockTips.text = "未通关指定关卡";
				}
			}
			else
			{
				LockTips.text = "未通关指定关卡";
			}
			foreach (UI2DSprite item in LockGray)
			{
				item.color = Color.black;
			}
		}

		_oldData = _data;
	}
	
	/// <summary>
	/// When the elite count is zero or below, opens the daily-count purchase prompt with itself as
	/// the retry callback. Otherwise it hands this card's passes to HudEliteLevel.Go.
	/// </summary>
	public void Invoke_Go()
	{
		if (ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			tips.SetData(VipRefreshType.EliteDailyCount, string.Empty, null, Invoke_Go);
			return;
		}
		_manager.Manager.Go(_data, LeftTimes);
	}

	/// <summary>
	/// With no passes left, opens the per-stage refresh prompt and retries itself afterwards.
	/// Otherwise it opens the sweep HUD for this stage.
	/// </summary>
	public void Invoke_Mopping()
	{
		if(LeftTimes <= 0)
		{
			HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
			tips.SetData(VipRefreshType.EliteBattleRefresh,
			             _data.Id.ToString(),
			             null,
			             Invoke_Mopping, null);
			return;
		}
		else
		{
			HudMopping hud = HudManager.Instance.OpenHud(HudType.HudMopping) as HudMopping;
			if(hud != null)
			{
				hud.SetData(0, 0, _data);
			}
		}
	}
	
	public void Invoke_OnClick()
	{
		if(_manager.CurrEliteLevelItem != this)
			return;
		Invoke_Go();
	}

	public void Invoke_Detail()
	{
		if(_manager.CurrEliteLevelItem != this)
			return;
		int []starConditions = _manager.CurrEliteLevelItem._data.StarConditionsArr;
		_manager.EliteLevelConditionPanel.gameObject.SetActive(true);
		_manager.EliteLevelConditionPanel.Init(starConditions);
	}
}

/*
 * Opens and closes HUD screens and tracks which ones are showing, opening or closing. Every open
 * request goes through _openHud. Unless forced, it turns away locked systems and blacklisted
 * players. It then reuses a HUD found by AllHuds or instantiates its prefab, either at once or
 * through the resource loader and LoadCallBack. The resulting HUD is handed to _openHudCallBack.
 * Nest-level HUDs are opened and closed through broadcasts, while other levels replace the HUD on
 * their level and open directly. The public Notify and On methods move HUDs between the opening,
 * closing and shown dictionaries, and _allShowHuds holds at most one HUD per level.
 */
using Broadcast;
using SyncLoad;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hud管理器
/// </summary>
public class HudManager
{
    //单例模式
    private static HudManager _instance = null;
    /// <summary>
    /// Hud管理器的单例
    /// </summary>
    public static HudManager Instance
    {
        get
        {
            // Created lazily on the first read of Instance. The constructor is public, so a
            // separately constructed manager would share none of this state.
            if (_instance == null)
            {
                _instance = new HudManager();
            }
            return _instance;
        }
    }

    public HudManager() {}

	/// <summary>
	///  保存当前激活的HUD,和HudLevelType一一对应
	/// </summary>
	/// <value>All show huds.</value>
	private Dictionary<HudLevelType, HudBase> _allShowHuds = new Dictionary<HudLevelType, HudBase>();

	/// <summary>
	/// The setter swaps the whole dictionary. Every member here reads _allShowHuds directly, so the
	/// new dictionary takes effect everywhere in this class.
	/// </summary>
	public Dictionary<HudLevelType, HudBase> AllShowHuds
	{
		get { return _allShowHuds; }
		set { _allShowHuds = value; }
	}

	/// <summary>
	/// 保存正在开启的HUD
	/// </summary>
	/// <value>The opening huds.</value>
	private Dictionary<HudType, HudBase> _openingHuds = new Dictionary<HudType, HudBase>();
	/// <summary>
	/// While a type is a key here, both _openHud and _closeHud reject that type unless force is
	/// set.
	/// </summary>
	public Dictionary<HudType, HudBase> OpeningHuds
	{
		get { return _openingHuds; }
	}
	
	/// <summary>
	/// 保存正在关闭的HUD
	/// </summary>
	/// <value>The closing huds.</value>
	private Dictionary<HudType, HudBase> _closingHuds = new Dictionary<HudType, HudBase>();
	/// <summary>
	/// While any HUD of a level is in this dictionary, a freshly instantiated non-forced HUD of the
	/// same level is also registered as hidden in AllHuds before its open callback runs.
	/// </summary>
	public Dictionary<HudType, HudBase> ClosingHuds
	{
		get { return _closingHuds; }
	}
				
	/// <summary>
	/// 开启转场后,显示需要重绘的面板,比如宝箱,钻石等等
	/// </summary>
	public Dictionary<HudType, List<UIPanel>> DicRepaintPanels;
	private List<HudType> tempHud;

	/// <summary>
	/// Scratch list reused by CloseNestHud, so that _allShowHuds is not enumerated while CloseHud
	/// changes it.
	/// </summary>
	private List<HudType> _tempHuds = new List<HudType>();

	/// <summary>
	/// 永生的Hud - 已创建还未显示的
	/// </summary>
	private List<HudBase> _dontHuds = new List<HudBase>();
	/// <summary>
	/// Returns nothing. When no existing instance is found, the HUD arrives later through callback
	/// after the wait panel and asynchronous load.
	/// </summary>
	public void OpenHudAsync(HudType hudType, bool force = false, Callback<HudBase> callback = null, bool lockTip = true, string hudName = "")
	{
        // DicRepaintPanels is created lazily here and in OpenHud, before _openHudCallBack can add
        // to it.
        if (DicRepaintPanels == null)
        {
            DicRepaintPanels = new Dictionary<HudType, List<UIPanel>>();
        }
        _openHud(hudType, force, lockTip, true, _openHudCallBack, hudName, callback);
    }

	/// <summary>
	/// Shorthand that keeps the defaults lockTip = true and an empty hudName.
	/// </summary>
	public void OpenHudAsync(HudType hudType, Callback<HudBase> callback)
	{
		OpenHudAsync(hudType, false, callback);
	}
	
	/// <summary>
	/// 打开HUD
	/// </summary>
	/// <returns>The hud.</returns>
	/// <param name="hudType">hud的类型</param>
	/// <param name="force">如果正在关闭是否打开  配合CloseNestHud使用</param>
	public HudBase OpenHud(HudType hudType, bool force = false, Callback<HudBase> callback = null, bool lockTip = true, string hudName = "")
	{
        // Synchronous path. The result is null when the type is already opening, locked,
        // blacklisted, or its prefab fails to load. For a non-null result the open callback has
        // already run.
        if (DicRepaintPanels == null)
        {
            DicRepaintPanels = new Dictionary<HudType, List<UIPanel>>();
        }
        return _openHud(hudType, force, lockTip, false, _openHudCallBack, hudName, callback);
    }

	/// <summary>
	/// 打开HUD的回调
	/// </summary>
	/// <param name="openHud">打开的hud</param>
	/// <param name="_hudType">Hud类型</param>	
	/// <param name="_callback">回调函数</param>
	private void _openHudCallBack(HudBase openHud, HudType _hudType, string _hudName = "", Callback<HudBase> _callback = null)
	{
		// A non-empty _hudName overrides the HUD's HudName; an empty one leaves it unchanged.
		if (!string.IsNullOrEmpty(_hudName))
		{
			if (openHud != null)
			{
				openHud.HudName = _hudName;
			}
		}

        if (openHud != null)
        {
            // Nest HUDs store their FillAllDCPanels list once per type, then announce the repaint
            // panels before Init1.
            if (openHud.HudLevelType == HudLevelType.Nest)
            {
                if (!DicRepaintPanels.ContainsKey(_hudType))
                {
                    DicRepaintPanels.Add(_hudType, openHud.FillAllDCPanels);
                }
                BroadcastMsg.Instance.Broadcast<HudBase>(MSG_HUD.SHOW_REPAINT_PANELS.ToString(), openHud);
                openHud.Init1();

                // With no pending web requests, opening is started by broadcast and the caller's
                // callback travels with it. Otherwise the callback runs now and
                // START_OPEN_NEST_PANEL is not sent from here.
                if (openHud.ReqWebs.Count <= 0)
                {
                    BroadcastMsg.Instance.Broadcast<HudBase, Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), openHud, _callback);
                }
                else
                {
                    if (_callback != null)
                    {
                        _callback.Invoke(openHud);
                    }
                }
            }
            else
            {
                // Keeps one shown HUD per level: a different HUD on this level is closed first,
                // without force. If that HUD is itself still opening, the close is rejected and it
                // stays.
                if (_allShowHuds.ContainsKey(openHud.HudLevelType))
                {
                    if (_allShowHuds[openHud.HudLevelType].HudType != _hudType)
                    {
                        _closeHud(_allShowHuds[openHud.HudLevelType].HudType, false, null, false);
                    }
                }
                // Non-Nest order: caller callback, then Init1, then OpenPanel, then registration
                // as shown in AllHuds.
                if (_callback != null)
                {
                    _callback.Invoke(openHud);
                }
                openHud.Init1();
                openHud.OpenPanel(null);

                AllHuds.Instance.AddShowHud(openHud);
            }
        }
    }
        /// <summary>
        /// 打开HUD的最后转调函数
        /// </summary>
        /// <param name="hudType">Hud类型</param>
        /// <param name="force">强行打开Hud(可造成对其他界面的破坏，直接使用有可能造成Bug)</param>
        /// <param name="isAsync">是否异步加载（如果异步加载需要有回调函数）</param>
        /// <param name="callBack">完成回调函数</param>
        /// <param name="_hudName"></param>
        /// <returns></returns>
        private HudBase _openHud(HudType hudType, bool force = false, bool lockTip = true, bool isAsync = false, Callback<HudBase, HudType, string, Callback<HudBase>> callBack = null, string _hudName = "",
        Callback<HudBase> openCallBack = null)
    {
        // force bypasses this check and also the lock and blacklist checks below.
        if (_openingHuds.ContainsKey(hudType))
        {
            if (!force)
            {
                return null;
            }
        }
        if (!force)
        {
            // Every system mapped to this HUD type must be unlocked or allowed while locked. The
            // first one that fails blocks the open, and shows a tip only when lockTip is set.
            foreach (var systemType in Common.SystemToHudsDict)
            {
                if (systemType.Value == hudType)
                {
                    if (!SystemUtil.IsUnlockSystem(systemType.Key))
                    {
                        if (!Common.CanOpenHudWhenLock(systemType.Key))
                        {
                            if (lockTip)
                            {
                                HudTips.Instance.PlayTip(SystemUtil.GetLockTip(systemType.Key));
                            }
                            return null;
                        }
                    }
                }
            }

            //如果是黑名单玩家    则不打开该页面
            if (hudType == HudType.HudIntegralMatch)
            {
                // The blacklist tips below are shown regardless of lockTip.
                if (ProxyUser.Instance.IsBlackUser(BlackListType.ThreeVsThree))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.ThreeVsThree]);
                    return null;
                }
            }
            else if (hudType == HudType.Hud3vs3Ready)
            {
                if (ProxyUser.Instance.IsBlackUser(BlackListType.OneVsOne))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.OneVsOne]);
                    return null;
                }
            }
            else if (hudType == HudType.HudYaoQianShu)
            {
                if (ProxyUser.Instance.IsBlackUser(BlackListType.ShakeTree))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.ShakeTree]);
                    return null;
                }
            }
            else if (hudType == HudType.HudRoyalDuel)
            {
                if (ProxyUser.Instance.IsBlackUser(BlackListType.RoyalDuel))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.RoyalDuel]);
                    return null;
                }
            }
            else if (hudType == HudType.HudNewLottery)
            {
                if (ProxyUser.Instance.IsBlackUser(BlackListType.TenDraw))
                {
                    HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.TenDraw]);
                    return null;
                }
            }
        }

        HudBase hud = null;

        // An instance already held by AllHuds is reused and passed straight to the callback; the
        // prefab is loaded only when none is found.
        hud = AllHuds.Instance.FindHud(hudType);
        if (hud == null)
        {
            // The wait panel is opened through the synchronous path. The resource manager later
            // calls LoadCallBack, while this call returns null at once.
            if (isAsync)
            {
                Instance.OpenHud(HudType.HudWaitLoadPanel);
                Singleton<SyncLoad.ResourceManager>.Instance.LoadHud(hudType.ToString(), hudType, force, callBack, openCallBack, LoadCallBack, typeof(Object), _hudName);
            }
            else
            {
                // The prefab path is derived from the enum name. A failed load returns null
                // without invoking any callback.
                string tempPath = AssetBundleManager.Convert2AssetBundlePath(hudType.ToString(), ResourceType.Hud);
                GameObject AssetBundlePrefab = GameRunningData.Instance.Load(tempPath, CacheResType.None) as GameObject;
                if (AssetBundlePrefab == null)
                {
                    return null;
                }
                hud = Object.Instantiate(AssetBundlePrefab.gameObject).GetComponent<HudBase>();
                hud.name = hudType.ToString();

                //如果强制打开 会略过销毁Hud的步骤  在销毁时再对closeinghud进行管理
                if (!force)
                {
                    // Finding any closing HUD on the same level means the new HUD is also added to
                    // AllHuds as hidden before the callback. The method then returns early with
                    // it.
                    foreach (var closeHud in _closingHuds)
                    {
                        if (closeHud.Value.HudLevelType == hud.HudLevelType)
                        {
                            if (hud != null)
                            {
                                AllHuds.Instance.AddHideHud(hud);
                            }
                            if (callBack != null)
                            {
                                callBack(hud, hudType, _hudName, openCallBack);
                            }
                            return hud;
                        }
                    }
                }

                if (callBack != null)
                {
                    callBack(hud, hudType, _hudName, openCallBack);
                }
            }
        }
        else
        {
            // The existing instance goes through the same callback, so the level replacement and
            // Init1 in _openHudCallBack run again.
            if (callBack != null)
            {
                callBack(hud, hudType, _hudName, openCallBack);
            }
        }
        return hud;
    }

	/// <summary>
	/// 资源加载完毕回调函数
	/// </summary>
	/// <param name="_param">_param.hudType :Hud类型  _param.force :强行打开Hud  _param.callBack :同步打开Hud完毕回调函数</param>
	/// <param name="_obj">_obj :加载好的资源</param>
	private void LoadCallBack(ResLoadParams _param, UnityEngine.Object _obj)
	{
		// Mirrors the synchronous instantiation branch of _openHud, using the values stored in the
		// load parameters.
		ResLoadHudParams _hudParam = _param as ResLoadHudParams;

		// Only a loaded asset is handled.
		if (_obj != null)
		{
			HudBase hud = null;
			GameObject AssetBundlePrefab = null;
			AssetBundlePrefab = _obj as GameObject;
			hud = Object.Instantiate(AssetBundlePrefab.gameObject).GetComponent<HudBase>();
			hud.name = _hudParam.hudType.ToString();

			//如果强制打开 会略过销毁Hud的步骤  在销毁时再对closeinghud进行管理
			if (!_hudParam.force)
			{
				foreach (var closeHud in _closingHuds)
				{
					if (closeHud.Value.HudLevelType == hud.HudLevelType)
					{
						if (hud != null)
						{
							AllHuds.Instance.AddHideHud(hud);
						}
						if (_hudParam.callBack != null)
						{
							_hudParam.callBack(hud, _hudParam.hudType, _hudParam.hudType.ToString(), _hudParam.openCallBack);
						}
						// The wait panel opened by the asynchronous branch is force-closed after
						// the open callback, on both exit paths.
						Instance.CloseHud(HudType.HudWaitLoadPanel, true);
						return;
					}
				}
			}
			
			if (_hudParam.callBack != null)
			{
				_hudParam.callBack(hud, _hudParam.hudType, _hudParam.hudName, _hudParam.openCallBack);
			}

            Instance.CloseHud(HudType.HudWaitLoadPanel, true);
		}

	}
	
	/// <summary>
	/// 关闭Hud界面开始调用
	/// </summary>
	/// <param name="hudType">Hud 类型</param>
	/// <param name="force">强制关闭hud</param>
	/// <param name="callback">关闭回调函数</param>
	public HudBase CloseHud(HudType hudType, bool force = false, Callback callback = null, bool _immediate = false)
	{
		// Public entry; all closing logic is in _closeHud.
		return _closeHud(hudType, force, callback, _immediate);
	}

	public HudBase _closeHud(HudType hudType, bool force = false, Callback callback = null, bool _immediate = false)
	{
		#region 处理如果界面正在开启则直接关闭
		//正在开启有两种情况 一种是在加载资源 另一种是正在开启动,在开启动画显示时,打开界面默认不允许通过Open打开,除非是强行开启
		if (_openingHuds.ContainsKey(hudType))
		{
			if (!force)
			{
				return null;
			}
		}
		#endregion
		
		// A null result means nothing was closed, which is how CloseNestHud decides whether a Nest
		// HUD was really closed.
		HudBase hud = AllHuds.Instance.FindHud(hudType);
		if (hud != null)
		{
			// With _immediate, the HUD is not registered as closing, so ClickIntervalManager is
			// not disabled for a Nest HUD.
			if (!_immediate)
			{
				AddClosingHud(hud);
			}
            // A Nest HUD can still be marked as opening here only when force passed the check
            // above. That mark is dropped now.
            if (hud.HudLevelType == HudLevelType.Nest)
            {
                if (_openingHuds.ContainsKey(hud.HudType))
                {
                    _openingHuds.Remove(hud.HudType);
                }
            }
            // Repaint panels are hidden for HUDs of every level, not only Nest.
            BroadcastMsg.Instance.Broadcast<HudBase>(MSG_HUD.INVISIABLE_REPAINT_PANELS.ToString(), hud);
            if (hud.HudLevelType == HudLevelType.Nest)
            {
                // Nest closing is driven by this broadcast, which carries the caller's callback.
                // NotifyCloseHud is not called from this method for Nest HUDs.
                BroadcastMsg.Instance.Broadcast<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), hud, callback);
            }
            else
            {
                // When ClosePanel completes, the caller's callback runs once (it is cleared
                // afterwards) and then NotifyCloseHud updates the dictionaries and broadcasts
                // CLOSE_HUD.
                hud.ClosePanel(()=>
                {
                    if (callback != null) { callback(); callback = null; }
                    Instance.NotifyCloseHud(hud);
                });
            }
            return hud;
        }
		return null;
	}

	/// <summary>
	/// 关闭当前所有的HUD
	/// </summary>
	public void CloseAllHud()
	{
		// Types are copied first because closing can reach NotifyCloseHud, which removes entries
		// from _allShowHuds. The closes are not forced, so HUDs still opening stay open.
		List<HudType> temp = new List<HudType>();

		foreach (HudBase hud in _allShowHuds.Values)
		{
			temp.Add(hud.HudType);
		}
		for (int i = 0; i < temp.Count; i++)
		{
			Instance.CloseHud(temp[i]);
		}
	}

	/// <summary>
	/// 为了防止Loading界面过大,移除永生物体的事件
	/// </summary>
	public void ReleaseAllListeners() {
		// Shown HUDs release their listeners only if they registered some. Hidden HUDs in AllHuds
		// get ReleaseSpecialListener instead.
		foreach (KeyValuePair<HudLevelType, HudBase> item in _allShowHuds)
		{
			if (item.Value != null && item.Value.AddedListener)
				item.Value.ReleaseListener();
		}

		foreach (KeyValuePair<HudType, HudBase> item in AllHuds.Instance.AllHideHuds)
		{
			if (item.Value != null)
				item.Value.ReleaseSpecialListener();
		}
	}

	/// <summary>
	/// 获取当前HUD
	/// </summary>
	/// <param name="hudType">Hud 类型.</param>
	public HudBase GetHud(HudType hudType)
	{
		// Searches only HUDs added through NotifyOpenHud and not yet removed. A HUD that is only
		// opening or hidden returns null.
		foreach (HudBase hud in _allShowHuds.Values)
		{
			if (hud.HudType == hudType)
				return hud;
		}
		return null;
	}
    public void ClearHudInDict(HudType hudType)
    {
    }

	/// <summary>
	/// 通过HUD的层级等级获取HUD
	/// </summary>
	/// <param name="hudLvelType">Hud lvel type.</param>
	public HudBase GetHudByLevelType(HudLevelType hudLvelType)
	{
		// Linear scan that gives the same result as looking up hudLvelType in _allShowHuds.
		foreach (KeyValuePair<HudLevelType, HudBase> item in _allShowHuds)
		{
			if (item.Key == hudLvelType)
			{
				return item.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// 清除所有HUD
	/// </summary>
	public void ClearAllHud()
	{
		// End is called only on shown HUDs. Afterwards every tracking collection, including
		// AllHuds, is emptied, while DicRepaintPanels is left as it is.
		foreach (KeyValuePair<HudLevelType, HudBase> item in _allShowHuds)
		{
			item.Value.End();
		}
		_allShowHuds.Clear();
		if (AllHuds.Instance != null)
		{
			AllHuds.Instance.Clear();
		}
		_openingHuds.Clear();
		_closingHuds.Clear();
	}

    #region Notify
    
	/// <summary>
	/// 通知已经开启界面Hud
	/// </summary>
	/// <param name="hud">Hud</param>
	public void NotifyOpenHud(HudBase hud)
	{
		// Replaces whatever HUD held this level; the replaced HUD is neither closed nor notified
		// here.
		if (!_allShowHuds.ContainsKey(hud.HudLevelType))
		{
			_allShowHuds.Add(hud.HudLevelType, hud);
		}
		else
		{
			_allShowHuds[hud.HudLevelType] = hud;
		}
		
		if (_openingHuds.ContainsKey(hud.HudType))
		{
			_openingHuds.Remove(hud.HudType);
		}
		
		if (_closingHuds.ContainsKey(hud.HudType))
		{
			_closingHuds.Remove(hud.HudType);
		}

        // Re-enables clicks that AddOpeningHud or AddClosingHud disabled for a Nest HUD.
        if (hud.HudLevelType == HudLevelType.Nest)
        {
            ClickIntervalManager.Instance.EnableClick();
        }
    }
	
	/// <summary>
	/// Hud倒带时调用
	/// </summary>
	/// <param name="hud">被倒带的Hud</param>
	public void OnHudRewind(HudBase hud)
	{
	    // The HUD is ended and then kept hidden in AllHuds for reuse, unless its close type is
	    // Destroy, in which case its GameObject is destroyed.
	    hud.End();
        if (hud.HudCloseType != HudCloseType.Destroy)
        {
            AllHuds.Instance.AddHideHud(hud);
        }
        else
		{
			Object.Destroy(hud.gameObject);
		}
	}

	/// <summary>
	/// 通知界面已经关闭
	/// </summary>
	/// <param name="hud">Hud</param>
	public void NotifyCloseHud(HudBase hud)
	{
		// The level entry is removed only if it still points to this HUD, so a newer HUD that
		// already took the level stays shown.
		if (_allShowHuds.ContainsKey(hud.HudLevelType) && _allShowHuds[hud.HudLevelType] == hud)
		{
			_allShowHuds.Remove(hud.HudLevelType);
		}
		
		if (_openingHuds.ContainsKey(hud.HudType))
		{
			_openingHuds.Remove(hud.HudType);
		}

		if (_closingHuds.ContainsKey(hud.HudType))
		{
			_closingHuds.Remove(hud.HudType);
		}
		
		// Announces every notified close, whatever the level.
		BroadcastMsg.Instance.Broadcast<HudType>(MSG_HUD.CLOSE_HUD.ToString(), hud.HudType);

        if (hud.HudLevelType == HudLevelType.Nest)
        {
            ClickIntervalManager.Instance.EnableClick();
        }
    }

	/// <summary>
	/// Huds初始化时调用
	/// </summary>
	/// <param name="hud">被初始化的Hud</param>
	public void OnHudInit1(HudBase hud)
	{
		// Registers the HUD as shown in AllHuds and as opening. Non-forced opens and closes of its
		// type are then rejected until NotifyOpenHud, NotifyCloseHud or OpenHudRequestFailed
		// clears the mark.
		AllHuds.Instance.AddShowHud(hud);
		AddOpeningHud(hud);
	}

	/// <summary>
	/// 当开启界面时调用
	/// </summary>
	/// <param name="hud">Hud.</param>
	public void AddOpeningHud(HudBase hud)
	{
        // Clicks stay disabled for Nest HUDs until NotifyOpenHud or NotifyCloseHud re-enables
        // them. The indexer below overwrites any earlier entry of the same type.
        if (hud.HudLevelType == HudLevelType.Nest)
        {
            ClickIntervalManager.Instance.DisableClick();
        }
		_openingHuds[hud.HudType] = hud;
	}

	/// <summary>
	/// 当关闭界面时调用
	/// </summary>
	/// <param name="hud">Hud.</param>
	public void AddClosingHud(HudBase hud)
	{
        // Same as AddOpeningHud, but records the HUD in the closing dictionary instead.
        if (hud.HudLevelType == HudLevelType.Nest)
        {
            ClickIntervalManager.Instance.DisableClick();
        }
		_closingHuds[hud.HudType] = hud;
	}
	#endregion

	/// <summary>
	/// 打开界面依赖的请求返回错误
	/// </summary>
	/// <param name="hudType">Hud类型</param>
	public void OpenHudRequestFailed(HudType hudType)
	{
		// The opening mark is cleared first so the non-forced CloseHud below is not rejected.
		if (_openingHuds.ContainsKey(hudType))
		{
			_openingHuds.Remove(hudType);
		}
		Instance.CloseHud(hudType);
	}

	/// <summary>
	/// 关闭Nest界面,Nest界面关闭后其它界面也一起关闭
	/// </summary>
	public bool CloseNestHud()
	{
		// Prefers a Nest HUD that is still opening, then the shown Nest HUD, and force-closes it.
		// Only if that close succeeds are the other shown HUDs force-closed, except HudMain,
		// HudMask and HudPlotDialog. Returns true only in that case.
		HudType type = HudType.None;
		
		foreach (KeyValuePair<HudType, HudBase> item in Instance.OpeningHuds)
		{
			if (item.Value.HudLevelType == HudLevelType.Nest)
			{
				type = item.Key;
				break;
			}
		}
		
		if (type == HudType.None && Instance.AllShowHuds.ContainsKey(HudLevelType.Nest))
		{
			type = Instance.AllShowHuds[HudLevelType.Nest].HudType;
		}
		
		//如果还没关闭则说明家园已经开启
		if (type != HudType.None && Instance.CloseHud(type, true) != null)
		{
			if(_tempHuds == null)
			{
				_tempHuds = new List<HudType>();
			}
			if (_tempHuds != null)
			{
				_tempHuds.Clear();
			}
			// Types are snapshotted before closing so that _allShowHuds is not changed during
			// enumeration.
			foreach (HudBase hud in Instance.AllShowHuds.Values)
			{
                if (hud.HudType == HudType.HudMain || hud.HudType == HudType.HudMask||hud.HudType==HudType.HudPlotDialog) continue;//剧情关掉  除去 新手引导界面
                _tempHuds.Add(hud.HudType);
			}
			foreach (HudType item in _tempHuds)
			{
				Instance.CloseHud(item, true);
			}
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 保存需要永生的Hud
	/// </summary>
	public void DontDestroyHuds()
	{
		// Rebuilds _dontHuds from the shown, opening and closing dictionaries and from AllHuds'
		// hidden HUDs, keeping those flagged DontDestroy and skipping duplicates. Each one is then
		// passed to DontDestroyOnLoadScript.ReturnPreLoadHuds.
		_dontHuds.Clear();
		foreach (KeyValuePair<HudLevelType, HudBase> item in _allShowHuds)
		{
			if (item.Value != null && item.Value.DontDestroy)
			{
				if(!_dontHuds.Contains(item.Value))
				{
					_dontHuds.Add(item.Value);
				}
			}
		}
		
		foreach (KeyValuePair<HudType, HudBase> item in _openingHuds)
		{
			if (item.Value != null && item.Value.DontDestroy)
			{
				if(!_dontHuds.Contains(item.Value))
				{
					_dontHuds.Add(item.Value);
				}
			}
		}

		foreach (KeyValuePair<HudType, HudBase> item in _closingHuds)
		{
            if (item.Value != null && item.Value.DontDestroy)
            {
                if (!_dontHuds.Contains(item.Value))
                {
                    _dontHuds.Add(item.Value);
                }
            }
        }

        if (AllHuds.Instance != null)
        {
            foreach (KeyValuePair<HudType, HudBase> item in AllHuds.Instance.AllHideHuds)
            {
                if (item.Value != null && item.Value.DontDestroy)
                {
                    if (!_dontHuds.Contains(item.Value))
                    {
                        _dontHuds.Add(item.Value);
                    }
                }
            }
        }

        for (int i = 0; i < _dontHuds.Count; i++)
		{
			if (DontDestroyOnLoadScript.Instance != null && _dontHuds[i].DontDestroy)
			{
				DontDestroyOnLoadScript.Instance.ReturnPreLoadHuds(_dontHuds[i]);
			}
		}
    }
	
	/// <summary>
	/// 设置Hud相机层级
	/// </summary>
	/// <param name="trans"></param>
	/// <param name="layerName"></param>
	public void SetHudSortingLayer(Transform trans, string layerName = "")
	{
		// The layer is looked up by name and applied through ChangeLayer, passing true as its
		// second argument.
		trans.ChangeLayer(LayerMask.NameToLayer(layerName), true);
	}
}

/*
 * Base MonoBehaviour for HUD panels that HudManager opens and closes. Opening resets state through
 * Init, then either shows the panel at once or waits for a coroutine, HTTP replies or socket
 * replies. After that it plays PanelEffect tweens, and only the first effect's completion reports
 * back through DoTweenOpenCallback. Closing runs the same effects in reverse, ending in
 * DoTweenCloseCallback and HudManager.OnHudRewind, and HudCloseType decides how the object is
 * hidden. The flags _init, _addListener and DoTweenAtInitt, plus the request counters, keep the
 * steps from running twice or out of order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class HudBase : MonoBehaviour {

    #region 适配iPhoneX

    public UIWidget m_SafeAreaWidget;//适配安全区UI
    public UIWidget m_FullScreenWidget;//人物头像, 顶部信息条窗口第一层背景
    public bool MaskIgnoreGuide;

    /// <summary>
    /// Height is scaled by the safe area's share of the screen height, and width then follows the
    /// safe area's aspect. Example: screen height 1100, safe area 500x1000, widget height 880 gives
    /// height 800 and width 500/1000*800 = 400. The int casts truncate.
    /// </summary>
    protected void _FitScreen()
    {
        if(m_SafeAreaWidget != null)
        {
            Rect rt = NGUITools.SafeArea;
            m_SafeAreaWidget.height = (int)(rt.height / Screen.height * m_SafeAreaWidget.height);
            m_SafeAreaWidget.width = (int)(rt.width / rt.height * m_SafeAreaWidget.height);
        }
        if(m_FullScreenWidget != null)
        {
            // The full-screen widget keeps its height and takes the screen's aspect: a 1920x1080
            // screen with height 720 gives width 1280.
            m_FullScreenWidget.width = (int)(Screen.width * 1f/ Screen.height * m_FullScreenWidget.height);
        }
    }

    public virtual void Init1()
    {
        // Fitting and HudManager.OnHudInit1 run once per lifetime of _init, which only End clears.
        if (_init)//如果已经初始化了，那么初始化1就不会执行了，直接返回。
        {
            return;
        }
        _FitScreen();
        HudManager.Instance.OnHudInit1(this);
        _init = true;
    }

    #endregion

    public string HudName;

    /// <summary>
    /// 强制关闭就是不播关闭动画，直接关闭
    /// </summary>
    public bool Invoke_CloseForce = false;
    /// <summary>
    /// Init clears this and Invoke_CloseForce, so values set before OpenPanel are lost.
    /// InvokeCloseCallback runs it at most once.
    /// </summary>
    public Callback Invoke_CloseCallback = null;

    public virtual void OpenPanel(Callback<HudBase> openNestPanelSuccessCallback)
    {
        // Kept until DoTweenOpenCallback fires it.
        _openNestPanelSuccessCallback = openNestPanelSuccessCallback;
        // For listed HudTypes the wait panel opens and the panel stays unshown until
        // InitByCoroutineCallback runs. The base InitByCoroutine only yields once and does not
        // call it.
        if (ConfigManager.Instance.NeedOpenWaitingPanelHuds.Contains(HudType))
        {
            Init();
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false, null, true);
            GameRunningData.Instance.StartCoroutine(InitByCoroutine());
            return;
        }
        //如果没有东西插入到列表里，那么就不播动画了，否则动画由各脚本直接控制
        Init();
        ShowHud();
        // An empty effect list completes the open at once. Otherwise tweens start only while
        // DoTweenAtInitt is true. HttpRequest and Request set it false, so the request callbacks
        // finish the open instead.
        if (PanelEffects == null || PanelEffects.Count == 0)
            DoTweenOpenCallback();
        else if(DoTweenAtInitt)
            DoTween();
    }

    protected float _timing;
    protected NestCommonPanel _nestCommonPanel;

    protected bool _init=false;

    /// <summary>
    /// Panel depth captured on the first Init only. Later Inits restore it, and AddPanelDepth
    /// offsets from it.
    /// </summary>
    int _oldPanelDepth;
    bool _getOldPanelDepth = false;

    public virtual void ClosePanel(Callback closePanelCallback)
    {
        DoTweenRewind(closePanelCallback);
    }

    public void InitListener()
    {
        if (!_addListener)
        {
            AddListener();
        }
    }
    public virtual void Init()
    {
        // Alpha goes back to 1 so a panel faded out earlier reopens fully visible.
        InitPanelAlpha();
        _timing = 0;

        // _addListener prevents double subscription when Init runs on every open.
        if (!_addListener)
        {
            AddListener();
        }

        _doTween = false;

        _callBackCount = 0;

        // Creates the mask on the first open with AutoMask, or destroys it when AutoMask is false.
        UpdateAutoMaskDisplay(AutoMask);

        // Refills effects emptied by ClearPanelEffect from their clones. If no clones exist the
        // list stays empty and the open completes without tweens.
        if (PanelEffects == null || PanelEffects.Count == 0)
            PanelEffects = new List<PanelEffect>(CopyPanelEffects);

        if (HudPanel != null)
        {
            if (!_getOldPanelDepth)
            {
                _oldPanelDepth = HudPanel.depth;
                _getOldPanelDepth = true;
            }
            if (HudPanel.depth != _oldPanelDepth)
            {
                HudPanel.depth = _oldPanelDepth;
            }
            
        }

        Invoke_CloseForce = false;
        Invoke_CloseCallback = null;
    }

    public virtual IEnumerator InitByCoroutine()
    {
        // Waits one frame and ends.
        yield return null;
    }
    public void InitByCoroutineCallback()
    {
        // Makes the same show-or-tween decision as OpenPanel, then removes the wait panel opened
        // there.
        ShowHud();
        if (PanelEffects == null || PanelEffects.Count == 0)
            DoTweenOpenCallback();
        else if (DoTweenAtInitt)
            DoTween();
        CloseWaitLoadingPanel();
    }
    public void CloseWaitLoadingPanel()
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null);
    }

    public virtual void End()
    {
        // Only a HUD that went through Init1 releases listeners. Clearing _init lets Init1 fit and
        // register again.
        if (!_init)
        {
            return;
        }

        //释放注册的消息侦听
        ReleaseListener();
        _timing = 0;
        _init = false;

    }


    public virtual void InvokeCloseCallback()
    {
        if (Invoke_CloseCallback != null)
        {
            // Runs the callback before HideHud, so it executes while the object is still active.
            // With HudCloseType.Destroy, HideHud then destroys the object.
            Invoke_CloseCallback();
            Invoke_CloseCallback = null;
        }
        HideHud();
    }

    protected bool _addListener;
    public bool AddedListener { get { return _addListener; } }

    public virtual void AddListener()
    {
        // Each handler added here has a matching release in ReleaseListener. A change to one list
        // needs the same change in the other, or handlers stay subscribed after End.
        Broadcast.BroadcastMsg.Instance.AddListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnCloseHud);
        Broadcast.BroadcastMsg.Instance.AddListener<HudBase>(MSG_HUD.SHOW_REPAINT_PANELS.ToString(), SetFillAllDCPanelsShow);
		Broadcast.BroadcastMsg.Instance.AddListener<HudBase>(MSG_HUD.INVISIABLE_REPAINT_PANELS.ToString(), SetFillAllDCPanelsInvisible);

        _addListener = true;
    }

    public virtual void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<HudType>(MSG_HUD.CLOSE_HUD.ToString(), OnCloseHud);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<HudBase>(MSG_HUD.SHOW_REPAINT_PANELS.ToString(), SetFillAllDCPanelsShow);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<HudBase>(MSG_HUD.INVISIABLE_REPAINT_PANELS.ToString(), SetFillAllDCPanelsInvisible);

        _addListener = false;
    }

    public virtual void ReleaseSpecialListener()
    {

    }


    public virtual void Update()
    {
        // Seconds since the last Init or End, as both reset it.
        _timing += Time.deltaTime;
    }

    public bool AutoMask;
    public bool AutoMaskCloseWhenClick = true;

    public float AutoMaskAlpha = 1.0f;
    public float AutoMaskAlphaTime = 0.0f;
    /// <summary>
    /// These three values are passed to UIMask.Show each time the mask is shown.
    /// </summary>
    public float AutoMaskCantClickDuration = 0.0f;

    protected UIMask _mask = null;

    public void SetMaskActiveTrue()
    {
        if (_mask != null)
            _mask.Show(AutoMaskAlphaTime,AutoMaskAlpha,AutoMaskCantClickDuration);
    }

    public void UpdateCantClickDuration(float duration)
    {
        if (_mask != null)
        {
            _mask.UpdateCantClickDuration(duration);
        }
    }

    public void UpdateAutoMaskDisplay(bool autoMask)
    {
        // Loads the mask prefab once and parents it under Root at local origin with unit scale, so
        // Root must be set when AutoMask is true.
        if (autoMask && _mask == null)
        {
            GameObject g=GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Mask", CacheResType.None) as GameObject;
            GameObject gg = GameObject.Instantiate(g);
            gg.transform.parent = Root.transform;
            gg.transform.localScale = Vector3.one;
            gg.transform.localPosition = Vector3.zero;
            _mask = gg.GetComponent<UIMask>();
            _mask.Init(this,MaskIgnoreGuide);
        }
        if (!autoMask)
        {
            if (_mask != null)
                Destroy(_mask.gameObject);
        }
	else
	{
	    // Runs on every call with autoMask true, including the first right after creation.
	    SetMaskActiveTrue();
	}
    }


    public GameObject Root;

    public UIPanel HudPanel;
    public HudType HudType;

    public float PanelEffectDelay;
    public List<PanelEffect> PanelEffects;
    protected bool _doTween = false;

    public bool DoTweening = false;

    public HudLevelType HudLevelType = HudLevelType.Middle1;
    public HudCloseType HudCloseType = HudCloseType.Hide;
    public bool DontDestroy = false;

    public bool NestCommonDecorate = true;
    public List<UIPanel> FillAllDCPanels = new List<UIPanel>();

    public string BackgroundNameIfNest = string.Empty;

    /// <summary>
    /// Turned false while HTTP or socket requests are pending and back to true when all succeed.
    /// </summary>
    [HideInInspector]
    public bool DoTweenAtInitt = true;

    public virtual void DoTween(bool force = false)
    {
        // Shows the mask after the same delay the effects use, so mask and panel appear together.
        if (_mask != null)
            GameRunningData.Instance.Timer(PanelEffectDelay, SetMaskActiveTrue);
        _doTween = true;
        for (int i = 0; i < PanelEffects.Count; i++)
        {
            if (PanelEffects[i] != null)
            {
                // Stops any running open or close tween on the same transform before starting the
                // new one.
                PanelEffects[i].Trans.DOKill();
                // Only the first effect carries the completion callback, so its duration decides
                // when the open is reported. If entry 0 is null, DoTweenOpenCallback is not called
                // from here.
                if (i == 0)
                {
                    PanelEffects[i].Do(PanelEffectDelay, false, DoTweenOpenCallback);
                }
                else
                {
                    PanelEffects[i].Do(PanelEffectDelay);
                }
            }
        }
        DoTweening = true;
    }
    Callback _doTweenRewindCallback = null;
    public virtual void DoTweenRewind(Callback callback)
    {
        // Stored and fired once by DoTweenCloseCallback after the reverse tweens finish.
        _doTweenRewindCallback = callback;
        _doTween = false;
        // With no effects the close completes in the same call.
        if (PanelEffects == null || PanelEffects.Count == 0)
            DoTweenCloseCallback();
        else
        {
            for (int i = 0; i < PanelEffects.Count; i++)
            {
                if (PanelEffects[i] != null)
                {
                    PanelEffects[i].Trans.DOKill();
                    // As in DoTween, the first effect's reverse tween alone signals the end of the
                    // close.
                    if (i == 0)
                    {
                        PanelEffects[i].Do(PanelEffectDelay, true, DoTweenCloseCallback);
                    }
                    else
                    {
                        PanelEffects[i].Do(PanelEffectDelay, true);
                    }
                }
            }
            DoTweening = true;
        }
    }

    public virtual void DoTweenCloseCallback()
    {
        DoTweening = false;
        // The callback runs before HudManager.OnHudRewind, and it is cleared so a later rewind
        // without a callback does not repeat it.
        if (_doTweenRewindCallback != null)
        {
            _doTweenRewindCallback.Invoke();
            _doTweenRewindCallback = null;
        }
        HudManager.Instance.OnHudRewind(this);
    }
    public void CloseNestCommonPanelCallback()
    {
    }

    #region Nest
    Callback<HudBase> _openNestPanelSuccessCallback;

    public virtual void DoTweenOpenCallback()
    {
        DoTweening = false;
        // Fires the nest callback passed to OpenPanel at most once, then reports the open to
        // HudManager.
        if (_openNestPanelSuccessCallback != null)
        {
            _openNestPanelSuccessCallback(this);
            _openNestPanelSuccessCallback = null;
        }
        HudManager.Instance.NotifyOpenHud(this);
    }
    #endregion

    #region HTTP


    public List<ReqWebBase> ReqWebs { get { return _reqWebs; } }
    
    protected List<ReqWebBase> _reqWebs = new List<ReqWebBase>();

    /// <summary>
    /// Counts successful HTTP replies for the current batch. Init and HttpRequest reset it to 0.
    /// </summary>
    protected int _callBackCount = 0;

    public virtual void ReqWeb()
    {
        // Replaces the list, so requests added earlier are dropped.
        _reqWebs = new List<ReqWebBase>();
    }

    public void AddReq(ReqWebBase req)
    {
        // Each added request reports to this HUD's counters and failure handler.
        req.ReqSuccessCallback = RequestSuccessCallback;
        req.ReqFailedCallback = RequestFailedCallback;
        _reqWebs.Add(req);
    }

    public virtual void RequestSuccessCallback()
    {
        _callBackCount++;
        // Example: three requests, so the third success makes 3 == 3 and the panel opens. A
        // failure does not increment the counter, so that batch never reaches the total.
        if (_reqWebs.Count == _callBackCount)
        {
            DoTweenAtInitt = true;
            // Nest-level HUDs are not shown here. They broadcast START_OPEN_NEST_PANEL with a null
            // callback, and the listener does the opening.
            if(HudLevelType==HudLevelType.Nest)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<HudBase,Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), this ,null);
            }
            else
            {
                ShowHud();
                if (PanelEffects == null || PanelEffects.Count == 0)
                    DoTweenOpenCallback();
                else if (DoTweenAtInitt)
                    DoTween();
            }
            _callBackCount = 0;
        }
    }

    public virtual void RequestFailedCallback(int errorResult)
    {
        // A failure also goes to HudManager.OpenHudRequestFailed for this HudType.
        Common.RequestFailedCallback(errorResult);
        HudManager.Instance.OpenHudRequestFailed(HudType);
    }

    /// <summary>
    /// reutrn: is has httpgetlist
    /// </summary>
    /// <returns></returns>
    public bool HttpRequest()
    {
        // Returns false without a login record or with no queued requests, meaning nothing is
        // pending. True means every request was sent and the open waits for replies.
        _callBackCount = 0;
        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }
        else
        {
            if (_reqWebs == null || _reqWebs.Count == 0)
            {
                return false;
            }
            else
            {
                if (ConfigManager.Instance.NeedOpenWaitingPanelHuds.Contains(HudType))
                {
                    HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false, null, true);
                }
                DoTweenAtInitt = false;
                for (int i = 0; i < _reqWebs.Count; i++)
                {
                    _reqWebs[i].HttpRequest();
                }
                return true;
            }
        }
    }

    public List<WebSocketMsgBase> ReqWebSockets { get { return _reqWebSockets; } }

    protected List<WebSocketMsgBase> _reqWebSockets = new List<WebSocketMsgBase>();

    protected int _callSocketBackCount = 0;

    public virtual void ReqWebSocket()
    {
        // Replaces the socket request list, dropping earlier ones.
        _reqWebSockets = new List<WebSocketMsgBase>();
    }

    public void AddReqSocket(params WebSocketMsgBase[] req)
    {
        // Accepts any number of messages and wires each to the socket counters.
        for (int i = 0; i < req.Length; i++)
        {
            req[i].ReqSuccessCallback = RequestSocketSuccessCallback;
            req[i].ReqFailedCallback = RequestSocketFailedCallback;
            _reqWebSockets.Add(req[i]);
        }
    }

    public virtual void RequestSocketSuccessCallback()
    {
        _callSocketBackCount++;
        // Same completion rule as the HTTP path, but this one also closes the wait panel and
        // resets its own counter.
        if (_reqWebSockets.Count == _callSocketBackCount)
        {
            DoTweenAtInitt = true;
            if (HudLevelType == HudLevelType.Nest)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<HudBase, Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), this, null);
            }
            else
            {
                ShowHud();
                if (PanelEffects == null || PanelEffects.Count == 0)
                    DoTweenOpenCallback();
                else if (DoTweenAtInitt)
                    DoTween();
            }
            CloseWaitLoadingPanel();
            _callSocketBackCount = 0;
        }
    }

    public virtual void RequestSocketFailedCallback(int errorResult)
    {
        // Socket failures are handled the same way as HTTP failures.
        Common.RequestFailedCallback(errorResult);
        HudManager.Instance.OpenHudRequestFailed(HudType);
    }

    /// <summary>
    /// reutrn: is has httpgetlist
    /// </summary>
    /// <returns></returns>
    public bool Request()
    {
        // Same contract as HttpRequest, applied to the socket list with its own counter.
        _callSocketBackCount = 0;
        if (ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }
        else
        {
            if (_reqWebSockets == null || _reqWebSockets.Count == 0)
            {
                return false;
            }
            else
            {
                if (ConfigManager.Instance.NeedOpenWaitingPanelHuds.Contains(HudType))
                {
                    HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false, null, true);
                }
                // Suppresses the open tween until the socket replies arrive;
                // RequestSocketSuccessCallback sets it back to true before showing the panel.
                DoTweenAtInitt = false;
                for (int i = 0; i < _reqWebSockets.Count; i++)
                {
                    _reqWebSockets[i].Request();
                }
                return true;
            }
        }
    }

    #endregion



    public virtual void Invoke_Close()
    {
        // HudManager receives InvokeCloseCallback, so Invoke_CloseCallback runs and the HUD hides
        // after the manager closes it.
        HudManager.Instance.CloseHud(HudType, Invoke_CloseForce, InvokeCloseCallback);
    }

    public void ClearPanelEffect()
    {
        if (PanelEffects == null || PanelEffects.Count == 0)
            return;
        foreach (var v in PanelEffects)
        {
            // Kills running tweens and resets each effect's transform to local origin and unit
            // scale before the list is emptied.
            v.Trans.transform.DOKill();
            v.Trans.transform.localPosition = Vector3.zero;
            v.Trans.transform.localScale = Vector3.one;
        }
        // Clones are taken only the first time, while the copy list is empty, so later clears keep
        // the first snapshot.
        if (CopyPanelEffects.Count == 0)
        {
            CopyPanelEffects = new List<PanelEffect>();
            foreach (var v in PanelEffects)
            {
                CopyPanelEffects.Add(v.Clone());
            }
        }
        PanelEffects.Clear();
    }

    /// <summary>
    /// Clones that Init uses to refill PanelEffects after ClearPanelEffect.
    /// </summary>
    List<PanelEffect> CopyPanelEffects = new List<PanelEffect>();

    /// <summary>
    /// 当前Panel的透明度
    /// </summary>
    protected float _curValue = 1;

    public void InitPanelAlpha()
    {
        ChangeCurValue(1);
        UpdatePanelAlphaDisplay();
    }

    public virtual void SetPanelAlpha(float startAlpha, float endAlpha, float duration)
    {
        if (HudPanel == null)
            return;
        // The tween always starts from the panel's current alpha, because startAlpha is
        // overwritten here.
        startAlpha = HudPanel.alpha;
        ChangeCurValue(startAlpha);
        UpdatePanelAlphaDisplay();
        // Each DOTween step stores the value in _curValue, and OnUpdate pushes it to the panel.
        DOTween.To(ChangeCurValue, startAlpha, endAlpha, duration).SetEase(Ease.Linear).OnUpdate(UpdatePanelAlphaDisplay);
    }

    public virtual void ChangeCurValue(float value)
    {
        _curValue = value;
    }

    /// <summary>
    /// 更新_curValue的显示
    /// </summary>
    public virtual void UpdatePanelAlphaDisplay()
    {
        // Writes only when the value differs.
        if (HudPanel != null && HudPanel.alpha != _curValue)
            HudPanel.alpha = _curValue;
    }
    public virtual void OnCloseHud(HudType hudType)
    {

    }

    public virtual void GoTo(string param)
    {

    }

    public void AddPanelDepth(int addValue)
    {
        // Example: captured depth 10 and addValue 5 set depth and sortingOrder to 15. Calling it
        // with 0 returns to 10. The baseline is 0 until Init has run with HudPanel set.
        if (HudPanel != null && HudPanel.depth != _oldPanelDepth + addValue)
        {
            HudPanel.depth = _oldPanelDepth + addValue;
            HudPanel.sortingOrder = _oldPanelDepth + addValue;
        } 
    }

    public virtual void OnDestroy()
    {
        End();
    }

    public void ShowHud()
    {
        // The object is always activated first, so the switch below only adds layer or position
        // handling.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        // In the Test scene HudCloseType is ignored and activation is all that happens.
        if (Application.loadedLevelName == SceneName.Test.ToString())
        {
            return;
        }
        switch (HudCloseType)
        {
            case HudCloseType.HideByLayer:
                enabled = true;
                HudManager.Instance.SetHudSortingLayer(transform, "UI");
                break;
            case HudCloseType.HideByDistance:
                // Moves the panel back from where HideHud parked it and re-enables the component
                // at the end of the frame.
                transform.localPosition = new Vector3(0, 0, 0);
                GameRunningData.Instance.StartCoroutine(SetEnable());
                break;
            default:
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                break;
        }
    }

    public void HideHud()
    {
        // In the Test scene the object is always deactivated, whatever HudCloseType says.
        if (Application.loadedLevelName == SceneName.Test.ToString())
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            return;
        }
        switch (HudCloseType)
        {
            case HudCloseType.HideByLayer:
                enabled = false;
                HudManager.Instance.SetHudSortingLayer(transform, "HideHud");
                break;
            case HudCloseType.HideByDistance:
                enabled = false;
                // The component is disabled now. The panel moves to x = 100000 at the end of the
                // frame, through a coroutine run on GameRunningData.
                GameRunningData.Instance.StartCoroutine(SetPosAway());
                break;
            case HudCloseType.Destroy:
                Destroy(gameObject);
                break;
            default:
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    IEnumerator SetPosAway()
    {
        yield return new WaitForEndOfFrame();
        transform.localPosition = new Vector3(100000, 0, 0);
    }

    IEnumerator SetEnable()
    {
        yield return new WaitForEndOfFrame();
        enabled = true;
    }

    /// <summary>
    /// 显示整个Panel
    /// </summary>
    /// <param name="hud"></param>
    public virtual void SetFillAllDCPanelsShow(HudBase hud)
    {
        // Only nest-level HUDs are handled, and alpha 1 makes every registered panel visible.
        // Every HudBase with listeners runs this for each broadcast, whichever HUD is passed.
        if (hud.HudLevelType == HudLevelType.Nest)
        {
            // The first call for a nest type registers that HUD's FillAllDCPanels; later calls for
            // that type reuse that list, not this panel's.
            if(!HudManager.Instance.DicRepaintPanels.ContainsKey(hud.HudType))
                HudManager.Instance.DicRepaintPanels.Add(hud.HudType, hud.FillAllDCPanels);
            for (int i = 0; i < HudManager.Instance.DicRepaintPanels[hud.HudType].Count; i++)
                HudManager.Instance.DicRepaintPanels[hud.HudType][i].alpha = 1;
        }
    }
	
	/// <summary>
    /// 隐藏整个Panel
    /// </summary>
    /// <param name="hud"></param>
    public virtual void SetFillAllDCPanelsInvisible(HudBase hud)
    {
        // Mirror of SetFillAllDCPanelsShow: it registers the nest type's panels on first use and
        // sets each one's alpha to 0.
        if (hud.HudLevelType == HudLevelType.Nest)
        {
            if (!HudManager.Instance.DicRepaintPanels.ContainsKey(hud.HudType))
                HudManager.Instance.DicRepaintPanels.Add(hud.HudType, hud.FillAllDCPanels);
            for (int i = 0; i < HudManager.Instance.DicRepaintPanels[hud.HudType].Count; i++)
                HudManager.Instance.DicRepaintPanels[hud.HudType][i].alpha = 0;
        }
    }
}

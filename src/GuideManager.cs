/*
 * Runs tutorial guides as ordered lists of GuideData steps. TriggerGuide loads a guide's steps and
 * queues the first. TriggerStartOneGuide parks a step until its GuideBtn is registered through
 * AddGuide, and Update then counts down the step's DelayTime. StartOneGuide plays an optional
 * plot, and ContinueOneGuide shows the tip and arms the button. A button click, or a step without
 * a button, reaches EndGuide, which queues the next step or, after the last, marks the guide
 * passed and chains to NextGuideId. Update must be called each frame for delays, button waits and
 * the listener scan to advance.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class GuideManager
{
    private GuideListener _guideListener;

    private static GuideManager _instance;

    /// <summary>
    /// Steps of the running guide, in order; EndGuide finds the current step in it to choose the
    /// next.
    /// </summary>
    private List<GuideData> _curGuideDatas = new List<GuideData>();
    /// <summary>
    /// _nextGuide is the step queued to start and _curGuide the one running; StartOneGuide moves
    /// the first into the second.
    /// </summary>
    private GuideData _curGuide;
    private GuideData _nextGuide;

    /// <summary>
    /// True from TriggerStartOneGuide until EndGuide or End.
    /// </summary>
    private bool _guiding;

    private GameObject _fingerObj;
    private GuideBtn _guideBtn;
    public int CurGuideId;
    /// <summary>
    /// Arms the per-frame delay countdown kept in _startOneGuideTiming.
    /// </summary>
    private bool _startOneGuide;
    private float _startOneGuideTiming;
    private string _tempStr;
    /// <summary>
    /// Set while a queued step waits for its button to register.
    /// </summary>
    private bool _waitGuideBtnAppear;
    /// <summary>
    /// Registered guide buttons by GuideBtnId, one button per id, filled by AddGuide.
    /// </summary>
    private Dictionary<int, GuideBtn> _guideBtns;
    private GameObject _fxDiBiao;
    private GameObject _joystickFinger;


    public GuideManager()
    {
    }

    public static GuideManager Instance
    {
        get
        {
            // Created and initialised on first access; Init also registers the listener's message
            // handlers.
            if (_instance == null)
            {
                _instance = new GuideManager();
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
        _guideBtns = new Dictionary<int, GuideBtn>();
        _guideListener = new GuideListener();
        _startOneGuide = false;
        _waitGuideBtnAppear = false;
        _guideListener.AddListener();

        _guideListener.Init();
    }

    public void Reset()
    {
        _guideListener.Reset();
    }

    public bool Guiding
    {
        get
        {
            return _guiding;
        }
    }

    public GameObject FingerObj
    {
        get
        {
            if (_fingerObj == null)
            {
                // Created once on demand from the Finger prefab and kept inactive until used.
                _fingerObj = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Finger", CacheResType.None) as GameObject);
                _fingerObj.SetActive(false);
            }

            return _fingerObj;
        }
    }

	public GuideBtn GuideBtn
	{
		get
		{
			return _guideBtn;
		}
	}


    public void TriggerGuide(int guideId, bool force = false)
    {
        // With guides turned off in the config, only a forced call proceeds.
        if(!ConfigManager.Instance.GuideOpen && !force)
        {
            return;
        }
        // The step list is replaced only when the guide starts; a passed or unknown id leaves a
        // running guide's list as it is.
        List<GuideData> guideDatas = DataManager.GetGuideDatasByGuideId(guideId);
        if (guideDatas != null && guideDatas.Count > 0)
        {
            // A passed guide is skipped unless its first step has ForceTrigger or the call is
            // forced.
            if (GuideUtil.IsPassGuide(guideId) && !guideDatas[0].ForceTrigger && !force)
            {
                return;
            }

            //提前存储本引导已经通关
            if (guideDatas[0].SaveWhenStartGuide)
            {
                GuideUtil.SetGuidePass(guideId);
            }

            _curGuideDatas = guideDatas;
            CurGuideId = guideId;
            TriggerStartOneGuide(_curGuideDatas[0]);
        }
        else
        {
            //没有找到对应的引导Id
        }
    }


    public void Update()
    {
		// Within a frame, the listener scan runs first, then the delay countdown, then the retry
		// of a parked step.
		_guideListener.Update();
        StartOneGuideLogic();
        WaitGuideBtnAppearLogic();
    }

    public void EndGuide()
    {
        _guiding = false;
        _startOneGuide = false;
        if (_curGuide != null && _curGuideDatas != null)
        {
            // IndexOf returns -1 for a step not in the list, which the increment turns into 0. For
            // example, with three steps and the current one at index 1, index becomes 2 and the
            // third step starts. At index 2 it becomes 3, past the end, so the guide is marked
            // passed.
            int index = _curGuideDatas.IndexOf(_curGuide);
            index++;
            if (index != -1 && index <= (_curGuideDatas.Count - 1))
            {
                TriggerStartOneGuide(_curGuideDatas[index]);
            }
            else
            {
                _nextGuide = null;
                GuideUtil.SetGuidePass(_curGuide.GuideId);

                // Chaining goes through TriggerGuide, so the next guide is skipped if it is
                // already passed or guides are off.
                if (_curGuide.NextGuideId != 0)
                {
                    TriggerGuide(_curGuide.NextGuideId);
                }
            }
        }
        else if(_curGuide != null)
        {
			GuideUtil.SetGuidePass(_curGuide.GuideId);
		}
    }

    public void End()
    {
        // Abandons whatever is running: the current guide is marked passed, all queued and waiting
        // state is dropped and the step list is emptied. The listener and registered buttons stay.
        if (_curGuide != null)
        {
            GuideUtil.SetGuidePass(_curGuide.GuideId);
        }

		_guideBtn = null;
        _startOneGuide = false;
        _nextGuide = null;
        _curGuide = null;
        _guiding = false;

        // Clear assumes the list is not null; TriggerGuide sets it only to a guide's steps.
        _curGuideDatas.Clear();
        _waitGuideBtnAppear = false;
    }

    private void StartOneGuideLogic()
    {
        if (!_startOneGuide)
        {
            return;
        }

        _startOneGuideTiming += Time.deltaTime;
        // _nextGuide is set whenever _startOneGuide is true, since TriggerStartOneGuide sets both.
        // For example, DelayTime 0.5 starts the step on the first frame whose summed deltaTime
        // reaches 0.5.
        if (_startOneGuideTiming >= _nextGuide.DelayTime)
        {
            this.StartOneGuide();
            _startOneGuide = false;
        }
    }

    public void TriggerStartOneGuide(GuideData nextGuide)
    {
        _guiding = true;

        // The broadcast comes before the button check, so it is sent again each time a parked step
        // is retried.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.TRIGGER_START_ONE_GUIDE.ToString());

        _nextGuide = nextGuide;

		// If the step's button has not registered yet, the step is parked, and
		// WaitGuideBtnAppearLogic retries each frame until AddGuide registers it. A step with
		// button id 0 has no button and does not wait.
		if (nextGuide.GuideBtnId != 0 && !_guideBtns.ContainsKey(nextGuide.GuideBtnId))
        {
            _waitGuideBtnAppear = true;
            return;
        }

        _startOneGuide = true;
        _startOneGuideTiming = 0;


        LogicByGuideType(_nextGuide.GuideType);
    }

    public void StartOneGuide()
    {
        _curGuide = _nextGuide; 
        _nextGuide = null;

        // With FirstPlayPlot, the step continues only when the plot calls back ContinueOneGuide.
        // Otherwise the plot starts with the shown option string and the step continues at once.
        if (_curGuide.PlotId != 0)
        {
            if (_curGuide.FirstPlayPlot)
            {
                PlotManager.Instance.TriggerPlot(_curGuide.PlotId, ContinueOneGuide);
            }
            else
            {
                PlotManager.Instance.TriggerPlot(_curGuide.PlotId, null, "CanNotClick;NoMask");
                ContinueOneGuide();
            }
        }
        else
        {
            ContinueOneGuide();
        }
    }


    private void ContinueOneGuide()
    {
		_guideBtn = null;
		// If the button was unregistered after the step was queued, _guideBtn stays null, which
		// ends the step immediately below.
		if (_curGuide.GuideBtnId != 0 && _guideBtns.ContainsKey(_curGuide.GuideBtnId))
        {
            _guideBtn = _guideBtns[_curGuide.GuideBtnId];
        }

		
		// When the server's CardName switch is None, TipsNoIp replaces Tips if it is non-empty;
		// otherwise Tips is used.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            _tempStr = _curGuide.Tips;
        }
        else
        {
            if (string.IsNullOrEmpty(_curGuide.TipsNoIp))
            {
                _tempStr = _curGuide.Tips;
            }
            else
            {
                _tempStr = _curGuide.TipsNoIp;
            }
        }

		if (!string.IsNullOrEmpty(_tempStr))
		{
			// TipsPos must hold at least three numbers separated by ';', used as the tip's x, y
			// and z.
			float[] fArr = Util.GetFloatArrayFromString(_curGuide.TipsPos, ';');
			HudTips.Instance.PlayTip(_tempStr, 0.8f, new Vector3(fArr[0], fArr[1], fArr[2]), true);
		}

        // With a button, the step stays open until OnClickGuideBtn ends it, and the running fight
        // mode gets CharPause with false. Without one, EndGuide moves on at once.
        if (_guideBtn != null)
        {
            _guideBtn.TriggerGuide();

            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
            }
        }
        else
        {
			EndGuide();
        }
    }

    private void WaitGuideBtnAppearLogic()
    {
        if (!_waitGuideBtnAppear)
        {            
            return;
        }
      
        if (_nextGuide == null)
        {
            return;
        }

        // Once the queued step's button exists, TriggerStartOneGuide starts its delay and the wait
        // flag is cleared.
        if (_guideBtns.ContainsKey(_nextGuide.GuideBtnId))
        {
			TriggerStartOneGuide(_nextGuide);
            _waitGuideBtnAppear = false;
        }
    }

	public GuideBtn FindGuideBtn(int guideBtnId)
	{
        if (_guideBtns == null)
            return null;

		if (_guideBtns.ContainsKey(guideBtnId))
		{
			return _guideBtns[guideBtnId];
		}

		return null;
	}



    public void AddGuide(GuideBtn guideBtn)
    {
        // The newest registration wins: a different button with the same id replaces the old one,
        // and re-adding the same button changes nothing.
        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId) && _guideBtns[guideBtn.GuideBtnId] != guideBtn)
        {
            _guideBtns[guideBtn.GuideBtnId] = guideBtn;
        }

        if (!_guideBtns.ContainsKey(guideBtn.GuideBtnId))
        {
            _guideBtns.Add(guideBtn.GuideBtnId, guideBtn);
        }
    }

    public void RemoveGuide(GuideBtn guideBtn)
    {
        // Only the button currently registered under its id is removed, so a replaced button
        // cannot unregister its successor.
        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId) && _guideBtns[guideBtn.GuideBtnId] != guideBtn)
        {
            return;
        }        

        if (_guideBtns.ContainsKey(guideBtn.GuideBtnId))
        {
            _guideBtns.Remove(guideBtn.GuideBtnId);
        }
    }

	public void OnClickGuideBtn(GuideBtn guideBtn)
	{
		// Closes the tip, broadcasts the click with the button id, hides the finger and ends any
		// plot before EndGuide advances to the next step.
		if(HudManager.Instance.GetHud(HudType.HudTips)!=null)
		{
            HudTips.Instance.CloseHud ();
        }

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), guideBtn.GuideBtnId);

		FingerObj.SetActive(false);

		_guideBtn = null;

        PlotManager.Instance.EndPlot();

        EndGuide();
    }

    public void None()
    { }

    public void LogicByGuideType(GuideType guideType)
    {
        if (guideType == GuideType.MainGuide)
        {
            //金色箭头指向
        }
        else if (guideType == GuideType.HudGuide)
        {
            //与金色箭头之间无关系
        }
    }

    public GameObject FxDiBiao
    {
        get
        {
            if (_fxDiBiao == null)
            {
                // Created once on demand and kept inactive; SetDiBiaoActive shows it at a local
                // position or hides it.
                _fxDiBiao = (GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx.ToString() + "/$Guide_DiBiao/Guide_DiBiao", CacheResType.None));
                _fxDiBiao.SetActive(false);
            }

            return _fxDiBiao;
        }
    }

    public void SetDiBiaoActive(bool active, Vector3 pos)
    {
        if (active)
        {
            FxDiBiao.gameObject.SetActive(true);
            FxDiBiao.transform.localPosition = pos;
        }
        else
        {
            FxDiBiao.gameObject.SetActive(false);
        }
    }

    public GameObject JoystickFinger
    {
        get
        {
			if(_joystickFinger == null)
			{
                _joystickFinger = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Finger", CacheResType.None) as GameObject); 

                // Created once. The DOTween loop moves it to local (75, -15, 0) over one second
                // and repeats without end.
                _joystickFinger.transform.DOLocalMove(new Vector3(75, -15, 0), 1, false).SetLoops(-1);
            }

            // Each access reparents it under HudBattleTest's JoystickFollow when that HUD exists,
            // resetting its scale and placing it at local (30, -15, 0).
            HudBattleTest hudBattleTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
            if(hudBattleTest == null)
            {
                return _joystickFinger;
            }

            _joystickFinger.transform.parent = hudBattleTest.JoystickFollow;
            _joystickFinger.transform.localScale = Vector3.one;
            _joystickFinger.transform.localPosition = new Vector3(30, -15, 0);

            return _joystickFinger;
        }
    }


    //那些在第一步结束后要提前preLoad的界面，这里面的内容要和FightGuide.TirggerGuideByStateType()的StartGuide相对应。
    public void FightGuidePreLoad()
    {
        FightGuideStateType fightGuideStateType = FightGuide.Instance.GetStartGuideStateType();
        // Returns early when no fight guide is pending or it is over. Otherwise it loads the
        // HudTips asset and creates the finger, and also the effect for the two move-to-skill
        // states, through their getters, left inactive.
        if (fightGuideStateType == FightGuideStateType.None || fightGuideStateType == FightGuideStateType.FightGuideOver)
        {
            return;
        }

        string hudPath = AssetBundleManager.Convert2AssetBundlePath(HudType.HudTips.ToString(), ResourceType.Hud);
        UnityEngine.Object tmpObj = GameRunningData.Instance.Load(hudPath, CacheResType.None);

        JoystickFinger.SetActive(false);
        if (fightGuideStateType == FightGuideStateType.FightGuideMoveToNormalSkill ||
            fightGuideStateType == FightGuideStateType.FightGuideMoveToSkill3)
        {
            FxDiBiao.SetActive(false);
        }
    }
}

/*
 * Keeps one game object alive across scene loads that drives the game's per-frame services and
 * offers shared helpers for scene loading, delayed calls, temporary time scaling and resource
 * loading. The Instance getter finds or creates the component, and Init, guarded by a flag, starts
 * the managers and proxies once; Awake keeps the first copy and destroys later ones. Each Update
 * advances a scaled and an unscaled clock, ticks the managers, fires due timers registered through
 * Timer and expires any time scale set through SetTimeScale. Static extension helpers and the
 * timer record type are defined alongside.
 */
using SyncLoad;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameRunningData : MonoBehaviour
{
    /// <summary>
    /// Set by Awake for the first copy, or by the Instance getter; a later copy that reaches Awake
    /// is destroyed instead of replacing it.
    /// </summary>
    private static GameRunningData instance;
    private HudType _mainToHudType;
    private ShaderoRoleConfig _shaderoConfig;
    private bool _attackNormalAllDis = false;
    private bool attachRewardPop = true;
    private bool _enterMainMenu = false;
    private SocketLoginScript _socketLoginScript;
    public bool GetFullHeroPop = true;
    public bool WeaponHecheng = true;
    public bool InitSceneLateGC = true;
    public bool GongGaoPop = false;
    public bool JustCanPopGiftBag = false;
    public bool JustGetServerControl = false;
    public bool JustCanPopDailyAward = false;
    public bool JustCanPopDailyNoLoopAward = false;
    public bool JustCanPopShouChong = false;
    public bool InitGameScript = false;
    private bool _huodongPop = false;
    public bool LastGameFailed = false;
    public FightModeType ClickBattleFightModeType = FightModeType.SingleTest;
    public bool ForceRewardPopInLottery = false;
    public int JustPassChapterId = 0;
    public string PhotonSocketAddress;
    public List<NewItemStruct> FightRewards = null;
    private List<Action> _loginPopHuds = new List<Action>();
    private HudBase _curPopHud;
    private bool _init = false;
    private bool _destroy = false;
    private bool canExit = false;
    private int _index = 0;
    public int _timerCallbackIndex = 0;
    /// <summary>
    /// Pending delayed callbacks, keyed by the id that Timer returns.
    /// </summary>
    private Dictionary<int, InvokeTimerCallback> _timerCallbacks = new Dictionary<int, InvokeTimerCallback>();
    public HudType BattleToMainHud = HudType.None;
    /// <summary>
    /// Scaled seconds summed from Time.deltaTime since Init; timers created with isUnscaledTime
    /// false are compared against it.
    /// </summary>
    private float _timing = 0f;
    /// <summary>
    /// Unscaled seconds summed from Time.unscaledDeltaTime, so it keeps advancing while
    /// Time.timeScale is lowered or 0.
    /// </summary>
    private float _unscaledTiming = 0f;
    /// <summary>
    /// Scaled seconds since the current SetTimeScale request began; compared against _timeScaleTime
    /// to end the request.
    /// </summary>
    private float _timeScaleTiming = 0f;
    private float _timeScaleTime = 0f;
    private bool _settingTimeScale;
    /// <summary>
    /// Priority of the active SetTimeScale request; while one is active, calls with a lower level
    /// are ignored. Reset to 1 when the scale ends.
    /// </summary>
    private int _curSetTimeScaleLevel = 1;
    private HornListener _hornListener;
    private bool _needPopOneHud = true;
    private SetJsonConverDefaultSettings defaultSettings = new SetJsonConverDefaultSettings();

    public static GameRunningData Instance
    {
        get
        {
            // Lazily resolves the component: one already in the scene is reused, otherwise a new
            // game object is created. Init runs only on this path, so a copy that Awake registered
            // first is initialised through StartOnManual or a direct Init call instead.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<GameRunningData>();
                if (instance == null)
                {
                    // AddComponent runs Awake at once, which sets instance to the new component
                    // before Init is called on it.
                    instance = new GameObject("GameRunningData").AddComponent<GameRunningData>();
                }
                instance.Init();
            }
            return instance;
        }
    }

    public HudType MainToHudType
    {
        get
        {
            return _mainToHudType;
        }
        set
        {
            _mainToHudType = value;
        }
    }

    public ShaderoRoleConfig shaderoConfig
    {
        get
        {
            // Loaded from Resources on first access and kept; if the asset is absent the field
            // stays null and the load is retried on every access.
            if (_shaderoConfig == null)
            {
                _shaderoConfig = Resources.Load<ShaderoRoleConfig>("Config/ShaderoRoleConfig");
            }
            return _shaderoConfig;
        }
    }

    public bool AttackNormalAllDis
    {
        get
        {
            return _attackNormalAllDis;
        }
        set
        {
            _attackNormalAllDis = value;
        }
    }

    public bool EnterMainMenu
    {
        get
        {
            return _enterMainMenu;
        }
        set
        {
            _enterMainMenu = value;
        }
    }

    public SocketLoginScript SocketLoginScript
    {
        get
        {
            return _socketLoginScript;
        }
    }

    public bool AttachRewardPop
    {
        get
        {
            return attachRewardPop;
        }
        set
        {
            attachRewardPop = value;
        }
    }

    /// <summary>
    /// Runs once per component: the _init flag makes repeat calls from the Instance getter and
    /// StartOnManual return at once. It registers the horn listener, starts the managers and
    /// proxies, and zeroes both clocks and the timer table, so timers added before Init are
    /// dropped. Update calls _socketLoginScript, which is only created here, so Init must have run
    /// before the first Update.
    /// </summary>
    public void Init()
    {
        if (_init)
        {
            return;
        }
        if (_hornListener == null)
        {
            _hornListener = new HornListener();
        }
        _hornListener.AddListener();
        GuideManager.Instance.None();
        FailGuide.Instance.None();
        _timing = 0f;
        _unscaledTiming = 0f;
        _timerCallbacks = new Dictionary<int, InvokeTimerCallback>();
        _timerCallbackIndex = 0;
        WebServerMonitor.Instance.None();
        ProxyPath.Instance.Init();
        ProxyManager.Instance.Init();
        PhotonSocket.Instance.None();
        ProxyGameStaticData.Instance.Init();
        TimerMgr.Instance.Init();
        if (DataManager.PlotDialogData.Objects.Count == 1)
        {
        }
        InitSetTimeScale();
        LastGameFailed = false;
        FightRewards = null;
        _init = true;
        _socketLoginScript = new SocketLoginScript();
        Singleton<ProxyPopHud>.Instance.Init();
    }
    /// <summary>
    /// On exit, disconnects the Photon socket, ends the static data proxy, closes the server
    /// connection, then lets ProxyUser handle any cached purchase items.
    /// </summary>
    private void OnApplicationQuit()
    {
        PhotonSocket.Instance.Disconnect();
        ProxyGameStaticData.Instance.End();
        NetSendToServer.Close();
        ProxyUser.Instance.HandleCachedPayItem();
    }
    private void Awake()
    {
        // DontDestroyOnLoad runs before the duplicate check, so every copy leaves the loaded
        // scene; only the first one is then kept as the instance.
        DontDestroyOnLoad(gameObject);
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            // Destroy takes effect at the end of the frame, so _destroy marks the copy meanwhile
            // and StartOnManual will not initialise it.
            _destroy = true;
            return;
        }
        instance = this;
        PGCollectClient.Instance.DeviceActive();
    }
    /// <summary>
    /// Entry point for initialising a copy placed in a scene, which Awake registers without calling
    /// Init; a copy flagged as a duplicate in Awake is skipped.
    /// </summary>
    public void StartOnManual()
    {
        if (_destroy)
        {
            return;
        }
        Init();
    }
    private void OnDestroy()
    {
        // A duplicate destroyed in Awake never ran Init, so its listener is null and nothing is
        // released.
        if (_hornListener != null)
        {
            _hornListener.ReleaseListener();
        }
    }
    public float m_TestTimeScale = 0.1f;
    public bool RoyalDuelHudRank = true;
    /// <summary>
    /// Both clocks are advanced before TimerLogic and SetTimeScaleLogic, so timers and the
    /// temporary time scale compare against this frame's time. The hit-stop controller is fed
    /// unscaled time, so it keeps running while SetTimeScale has slowed or frozen the game.
    /// </summary>
    void Update()
    {
        WebServerMonitor.Instance.Update();
        _timing += Time.deltaTime;
        _unscaledTiming += Time.unscaledDeltaTime;
        GuideManager.Instance.Update();
        ProxyManager.Instance.Update();
        FightManager.Instance.Update();
        PlotManager.Instance.Update();
        Singleton<WebSocketClient>.Instance.Update();
        _socketLoginScript.Update();
        Singleton<HitStopController>.Instance.OnUpdate(Time.unscaledDeltaTime);
        TimerMgr.Instance.TimerMgrUpdate();
        TimerLogic();
        SetTimeScaleLogic();
        Singleton<BroadcastTipsManager>.Instance.OnUpdate();
        // The network manager may not exist yet, so queued messages are processed only once it is
        // set.
        if (NetSendToServer.netManager != null)
        {
            NetSendToServer.netManager.UpdateMsg();
        }
        EscapeLogic();
    }
    /// <summary>
    /// Polled every frame from Update. On the frame Escape is pressed (which Unity also reports for
    /// the Android back button) it asks the platform bridge to exit, uploads character info with
    /// the exitServer type, then saves player preferences.
    /// </summary>
    public void EscapeLogic()
    {
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CallJavaManager.Instance.Exit();
            CallJavaManager.Instance.DoSdkGetUserInfoByCP(CallJavaManager.UploadCharInfoType.exitServer);
            PGPlayerPrefs.Save();
        }
        else
        {
        }
    }
    private void TestLogic()
    {
        if (!Application.isEditor)
        {
            return;
        }
        if (Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Alpha2))
        {
            Dictionary<int, int> itemIds = new Dictionary<int, int>
            {
                {
                    8523,
                    100000
                },
                {
                    8524,
                    100000
                }
            };
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, itemIds, 1f, false, null, null, true, true, false,null,null);
            return;
        }
        else if (Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Alpha1))
        {
            GuideManager.Instance.TriggerGuide(ConfigManager.Instance.m_TestGuideId, true);
            return;
        }
        else if (Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffFixedBody, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffFixedBody, buffParam, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                BuffParamBase buffParam2 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffInvincible, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffInvincible, buffParam2, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                BuffParamBase buffParam3 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddSpeed, "99999;0;50");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffAddSpeed, buffParam3, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                BuffParamBase buffParam4 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffReduceSpeed, "99999;0;50");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffReduceSpeed, buffParam4, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                BuffParamBase buffParam5 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddHealth, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffAddHealth, buffParam5, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                BuffParamBase buffParam6 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffPoison, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffPoison, buffParam6, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                BuffParamBase buffParam7 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffBaTi, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffBaTi, buffParam7, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                BuffParamBase buffParam8 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffVertigo, "99999;0");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffVertigo, buffParam8, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                BuffParamBase buffParam9 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffGanDian, "99999;0;10;0.2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffGanDian, buffParam9, true, 2, null);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                BuffParamBase buffParam10 = BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddAttack, "99999;0;2");
                CharacterManager.Instance.Role.AddBuff(BuffType.BuffAddAttack, buffParam10, true, 2, null);
            }
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S) && FightManager.Instance.CurFightMode is FightModeSingleTest)
        {
            FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            fightModeSingleTest.LevelManager.LevelMode.GameOver(true);
            fightModeSingleTest.LevelManager.LevelMode.LastAttack = true;
            fightModeSingleTest.LevelManager.LevelMode.TriggerLastAttack();
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D) && FightManager.Instance.CurFightMode is FightModeSingleTest)
        {
            FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            fightModeSingleTest.LevelManager.LevelMode.GameOver(false);
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.G))
        {
            GuideManager.Instance.TriggerGuide(4001, true);
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.H))
        {
            PlotManager.Instance.TriggerPlot(300001, null, string.Empty);
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.J))
        {
            ProxyRoom.Instance.ReqPvpRobotBattleResult(11665, ProxyUser.Instance.UserId, 11665, FightOverType.DisConnnectOver, 0);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.K))
        {
            ProxyRoom.Instance.ReqJiFenShaiResult(ProxyUser.Instance.UserId, 12209, true, 0);
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.L))
        {
            ProxyRoom.Instance.ReqPvpRobotBattleResult(11665, 11665, ProxyUser.Instance.UserId, FightOverType.DisConnnectOver, 0);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.M))
        {
            ProxyRoom.Instance.ReqJiFenShaiResult(12209, ProxyUser.Instance.UserId, true, 0);
        }
        else  if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.N))
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty, false);
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.B))
        {
            HudSingle hudSingle = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
            if (hudSingle != null)
            {
                hudSingle.Invoke_ChangeControlMember();
            }
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.C))
        {
            ServerTime.Instance.TriggerRequestServerTime();
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.V))
        {
            HudManager.Instance.CloseNestHud();
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Q))
        {
            if (Application.loadedLevelName != SceneName.Test.ToString())
            {
                bool closeNest = false;
                if (!GuideManager.Instance.Guiding && !PlotManager.Instance.IsPlotting && HudManager.Instance.CloseNestHud())
                {
                    closeNest = true;
                }
                if (!closeNest)
                {
                    HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, HudDialog.QuitApplication, delegate
                        {
                            Application.Quit();
                        }, null, "退出", "取消", -5f, 161f / 255f, 40f / 255f, 40f / 255f, 24, 5f);
                }
            }
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Z))
        {
            HudBattleBaoYi hudBaoYi = HudManager.Instance.OpenHud(HudType.HudBattleBaoYi, false, null, true, string.Empty) as HudBattleBaoYi;
            List<int> listBaoWu = new List<int> { 139,136,101};
            hudBaoYi.SetData(listBaoWu,null);
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
           
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F) && WebServerMonitor.Instance.LoginData != null)
        {
            string json = JsonConvert.SerializeObject(WebServerMonitor.Instance.LoginData);
            System.IO.File.WriteAllText("D:/UserSave.txt", json);
            Debug.LogError("输出存档到 D:/UserSave.txt");
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.W))
        {
            var SIroot = null as HunShiInfo;
            if (ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos.ContainsKey(1))
            {
                SIroot = ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos[1];
            }
            if (SIroot == null)
                return;
            var list = new List<UnequipedHunshiInfo>();
            foreach (var kvp in ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos)
            {
                if (kvp.Value.Type == SIroot.Type)
                {
                    list.Add(kvp.Value);
                }
            }
            ProxyUser.Instance.PxHunShi.ReqHeCheng(1, list, false);

            foreach (var kvp in ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos)
            {
                PG.PGDebug.LogError( kvp.Value.Id+"\t"+kvp.Value.Exp+"\t"+kvp.Value.Type);
            }
            PG.PGDebug.LogError("----------------------");
            foreach(var kvp in ProxyUser.Instance.RecLogin.UserInfo.HunShiInfos)
            {
                PG.PGDebug.LogError(kvp.Value.Id + "\t" + kvp.Value.Exp + "\t" + kvp.Value.Type);
            }
        }
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Q))
        {
        }
        else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
        {
            DataManager.ResetSkillCompData();
            DataManager.ResetSkillData();
            Debug.LogError("重新加载技能数据表");
        }
      	else if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = m_TestTimeScale;
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            Time.timeScale = 1f;
        }

        else if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Space))
        {

            ProxyUser.Instance.RecLogin.UserInfo.Gold +=10000;
            WebServerMonitor.Instance.LoginData.UserInfo.Gold +=10000;

            ProxyUser.Instance.RecLogin.UserInfo.Silver += 1000000;
            WebServerMonitor.Instance.LoginData.UserInfo.Silver +=1000000;
        }
    }
    /// <summary>
    /// Broadcast sending is ticked on the fixed physics step, so it runs at the fixed rate, which
    /// can be zero or several times per rendered frame.
    /// </summary>
    private void FixedUpdate()
    {
        MsgBroadcastSender.Instance.Update();
    }

    /// <summary>
    /// Returns the AsyncOperation only when loading starts at once. It returns null when the scene
    /// is already loaded and force is false, and also when delay is non-zero, because the load then
    /// starts later. Example: StartLoadLevelAsync("Level", 1.5f) returns null and begins loading
    /// after about 1.5 scaled seconds. ProxyManager.Init runs first in every case, even when the
    /// load is skipped.
    /// </summary>
    public AsyncOperation StartLoadLevelAsync(string levelName, float delay = 0, bool force = false)
    {
        ProxyManager.Instance.Init();
        if (!force && Instance.GetLoadedLevelName() == levelName)
        {
            return null;
        }
        if (delay == 0)
        {
            return LoadLevelAsync(levelName);
        }
        else
        {
            // The delayed call runs through a coroutine so that levelName reaches the load.
            WaitTime_DoCoroutine(delay, () => LoadLevelAsync(levelName));

            return null;
        }
    }
    /// <summary>
    /// Same checks and delay as StartLoadLevelAsync but loads synchronously; it always returns
    /// null, whether it loads now, later or not at all.
    /// </summary>
    public AsyncOperation StartLoadLevel(string levelName, float delay = 0, bool force = false)
    {
        ProxyManager.Instance.Init();
        if (!force && Instance.GetLoadedLevelName() == levelName)
        {
            return null;
        }
        if (delay == 0)
        {
            LoadLevel(levelName);
            return null;
        }
        else
        {
            WaitTime_DoCoroutine(delay, () => LoadLevel(levelName));
            return null;
        }
    }

    public AsyncOperation LoadLevelAsync(string loadLevelName)
    {
        // All DOTween tweens are cleared before the scene changes, so none keep running against
        // objects the unload removes.
        DG.Tweening.DOTween.Clear(false);
        return SceneManager.LoadSceneAsync(loadLevelName);
    }
    public void LoadLevel(string loadLevelName)
    {
        // Same tween clearing as LoadLevelAsync, then a synchronous load through the older
        // Application.LoadLevel API.
        DG.Tweening.DOTween.Clear(false);
        Application.LoadLevel(loadLevelName);
    }
    /// <summary>
    /// Closes and clears all HUDs, characters, pooled objects, pending timers and the set of
    /// request types in flight. _timerCallbackIndex is not reset, so ids from Timer keep rising and
    /// an id dropped here is not handed out again.
    /// </summary>
    public void ClearData()
    {
        HudManager.Instance.CloseAllHud();
        HudManager.Instance.ClearAllHud();
        CharacterManager.Instance.ClearCharacter();
        Singleton<PoolManager>.Instance.Clear();
        _timerCallbacks.Clear();
        ReqWebBase.RequestingMsgTypes.Clear();
    }
    /// <summary>
    /// Unlike ClearData, it ends the proxy manager and leaves characters, pending timers and
    /// request types as they are.
    /// </summary>
    public void DisConnect()
    {
        HudManager.Instance.CloseAllHud();
        HudManager.Instance.ClearAllHud();
        ProxyManager.Instance.End();
        Singleton<PoolManager>.Instance.Clear();
    }
    /// <summary>
    /// Schedules callback to run once after time seconds on the scaled clock, or on the unscaled
    /// one with isUnscaledTime, and returns an id for RemoveTimer. A null callback returns 0 and
    /// schedules nothing; time 0 runs the callback at once and also returns 0. Example: with
    /// _timing at 10, Timer(2f, cb) stores CallbackTime 12, and cb fires in the first Update where
    /// _timing reaches 12. A negative time stores a deadline already passed, so it fires on the
    /// next TimerLogic.
    /// </summary>
    public int Timer(float time, Callback callback, bool isUnscaledTime = false)
    {
        if (callback == null)
        {
            return 0;
        }
        if (time == 0f)
        {
            callback();
            return 0;
        }
        InvokeTimerCallback invokeTimerCallback = new InvokeTimerCallback();
        invokeTimerCallback.CallbackTime = (isUnscaledTime ? (_unscaledTiming + time) : (_timing + time));
        invokeTimerCallback.Callback = callback;
        invokeTimerCallback.IsUnscaledTime = isUnscaledTime;
        // The index grows before use, so the first id is 1 and 0 stays free to mean "no timer",
        // both for callers and inside TimerLogic.
        _timerCallbackIndex++;
        _timerCallbacks.Add(_timerCallbackIndex, invokeTimerCallback);
        return _timerCallbackIndex;
    }
    /// <summary>
    /// Unknown ids, 0 and ids of timers that already fired are ignored, so cancelling twice does
    /// nothing.
    /// </summary>
    public void RemoveTimer(int index)
    {
        if (_timerCallbacks.ContainsKey(index))
        {
            _timerCallbacks.Remove(index);
        }
    }
    /// <summary>
    /// Fires at most one timer per call: the loop stops at the first due entry, so when several
    /// fall due in the same frame the rest fire one per later Update. The callback runs after the
    /// loop has ended, so it may add or remove timers without breaking the enumeration. A null
    /// entry is removed without any call.
    /// </summary>
    public void TimerLogic()
    {
        int dueKey = 0;
        float now = 0f;
        InvokeTimerCallback invokeTimerCallback = null;
        foreach (KeyValuePair<int, InvokeTimerCallback> current in _timerCallbacks)
        {
            InvokeTimerCallback value = current.Value;
            if (value != null)
            {
                // Each entry reads the clock it was created with, so scaled and unscaled timers
                // share one table.
                now = (value.IsUnscaledTime ? _unscaledTiming : _timing);
                if (now >= value.CallbackTime)
                {
                    dueKey = current.Key;
                    invokeTimerCallback = current.Value;
                    break;
                }
            }
            else
            {
                dueKey = current.Key;
                break;
            }
        }
        if (dueKey != 0)
        {
            if (invokeTimerCallback != null)
            {
                invokeTimerCallback.Callback();
            }
            _timerCallbacks.Remove(dueKey);
        }
    }
    private void InitSetTimeScale()
    {
        _timeScaleTiming = 0f;
        _settingTimeScale = false;
    }
    /// <summary>
    /// Sets Time.timeScale for time seconds, after which SetTimeScaleLogic restores 1. A request
    /// replaces the active one when its level is equal or higher and is dropped when lower.
    /// Example: SetTimeScale(0.2f, 0.5f, 2) followed by SetTimeScale(0.5f, 1f, 1) keeps 0.2; a
    /// second level-2 call restarts the countdown with its own values.
    /// </summary>
    public void SetTimeScale(float timeScale = 1f, float time = 0f, int level = 1)
    {
        if (_settingTimeScale && level < _curSetTimeScaleLevel)
        {
            return;
        }
        _timeScaleTiming = 0f;
        _settingTimeScale = true;
        _curSetTimeScaleLevel = level;
        _timeScaleTime = time;
        Time.timeScale = timeScale;
    }
    /// <summary>
    /// The countdown adds Time.deltaTime, which is already scaled, so the duration is in game time:
    /// 0.5 seconds at scale 0.2 lasts about 2.5 real seconds, and at scale 0 the countdown does not
    /// advance. A duration of 0 ends on the next Update.
    /// </summary>
    private void SetTimeScaleLogic()
    {
        if (_settingTimeScale)
        {
            _timeScaleTiming += Time.deltaTime;
            if (_timeScaleTiming >= _timeScaleTime)
            {
                EndSetTimeScale();
            }
        }
    }
    /// <summary>
    /// Restores normal speed at once and drops the priority back to 1, so a request of any level
    /// can set the scale next.
    /// </summary>
    public void EndSetTimeScale()
    {
        _settingTimeScale = false;
        Time.timeScale = 1f;
        _timeScaleTiming = 0f;
        _curSetTimeScaleLevel = 1;
    }
    public void LoadLevelScene()
    {
        // Loads the Level scene through the loading HUD unless it is already the loaded scene.
        if (Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true, 0, false);
        }
    }
    /// <summary>
    /// When the guide is enabled and the player's StageDic is null or has no key 1, sets test level
    /// 1, clears the room state, starts loading the Test scene and returns true; otherwise it
    /// changes nothing and returns false.
    /// </summary>
    public bool FirstGuideeeeeeeeee(bool useHudLoading = false)
    {
        if (ConfigManager.Instance.GuideOpen)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.StageDic == null || !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(1))
            {
                ConfigManager.Instance.TestLevel = 1;
                ProxyRoom.Instance.RoomState = null;
                // With useHudLoading the scene loads through the loading HUD in SingleTest mode;
                // otherwise HudManager.DontDestroyHuds is called and Test is loaded with force
                // set, so it loads even when Test is the current scene.
                if (useHudLoading)
                {
                    Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                    HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, 0, true);
                }
                else
                {
                    HudManager.Instance.DontDestroyHuds();
                    Instance.StartLoadLevel(SceneName.Test.ToString(), 0f, true);
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same routing as FirstGuideeeeeeeeee, but keyed on FightGuide.FOREWORD_LEVEL_INDEX for both
    /// the stage check and the test level; true means the Test scene load has started.
    /// </summary>
    public bool FirstGuide(bool  useHudLoading = false)
    {
        if (ConfigManager.Instance.GuideOpen)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.StageDic == null || !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(FightGuide.FOREWORD_LEVEL_INDEX))
            {
                ConfigManager.Instance.TestLevel = FightGuide.FOREWORD_LEVEL_INDEX;
                ProxyRoom.Instance.RoomState = null;
                if (useHudLoading)
                {
                    Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                    HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, 0, true);
                }
                else
                {
                    HudManager.Instance.DontDestroyHuds();
                    Instance.StartLoadLevel(SceneName.Test.ToString(), 0f, true);
                }
                return true;
            }
        }
        return false;
    }
    public string GetLoadedLevelName()
    {
        // The older Application.loadedLevelName names the active scene; the scene checks in this
        // class all compare against it.
        return Application.loadedLevelName;
    }
    public void HandleLogin()
    {
        // Shows the version-error dialog, with an empty message, only when the server list comes
        // from the network and getting the server time failed.
        if (ConfigManager.Instance.GetServerListByNetwork && ServerTime.Instance.GetServerTimeError)
        {
            ShowDialogVersionError(String.Empty);
        }
    }
    /// <summary>
    /// In the MainMenu scene the confirm button only closes the dialog; in any other scene it quits
    /// the application.
    /// </summary>
    public void ShowDialogVersionError(string ver="")
    {
        if (Application.loadedLevelName == SceneName.MainMenu.ToString())
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, ver, delegate { }, null, "确定", "取消", -5f, 161f / 255f, 40f / 255f, 40f / 255f, 24, 5f);
        }
        else
        {
            
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, ver,delegate { Application.Quit(); }, null, "退出", "取消", -5f, 161f / 255f, 40f / 255f, 40f / 255f, 24, 5f);
        }
    }
    /// <summary>
    /// Returns true at the first character missing from the Font/NewestFont text asset and false
    /// for an empty string. Each char is checked on its own, so a character outside the Basic
    /// Multilingual Plane is tested as its two surrogate halves. The asset is requested through
    /// Resources.Load on every call.
    /// </summary>
    public bool HaveIllegalChar(string inputChar)
    {
        string allowedChars = Resources.Load<TextAsset>("Font/NewestFont").text;
        string input = inputChar;
        for (int i = 0; i < input.Length; i++)
        {
            char c = input[i];
            string value = c.ToString();
            if (!allowedChars.Contains(value))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns false while no server control data has arrived. When its DeviceChanged count is
    /// above zero it shows a dialog whose confirm button runs callback, and returns true.
    /// </summary>
    public bool HandleDeviceChanged(Callback callback)
    {
        if (ProxyUser.Instance.RecServerControl == null)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl.UserTag.DeviceChanged > 0)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, "您的" + Singleton<LocalizationManager>.Instance.GetTextUI("账号") + "已经在另外一台\n设备登录,请重新登录", callback, null, "确定", "取消", -5f, 161f / 255f, 40f / 255f, 40f / 255f, 24, 5f);
            return true;
        }
        return false;
    }
    public UnityEngine.Object Load(string path, CacheResType cacheResType = CacheResType.None)
    {
        return this.Load<UnityEngine.Object>(path, cacheResType);
    }

    public T Load<T>(string path, CacheResType cacheResType = CacheResType.None) where T : UnityEngine.Object
    {
        T t = default(T);
        // The cache is checked first; a cached object of another type also counts as a miss, since
        // the as cast yields null.
        t = (Singleton<SyncLoad.ResourceManager>.Instance.GetCachedObj(path) as T);
        if (t == null)
        {
            // On a miss, paths that AssetBundleManager recognises load synchronously from bundles
            // with cacheResType passed on, and others go through Resources.Load; either way the
            // result is null when nothing is found.
            if (AssetBundleManager.IsABResPath(path))
            {
                ResLoadParams resLoadParamsByType = new ResLoadParams()
                {
                    info = path,
                    cacheResType = cacheResType
                };
                t = Singleton<SyncLoad.ResourceManager>.Instance.LoadBundleResourceSync<T>(path, resLoadParamsByType);
            }
            else
            {
                t = Resources.Load<T>(path);
            }
            return t;
        }
        return t;
    }

    private void FirstConnectSocket()
    {
        _socketLoginScript.FirstConnectSocket();
    }

    /// <summary>
    /// Acts only in cave-rush levels: clears the fight mode's character list and the object pool,
    /// and with clearRole also drops the role and all characters from CharacterManager.
    /// </summary>
    public void TestClear(bool clearRole = true)
    {
        if (LevelManager.IsCaveRush)
        {
            if (clearRole)
            {
                CharacterManager.Instance.Role = null;
                CharacterManager.Instance.AllCharacters.Clear();
            }
            FightManager.Instance.CurFightMode.ClearCharList();
            Singleton<PoolManager>.Instance.Clear();
        }
    }

    public void TestUnloadResources()
    {
        if (LevelManager.IsCaveRush)
        {
            Common.GCCollect();
        }
    }

    public List<UnityEngine.Sprite> ChangeBattlePreloadSprites = new List<Sprite>();

    #region Private Core Function
    /// <summary>
    /// Waits frameCount frames before running the action: with 3, count passes the check at 0, 1
    /// and 2 and yields three times. With 0 or less it never yields, so StartCoroutine runs the
    /// action at once, inside the call.
    /// </summary>
    private IEnumerator WaitFrame_Do(int frameCount, Action delayAction)
    {
        int count = 0;

        while (count++ < frameCount)
        {
            yield return null;
        }
        if (delayAction != null)
        {
            delayAction();
        }
    }

    private IEnumerator WaitTime_Do(float waitTime, Action delayAction)
    {
        // WaitForSeconds counts scaled time, so the wait stretches while SetTimeScale slows the
        // game and stalls at scale 0.
        yield return new WaitForSeconds(waitTime);

        if (delayAction != null)
        {
            delayAction();
        }
    }
    #endregion
    #region Public Interface
    public void WaitFrame_DoCoroutine(int frameCount, Action delayAction)
    {
        // Coroutines run on this component, so they stop if its game object is destroyed or
        // deactivated before they finish.
        StartCoroutine(WaitFrame_Do(frameCount, delayAction));
    }
    public void WaitTime_DoCoroutine(float waitTime, Action delayAction)
    {
        StartCoroutine(WaitTime_Do(waitTime, delayAction));
    }

    #endregion
    public int OpponentZDL = 0;
    static Callback rz;
    static Callback sa;
    static Callback sc;
}

public static class ExClass
{
    public static string GetWholePath(this Transform _trans)
    {
        // Walks up the parents, putting each name in front with the separator, so the root comes
        // first: Leaf under Mid under Root gives "Root——>Mid——>Leaf". Reassigning _trans changes
        // only the local reference.
        string str = _trans.name;
        while (_trans.parent != null)
        {
            str = _trans.parent.name + "——>" + str;
            _trans = _trans.parent;
        }
        return str;
    }
    public static bool Contains(this CsvData<CardData> _lst,int _id)
    {
        // Linear scan of the table by Id, stopping at the first match.
        for (int i = 0; i < _lst.Length; i++)
        {
            if(_lst[i].Id == _id)
            {
                return true;
            }
        }
        return false;
    }
    public static bool Contains(this CsvData<CardData> _lst, string _id)
    {
        // int.Parse throws FormatException for text that is not a whole number and
        // OverflowException for values outside the int range.
        return Contains(_lst, int.Parse(_id));
    }

    /// <summary>
    /// The ItemType of an item id (Common.GetItemType).
    /// </summary>
    public static ItemType GetItemType(this int _itemId)
    {
        return Common.GetItemType(_itemId);
    }

    /// <summary>
    /// A soul stone's name with its level ("3级..."), as Common.GetHunShiFullName gives it.
    /// </summary>
    public static string GetHunShiFullName(this int _itemId, string _nameWithoutLevel)
    {
        return Common.GetHunShiFullName(_itemId, _nameWithoutLevel);
    }

    /// <summary>
    /// A number in its short form (Common.GetEasyNumStr).
    /// </summary>
    public static string GetEasyNumStr(this int _num)
    {
        return Common.GetEasyNumStr(_num);
    }

    /// <summary>
    /// "神兵", "时装" ... for a fashion item type (FashionUtil.GetFashionName).
    /// </summary>
    public static string GetFashionName(this ItemType _itemType)
    {
        return FashionUtil.GetFashionName(_itemType);
    }

    /// <summary>
    /// An enum value as its number.
    /// </summary>
    public static int Int(this Enum _value)
    {
        // Convert.ToInt32 throws OverflowException for an enum value that does not fit in an int,
        // such as a large value of a ulong-based enum.
        return Convert.ToInt32(_value);
    }

    /// <summary>
    /// Runs the action on each item in order (for collections that have no ForEach of their own).
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> _collection, Action<T> _action)
    {
        // For a List, changing it inside the action makes the enumerator throw
        // InvalidOperationException; a lazy sequence is evaluated as this loop walks it.
        foreach (T item in _collection)
        {
            _action(item);
        }
    }
}

/// <summary>
/// One pending Timer entry: CallbackTime is an absolute deadline on the clock chosen by
/// IsUnscaledTime, not a remaining duration.
/// </summary>
public class InvokeTimerCallback
{
    public bool IsUnscaledTime;
    public float CallbackTime;
    public Callback Callback;
}

/*
 * Shows a loading screen during scene changes. ApplicationLoadLevel records the appointed CG id,
 * has LoadingScenePanel pick a portrait and tip, and clears pools and caches. It then either loads
 * directly or shows this hud and runs StartLoadingAnim. That coroutine loads the scene
 * asynchronously with activation held back and tracks progress up to Unity's 0.9 ceiling or until
 * a real-time limit, counted down in Update, runs out. It then steps the bar to 100 before letting
 * the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HudLoading : HudBase
{
    public LoadingScenePanel LoadingScenePanel;
    public bool ShowTips;

    // uiRoot
    public GameObject WithTips;
    public GameObject WithoutTips;
    public UISlider _uislider;

    private LoadingMonitor _loadingMonitor;
    private static HudLoading _instance;
    private int _appointCGId = 0;
    private bool _force = false;

    // 5秒后强制开始战斗
    float currentShowTime = 10f;

    /// <summary>
    /// Every read calls OpenHud again and overwrites _instance, so the field is refreshed on each
    /// access.
    /// </summary>
    public static HudLoading Instance
    {
        get { _instance = HudManager.Instance.OpenHud(global::HudType.HudLoading, false, null, true, string.Empty) as HudLoading; return _instance; }
    }

    public int AppointCGId
    {
        get
        {
            return _appointCGId;
        }
    }

    public override void Init()
    {
        base.Init();
        _loadingMonitor = new LoadingMonitor();
        _loadingMonitor.Init(this);
        LoadingScenePanel.Init(this);

        _uislider.value = 0f;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
        // This large value keeps the load timeout from firing until ApplicationLoadLevel sets the
        // 5-second limit.
        currentShowTime = 1000000;

        // The tips layout is used only when a 3vs3 ready hud or an opponent-selection hud is open
        // at init time.
        if (HudManager.Instance.GetHud(global::HudType.Hud3vs3Ready) != null
            || HudManager.Instance.GetHud(global::HudType.HudSelectOpponent) != null)
        {
            ShowTips = true;
        }
        else
            ShowTips = false;

        // 打开tip的面板或者去掉tip的面板
        if (ShowTips)
        {
            WithTips.SetActive(true);
            WithoutTips.SetActive(false);
        }
        else
        {
            WithTips.SetActive(false);
            WithoutTips.SetActive(true);
        }
    }

    public override void Update()
    {
        // 实战的时候，要计时
        currentShowTime -= RealTime.deltaTime;
    }

    public void ApplicationLoadLevel(SceneName levelName, bool force = false, bool sync = true, int appointCGId = 0, bool ignoreLoadPic = false)
    {
        // These are set before LoadPic below, which reads AppointCGId; _force is later passed to
        // StartLoadLevelAsync.
        _force = force;
        _appointCGId = appointCGId;
        AudioManager.MuteFlag = true;
        if (levelName == SceneName.StoryReview)
        {
            ServerTest.ServerState = ServerState.Error;
        }

        //打loading广告
        if (ProxyUser.Instance.RecServerControl.SwitchControl.ADOpen != 0)
        {
            CallJavaManager.Instance.onLoadingShowAD();
        }

        if (!ignoreLoadPic)
        {
            LoadingScenePanel.LoadPic();            //载入随机立绘和tip
        }

        // 转场处理
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.APPLICATION_LOAD_LEVEL.ToString());
        HudManager.Instance.ReleaseAllListeners();
        // Starts the limit that StartLoadingAnim checks; Update lowers it by unscaled frame time.
        currentShowTime = 5f;
        AudioManager.Instance.PauseMusic(true);

        HudManager.Instance.DontDestroyHuds();                              //切换场景去掉必统计界面
        if (levelName == SceneName.Level && FightManager.Instance != null)
        {
            FightManager.Instance.CurFightMode = null;
        }
        PlotManager.Instance.ClearAvatarDic();          //清空剧情所用到的头像
        Singleton<PoolManager>.Instance.Clear();        //清空池子
        Singleton<FxMatCacheUtils>.Instance.Clear();    //清空材质球
        Time.timeScale = 1f;

        if (sync)
        {
            // The object must be active before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive game object.
            gameObject.SetActive(true);

            StartCoroutine(StartLoadingAnim(levelName.ToString()));
        }
        else
        {
            GameRunningData.Instance.StartLoadLevel(levelName.ToString(), 0f, false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a 0–100 percent to the slider's 0–1 range, e.g. 37 gives 0.37.
    /// </summary>
    void SetLoadingPercentage(int displayProgress)
    {
        _uislider.value = displayProgress * 0.01f;
    }

    IEnumerator StartLoadingAnim(string levelName)
    {
        InitGame.UnlimitFrameRate();
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = GameRunningData.Instance.StartLoadLevelAsync(levelName, 0f, _force);
        if (op == null) 
            yield break;
        // With activation off, Unity stops reporting progress at 0.9, which is why the first loop
        // ends there.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            // When the limit expires, real progress stops being tracked, and the timer is pushed
            // far out so it cannot fire again.
            if (currentShowTime < 0f)
            {
                currentShowTime = 1000000f;
                break;
            }

            toProgress = (int)(op.progress * 100);

            if (displayProgress < toProgress)
            {
                displayProgress = toProgress;
                SetLoadingPercentage(displayProgress);
            }
            yield return null;
        }

        toProgress = 100;

        // Fills the remaining bar one percent per frame, e.g. from 90 it takes 10 frames, and
        // after a timeout at 30 it takes 70.
        while (displayProgress < toProgress)
        {
            displayProgress++;
            SetLoadingPercentage(displayProgress);
            yield return null;
        }

        AudioManager.MuteFlag = false;
        op.allowSceneActivation = true;
    }

    void OnDestroy()
    {
        LoadingScenePanel.OnClose();
    }
}

public class LoadingMonitor
{
    private HudLoading _manager;
    private SceneName _nextSceneName;
    private Tweener _tweener;
    private int _curIndex;
    private List<float> _progressIndexs = new List<float> { 0.25f, 0.52f, 0.8f, 1f };

    public void Init(HudLoading manager)
    {
        _manager = manager;
        _curIndex = 0;
    }
}

/*
 * Drives the main-menu HUD. Init1 and Init pick which widgets show for this build from
 * ConfigManager flags, and the broadcast handlers added in AddListener refresh the save,
 * announcement and login buttons as results arrive. Starting a game takes two steps:
 * Invoke_StartGame runs gate checks, sets _canToLevelScene, shows the loading HUD and calls
 * LoginScript.StartGame a frame later; the LOGIN_SUCCESS broadcast then reaches
 * OnGameStartSuccess, which consumes that flag and loads the level scene. WaitLoadPanel,
 * CancleWaitLoadPanel and Update share _wait and _waitTiming, so the wait panel closes after 6
 * seconds.
 */
using Broadcast;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudMainMenu : HudBase
{
    /// <summary>
    /// 静态对象，用于外部调用
    /// </summary>
    public static HudMainMenu m_pIns;

    public GameObject LoginButton;
    public GameObject PlayButton;
    /// <summary>
    /// Hidden in Init1, then shown or hidden by UpdateSaveBtnDisplay and _SetProfilerBtnState,
    /// whichever runs last.
    /// </summary>
    public GameObject SaveButton;

    public UILabel VersionNum;

    /// <summary>
    /// 有IP时显示的对象
    /// </summary>
    public List<GameObject> HasIps;

    /// <summary>
    /// 无IP时显示的对象
    /// </summary>
    public List<GameObject> NoIps;

    /// <summary>
    /// 皮肤：用于切换texture
    /// </summary>
    public SpriteRenderer m_LogoSprite;

    /// <summary>
    /// 版权信息
    /// </summary>
    public UILabel[] m_FuckInfoArr;

    /// <summary>
    /// 动画对象列表
    /// </summary>
    public GameObject[] m_AnimObjArr;

    /// <summary>
    /// 公告按钮
    /// </summary>
    public GameObject m_AnnouncementBtnObj;

    /// <summary>
    /// Set once UpdateSaveBtnDisplay has run from the 3-second check in Update; Init clears it, so
    /// each Init allows one more such run.
    /// </summary>
    private bool _autoDisplay = false;

    /// <summary>
    /// 是否可以跳转，因为切换场景是协程
    /// </summary>
    public bool _canToLevelScene;
    /// <summary>
    /// 在加载完web之后，防止直接点击按钮的问题
    /// </summary>
    private bool _onLoginWeb;

    /// <summary>
    /// 游客qq，微信按钮父对象
    /// </summary>
    public GameObject TencentLoginBtnsRoot;

    /// <summary>
    /// 游戏开始按钮
    /// </summary>
    public GameObject TencentGameStartBtn;

    /// <summary>
    /// 档案按钮
    /// </summary>
    public GameObject ProfilerBtn;

    /// <summary>
    /// 切换账号按钮
    /// </summary>
    public GameObject LoginoutBtn;

    /// <summary>
    /// 切换账号lbl
    /// </summary>
    public UILabel LoginoutLbl;

    /// <summary>
    /// 游客按钮
    /// </summary>
    public GameObject YouKeBtn;

    /// <summary>
    /// 微信按钮
    /// </summary>
    public GameObject WeiXinBtn;

    /// <summary>
    /// qq按钮
    /// </summary>
    public GameObject QQBtn;

    /// <summary>
    /// 穿山甲登陆按钮
    /// </summary>
    public GameObject SDKLoginBtn;

    /// <summary>
    /// qq/微信 按钮
    /// </summary>
    public GameObject JPQQBtns;

    /// <summary>
    /// 等待登陆的计时器
    /// </summary>
    private float _waitTiming = 0f;

    /// <summary>
    /// True while the panel opened by WaitLoadPanel is up; Update adds frame time to _waitTiming
    /// only while this is set.
    /// </summary>
    private bool _wait = false;

    public override void Init1()
    {
        base.Init1();
        // Set here and cleared in Sound just before the level load, so code reading m_pIns sees
        // null once the menu is leaving.
        m_pIns = this;

        //设置两组对象的可用性
        for (int i = 0; i < HasIps.Count; ++i)
        {
            // HasIps and NoIps always get opposite states, so only the group matching HaveIp is
            // visible.
            HasIps[i].SetActive(ConfigManager.Instance.HaveIp);
        }
        for (int i = 0; i < NoIps.Count; ++i)
        {
            NoIps[i].SetActive(!ConfigManager.Instance.HaveIp);
        }

        //隐藏所有版权信息对象，然后显示当前游戏对应的版权信息
        if (m_FuckInfoArr != null)
        {
            for (int i = 0, iMax = m_FuckInfoArr.Length; i < iMax; ++i)
            {
                m_FuckInfoArr[i].gameObject.SetActive(false);
            }

            var gameName = ConfigManager.Instance.m_GameName;
            // The enum's integer value indexes m_FuckInfoArr directly; for example, a game name
            // with value 2 shows the third label, and with only 2 labels bound the error below is
            // logged instead.
            var gnvalue = (int)gameName;
            if (gnvalue >= m_FuckInfoArr.Length)
            {
                Debug.LogError(string.Format("GameName传输错误或者版权信息label没有绑定到脚本，GameNameType: {0}", gameName.ToString()));
            }
            else
            {
                // A null slot is skipped, which leaves every label hidden.
                if (m_FuckInfoArr[gnvalue] != null)
                {
                    m_FuckInfoArr[gnvalue].gameObject.SetActive(true);
                }
            }
        }

        // m_AnimObjArr needs at least three entries: the third is shown only for GameNameType.JP,
        // and otherwise IsTraditional picks the first or the second.
        if (ConfigManager.Instance.m_GameName == GameNameType.JP)
        {
            m_AnimObjArr[0].gameObject.SetActive(false);
            m_AnimObjArr[1].gameObject.SetActive(false);
            m_AnimObjArr[2].gameObject.SetActive(true);
        }
        else
        {
            m_AnimObjArr[0].gameObject.SetActive(!ConfigManager.Instance.IsTraditional);
            m_AnimObjArr[1].gameObject.SetActive(ConfigManager.Instance.IsTraditional);
            m_AnimObjArr[2].gameObject.SetActive(false);
        }


        if (ConfigManager.Instance.m_AndroidCfg != null)
        {
            // Only builds that have m_AndroidCfg and no IP swap the logo; the path is the Textures
            // resource name followed by "/$Logo/" and NoIPLogoName.
            if (!ConfigManager.Instance.HaveIp && m_LogoSprite != null)
            {
                //NoIp的一个贴图
                m_LogoSprite.sprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString()
                                                                   + "/$Logo/" + ConfigManager.Instance.m_AndroidCfg.NoIPLogoName);
            }
        }

        // Clears any wait left from an earlier visit, so Update does not time out a panel opened
        // before this Init1.
        _wait = false;
        _waitTiming = 0f;

        SaveButton.SetActive(false);
    }

    public override void Init()
    {
        base.Init();
        // Update's 6-second timeout advances by Time.deltaTime, which timeScale scales, so a
        // timeScale of zero would stop that timer.
        Time.timeScale = 1.0F;
        _autoDisplay = false;

        //防止休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //MONO_REFLECTION_SERIALIZER
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");



        string IsDev = string.Empty;

        // Non-PRD builds append "DEV" to the version text.
        IsDev = ConfigManager.Instance.PRD ? string.Empty : "DEV";

        // The version from CallJavaManager wins when non-empty; otherwise ConfigManager.Version is
        // used. For example, a returned "2.3" with SonVersion 5 in a non-PRD build shows "游戏版本:
        // 2.3.5   DEV".
        string cMNum = CallJavaManager.Instance.GetUIVersion();
        if (!string.IsNullOrEmpty(cMNum))
            this.VersionNum.text = "游戏版本: " + cMNum + "." + ConfigManager.Instance.SonVersion + "   " + IsDev;
        else
            this.VersionNum.text = "游戏版本: " + ConfigManager.Instance.Version + "." + ConfigManager.Instance.SonVersion + "   " + IsDev;
        //上报用户启动
        CallJavaManager.Instance.User_Start();
        //播放登陆背景音乐
        AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0f);

        // Runs before the 3-second UpdateSaveBtnDisplay in Update, so a save-button state set here
        // can be overridden then.
        UpdateTencentDisplay();

        HudLoading.Instance.LoadingScenePanel.LoadPic();

        // Parks the loading HUD far off screen; _ShowLoadingPic moves it back to the origin when a
        // game starts.
        HudLoading.Instance.transform.localPosition = new Vector3(100000f, 100000f, 0f);
    }

    public override void AddListener()
    {
        base.AddListener();
        // Each handler added here has a matching ReleaseListener call with the same message and
        // delegate, so change both lists together.
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString(), OnServerControl);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString(), OnServerControlFailed);
        BroadcastMsg.Instance.AddListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), OnTencentLoginNotify);
        BroadcastMsg.Instance.AddListener(MSG_HUD.SHOW_WAIT_LOAD_PANEL.ToString(), WaitLoadPanel);
        BroadcastMsg.Instance.AddListener(MSG_HUD.AFTER_ON_SERVER_CONTROL.ToString(), _OnAfterServerControl);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS2.ToString(), OnServerControl);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_FAILED.ToString(), OnServerControlFailed);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(), OnTencentLoginNotify);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SHOW_WAIT_LOAD_PANEL.ToString(), WaitLoadPanel);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.AFTER_ON_SERVER_CONTROL.ToString(), _OnAfterServerControl);
    }

    public override void Update()
    {
        base.Update();

        // _timing comes from HudBase; once it reaches 3 seconds the save button gets its
        // server-driven state, even if no server-control broadcast has arrived.
        if (!_autoDisplay && _timing >= 3f)
        {
            UpdateSaveBtnDisplay();
            _autoDisplay = true;//只在此次进入mainmenu的3秒后激活一次，避免反复显示
        }
        if (_wait)
        {
            this._waitTiming += Time.deltaTime;

            // After 6 seconds the panel is closed even without a login result; if
            // CancleWaitLoadPanel returns early, _wait stays true and the close is retried every
            // frame.
            if (_waitTiming >= 6f)
            {
                this.CancleWaitLoadPanel();
            }
        }
    }
    public void ShowPlayButton()
    {
        PlayButton.SetActive(true);
        // PlayButton needs a TweenAlpha component, and it is activated first so the fade runs on a
        // visible object.
        PlayButton.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// 玩家注册登录成功
    /// </summary>
    public void ShowLoginButton()
    {
        LoginButton.SetActive(true);
        // The Login and Play buttons are shown as alternatives here.
        PlayButton.SetActive(false);
    }

    /// <summary>
    /// 关闭Start按钮
    /// </summary>
    public void CloseLoginButton()
    {
        LoginButton.SetActive(false);
    }


    #region 开始游戏

    public bool CanToLevelScene { get { return _canToLevelScene; } }

    /// <summary>
    /// 点击start按钮
    /// </summary>
    public void Invoke_StartGame()
    {
        // Checks run in this order, and each failing one stops the start: SDK login, maintenance,
        // version, login blacklist, device change, then CheckMGIsLogin. When a login is required
        // and missing, the SDK login is started instead and the player must tap again.
        if (CallJavaManager.Instance.IsNeedLogin() && !CallJavaManager.Instance.IsLogin())
        {
            CallJavaManager.Instance.SDKLogin();
            return;
        }

        // With no server-control data yet, the maintenance check is skipped.
        if (ProxyUser.Instance.RecServerControl != null)
        {
            // A ServerStatus of 0 counts as maintenance.
            if (ProxyUser.Instance.RecServerControl.UserTag.ServerStatus == 0)
            {
                HudDialog.Instance.ShowDialog(HudDialogType.Ok, "目前游戏正在维护中，请稍后", null, null, "确定", "取消", -5f, 0.631372559f, 0.15686275f, 0.15686275f);
                return;
            }
        }

        if (!Singleton<ProxyVersionCheck>.Instance.CheckVersion())
        {
            // On an outdated version, confirming the dialog quits the application.
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, "请您更新至最新版本", delegate ()
            {
                Application.Quit();
            }, null, "确定", "取消", -5f, 0.631372559f, 0.15686275f, 0.15686275f);
            return;
        }

        // Either the proxy's CouldLogin blacklist or the web login data's flag blocks the start.
        if (ProxyUser.Instance.IsBlackUser(BlackListType.CouldLogin) ||
            (WebServerMonitor.Instance.LoginData.UserInfo != null && WebServerMonitor.Instance.LoginData.UserInfo.m_IsLoginBlackUser)
            )
        {
            HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.CouldLogin]);
            return;
        }

        if (!ConfigManager.Instance.IsBindingChannels)
        {
            // Applies only to unbound channels: when HandleDeviceChanged returns true the start
            // stops, and the callback passed in opens HudLogin.
            if (GameRunningData.Instance.HandleDeviceChanged(delegate ()
            {
                HudManager.Instance.OpenHud(HudType.HudLogin, false, null, true, string.Empty);
            }))
            {
                return;
            }
        }

        var result_iOS = CallJavaManager.Instance.CheckMGIsLogin();
        if (!result_iOS) return;

        // Set just before loading so that OnGameStartSuccess accepts the next LOGIN_SUCCESS;
        // without it that handler returns false and nothing loads.
        _canToLevelScene = true;
        _ShowLoadingPic();
        StartCoroutine(WaitFor_StartGame());
    }

    void _ShowLoadingPic()
    {
        // Mutes and pauses the music, then moves the loading HUD from its parked position to the
        // origin.
        AudioManager.MuteFlag = true;
        AudioManager.Instance.PauseMusic(true);
        HudLoading.Instance.transform.localPosition = Vector3.zero;
    }

    IEnumerator WaitFor_StartGame()
    {
        // Defers StartGame by one frame after the loading HUD has been moved on screen.
        yield return 0;
        LoginScript.Instance.StartGame();

    }
    /// <summary>
    /// 点击查看更多游戏
    /// </summary>
    public void Invoke_MoreGame()
    {
        CallJavaManager.Instance.MoreGame();
    }

    /// <summary>
    /// 游戏开始成功
    /// </summary>
    public bool OnGameStartSuccess()
    {
        // The flag is cleared before anything else, so a repeated LOGIN_SUCCESS does nothing, and
        // the first-guide path also consumes it.
        if (!_canToLevelScene)
            return false;

        _canToLevelScene = false;

        //初始化TD
        CollectInfoManager.instance.InitTalkingData();
        // 统计用户登陆
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.User_Login, "", "", "");

        //首次游戏要进行引导
        if (GameRunningData.Instance.FirstGuide(true))
            return false;

        // Reached only when FirstGuide returned false; a true result returns false without loading
        // the level.
        GameRunningData.Instance.InitSceneLateGC = false;

        StartCoroutine(Sound());
        // True only when the level load was started here.
        return true;
    }

    IEnumerator Sound()
    {
        // Cleared before the Level scene loads, so m_pIns no longer points at this menu.
        m_pIns = null;
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);

        // The wait comes after the load call, so it delays nothing.
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// 登陆反馈
    /// </summary>
    public void OnLoginWeb()
    {
        // The bool result is unused; this handler routes LOGIN_SUCCESS into OnGameStartSuccess.
        if (OnGameStartSuccess())
        {

        }
    }

    /// <summary>
    /// 点击账户登陆
    /// </summary>
    public void Invoke_Login()
    {
        // The notice dialog appears only when a stored UserId above 0 exists and the stored
        // UserName, passed through MemoryTools.jiema, is non-empty; the login HUD below opens in
        // every case.
        if (PGPlayerPrefs.GetInt(PlayerPrefsEnum.UserId.ToString(), -1) > 0)
        {
            string b = MemoryTools.jiema(PGPlayerPrefs.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty));
            if (!string.IsNullOrEmpty(b))
            {
                string mingzi = string.Empty;
                string textUITart = Singleton<LocalizationManager>.Instance.GetTextUI("资料存档1");
                string textUIPart = Singleton<LocalizationManager>.Instance.GetTextUI("资料存档2");
                //策划要求
                if (ConfigManager.Instance.IsBindingChannels)
                {
                    // "资料存档1" is used only for a bound channel whose TencentListener reports a
                    // login, and every other case uses "资料存档2"; the decoded name is passed to
                    // string.Format as its first argument.
                    if (ConfigManager.Instance.TencentListener.IsLogin)
                    {
                        mingzi = textUITart;
                    }
                    else
                    {
                        mingzi = textUIPart;
                    }
                }
                else
                {
                    mingzi = textUIPart;
                }
                HudDialog.Instance.ShowDialog(HudDialogType.Ok, string.Format(mingzi, b), null, null
                    , "好的", string.Empty, -28f, 1f, 1f, 1f, 20);
            }
        }
        // Traditional builds open HudSwitchAccount, all others HudLogin.
        if (ConfigManager.Instance.IsTraditional)
        {
            HudManager.Instance.OpenHud(HudType.HudSwitchAccount, false, null, true, string.Empty);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudLogin, false, null, true, string.Empty);
        }
    }

    /// <summary>
    /// 获取serverControl反馈
    /// </summary>
    public void OnServerControl()
    {
        // Success and failure results refresh the save button the same way.
        UpdateSaveBtnDisplay();
    }

    public void OnServerControlFailed()
    {
        UpdateSaveBtnDisplay();
    }

    private void UpdateSaveBtnDisplay()
    {
        // Traditional builds always show it; others show it only when the server's SaveBtn switch
        // is above 0, which needs RecServerControl to be set already.
        if (ConfigManager.Instance.IsTraditional)//台版保存按钮默认开启
        {
            SaveButton.SetActive(true);
        }
        else
        {
            SaveButton.SetActive(ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0);
        }
    }

    private void _SetProfilerBtnState(bool state)
    {
        // ProfilerBtn is changed only on IsTencentChannel builds, while SaveButton follows state
        // on every build.
        if (ConfigManager.Instance.IsTencentChannel)
            ProfilerBtn.SetActive(state);

        SaveButton.SetActive(state);
    }

    #endregion

    #region MSDK相关

    public void UpdateTencentDisplay()
    {
        // Builds without IsTencentChannel get the plain start button at (0, 35), no login,
        // profiler, save or logout buttons, and skip the rest.
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            TencentLoginBtnsRoot.SetActive(false);
            TencentGameStartBtn.SetActive(true);
            _SetProfilerBtnState(false);
            TencentGameStartBtn.transform.localPosition = new Vector3(0f, 35f, 0f);
            LoginoutBtn.gameObject.SetActive(false);
            return;
        }

        // The "jpqq" and "jpqq_gw" channels place WeiXin and QQ at x -150 and 150 with no YouKe.
        // Bound traditional builds hide the login controls and let ProxyTraditionalLogin drive the
        // profiler and save buttons. Other bound builds show only SDKLoginBtn, and the rest space
        // YouKe, WeiXin and QQ at -250, 0 and 250.
        if (CallJavaManager.Instance.GetTDAppChannel() == "jpqq" || CallJavaManager.Instance.GetTDAppChannel() == "jpqq_gw")
        {
            YouKeBtn.SetActive(false);
            WeiXinBtn.transform.localPosition = new Vector3(-150f, 0f, 0f);
            QQBtn.transform.localPosition = new Vector3(150f, 0f, 0f);
            SDKLoginBtn.SetActive(false);
        }
        else if (ConfigManager.Instance.IsBindingChannels)
        {
            if (ConfigManager.Instance.IsTraditional)
            {
                TencentLoginBtnsRoot.SetActive(false);
                TencentGameStartBtn.SetActive(false);//log繁体不用
                LoginoutBtn.SetActive(false);

                _SetProfilerBtnState(Singleton<ProxyTraditionalLogin>.Instance.IsLogin);//繁体保存按钮直接显示该档案按钮，但数据是否能保存另说（未登录保存数据为默认档案）
            }
            else
            {
                YouKeBtn.SetActive(false);
                WeiXinBtn.SetActive(false);
                QQBtn.SetActive(false);
                SDKLoginBtn.SetActive(true);
            }
        }
        else
        {
            YouKeBtn.SetActive(true);
            YouKeBtn.transform.localPosition = new Vector3(-250f, 0f, 0f);
            WeiXinBtn.transform.localPosition = new Vector3(0f, 0f, 0f);
            QQBtn.transform.localPosition = new Vector3(250f, 0f, 0f);
            SDKLoginBtn.SetActive(false);
        }

        // Traditional builds keep whatever the branches above set.
        if (ConfigManager.Instance.IsTraditional)
        {
        }
        else
        {
            // The login buttons show only while logged out and only when NeedLoginoutBtn is set;
            // without that flag the start button keeps its previous state.
            TencentLoginBtnsRoot.SetActive(ConfigManager.Instance.NeedLoginoutBtn && !ConfigManager.Instance.TencentListener.IsLogin);
            if (ConfigManager.Instance.NeedLoginoutBtn)
                TencentGameStartBtn.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
            // ProfilerBtn follows the login state directly here, without the IsTencentChannel
            // check in _SetProfilerBtnState.
            ProfilerBtn.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
            TencentGameStartBtn.transform.localPosition = new Vector3(0f, 35f, 0f);
            // Hidden first, then shown below only when NeedLoginoutBtn is set and a login exists.
            LoginoutBtn.gameObject.SetActive(false);

            if (ConfigManager.Instance.NeedLoginoutBtn)
            //切换账号
            {
                LoginoutBtn.gameObject.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
                LoginoutLbl.text = "退出登录";
            }

            if (ConfigManager.Instance.IsBindingChannels)
            {
                JPQQBtns.SetActive(false);
            }
            else
            {
                JPQQBtns.SetActive(true);
            }
        }
    }

    private void OnTencentLoginNotify()
    {
        // A login result ends the wait only on IsTencentChannel builds; the display refresh runs
        // on every build.
        if (ConfigManager.Instance.IsTencentChannel)
            CancleWaitLoadPanel();

        UpdateTencentDisplay();
    }

    private void WaitLoadPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true, string.Empty);
        // Restarts the 6-second timeout that Update checks.
        this._wait = true;
        this._waitTiming = 0f;
    }

    private void CancleWaitLoadPanel()
    {
        // While LoginSuccessToGettingUserSave is set, the panel stays open and _wait stays true,
        // so Update retries this every frame past 6 seconds.
        if (ConfigManager.Instance.TencentListener.LoginSuccessToGettingUserSave)
            return;
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true, null, false);
        this._wait = false;
        this._waitTiming = 0f;
    }

    /// <summary>
    /// 腾讯优客
    /// </summary>
    public void Invoke_TencentYouKe()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
            return;

        // The wait panel opens only when the login call returns true; a false return leaves the
        // menu as it was.
        if (CallJavaManager.Instance.YKLogin())
        {
            WaitLoadPanel();
        }
    }

    /// <summary>
    /// 腾讯qq
    /// </summary>
    public void Invoke_TencentQQ()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
            return;

        if (CallJavaManager.Instance.QQLogin())
        {
            WaitLoadPanel();
        }
    }

    /// <summary>
    /// 腾讯微信
    /// </summary>
    public void Invoke_TencentWeiXin()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
            return;

        if (CallJavaManager.Instance.WXLogin())
        {
            WaitLoadPanel();
        }
    }

    public void Invoke_TencentLogout()
    {
        // Unlike the login calls, logout has no IsTencentChannel check.
        if (CallJavaManager.Instance.TencentUserLogout())
        {
            WaitLoadPanel();
        }
    }
    #endregion

    /// <summary>
    /// AfterServerControl广播
    /// </summary>
    private void _OnAfterServerControl()
    {
        // Shows the announcement button when login content exists; nothing here hides it again.
        if (m_AnnouncementBtnObj != null && ProxyUser.Instance.RecServerControl.Announcement != null && !string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.Announcement.LoginContent))
        {
            m_AnnouncementBtnObj.SetActive(true);
        }
    }

    /// <summary>
    /// 打开公告
    /// </summary>
    public void Invoke_OpenGongGao()
    {
        // An empty LoginContent shows a tip instead of opening HudGongGao.
        if (string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.Announcement.LoginContent))
        {
            HudTips.Instance.PlayTip("公告内容为空");
            return;
        }
        var hud = HudManager.Instance.OpenHud(HudType.HudGongGao, true, null, true, string.Empty) as HudGongGao;
        hud.SetData(null, GongGaoType.MainMenu, false);
    }

    /// <summary>
    /// 打开繁体登陆界面
    /// </summary>
    public void Invoke_OpenFanTiLoginHud()
    {
        // Without a traditional login the switch-account HUD opens; with one, this acts as the
        // start button and runs every Invoke_StartGame check.
        if (!Singleton<ProxyTraditionalLogin>.Instance.IsLogin)
        {
            var hud = HudManager.Instance.OpenHud(HudType.HudSwitchAccount, false, null, true, string.Empty) as HudSwitchAccount;
            return;
        }

        Invoke_StartGame();
    }
}

/*
 * Runs the main town screen. Init builds the child panels behind a mask and sends the lottery
 * request. It then opens any hud queued from a battle or from GameRunningData and fires the
 * one-shot fail guide and chapter plot. Broadcast listeners route refresh messages to the panels'
 * UpdateUI calls. Opening a nested hud is a chain of callbacks that share _hud and the success
 * callbacks: hide the hud, play OpenNestPanelEffects, tween NestCommonPanel in, hide the no-nest
 * layer, open the hud. Closing runs the chain in reverse and ends in HudManager.NotifyCloseHud.
 * Only one _hud is held, so a second open or close started mid-chain replaces it.
 */
using Broadcast;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudMain : HudBase
{
    private WeatherType _weatherType = WeatherType.None;
    public WeatherType WeatherType
    {
        get { return _weatherType; }
    }

    public MainTownDrag MainTownDrag;
    public MainTopPanel MainTopPanel;
    public MainRightPanel MainRightPanel;
    public MainMiddlePanel MainMiddlePanel;
    public MainBottomPanel MainBottomPanel;

    public List<PanelEffect> OpenNestPanelEffects;
    public NestCommonPanel NestCommonPanel;
    public GameObject NoNestCommonPanel;

    public FightingCapacityTipPanel FightingCapacityTipPanel;
    public UpgradeLevelPanel UpgradeLevelPanel;
    public TownPopAwardPanel TownPopAwardPanel;
    /// <summary>
    /// Assigned in Init right after ReqWeb, so until then it holds null or whichever HudMain ran
    /// Init last.
    /// </summary>
    public static HudMain Instance;

    public GameObject m_LoveTownObj, m_LoveTownTips;

    /// <summary>
    /// Makes the auto-repay call in Update happen at most once per HudMain instance.
    /// </summary>
    private bool _repay = false;

    /// <summary>
    /// These three fields carry state between the steps of the open and close callback chains; each
    /// new open or close overwrites them.
    /// </summary>
    private Callback _closeNestPanelSuccessCallback;
    private HudBase _hud;
    private Callback<HudBase> _openNestPanelSuccessCallback;
    /// <summary>
    /// Scratch target position for the no-nest layer, rebuilt on every SetNoNestCommonPanelDisplay
    /// call.
    /// </summary>
    private Vector3 _tempVec;

    /// <summary>
    /// Static and read only when a hud's close finishes. CloseHudPanelCallback resets it to true,
    /// so setting it false affects just the next close.
    /// </summary>
    public static bool AutoShowPanel1 = true;

    /// <summary>
    /// One-shot switch: OnStartOpenNestPanel reads it and then sets it back to true, so a false
    /// value skips HideHud for a single open only.
    /// </summary>
    private bool m_NeedHideHudFirst = true;
    public bool NeedHideHudFirst
    {
        get { return m_NeedHideHudFirst; }
        set { m_NeedHideHudFirst = value; }
    }

    private void OnEnable()
    {
        // Re-fits the layout every time the object is enabled, not just on the first Init.
        _FitScreen();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void Init()
    {
        base.Init();
        FightingCapacityTipPanel.Init();
        UpgradeLevelPanel.Init();

        //==显示mask 等待所有数据初始化完毕===
        var hudMask = HudManager.Instance.OpenHud(HudType.HudMask) as HudMask;
        hudMask.ShowMask(100, 0, 0, 0.5f, null, () => { }, 0);

        // Each child panel receives this HudMain as its owner, so they must be initialised before
        // any listener or refresh reaches them.
        MainTownDrag.Init(this);
        MainTopPanel.Init(this);
        MainRightPanel.Init(this);
        MainMiddlePanel.Init(this);
        MainBottomPanel.Init(this);

        ReqWeb();
        Instance = this;
        //全屏动画面板初始化
        this.NestCommonPanel.gameObject.SetActive(false);
        if(!NoNestCommonPanel.activeSelf)
        {
            NoNestCommonPanel.SetActive(true);
        }
        
        // A hud requested on the way back from battle opens instead of the ONLY_SHOW_MAIN
        // broadcast. BattleToMainHud is not reset here.
        if (GameRunningData.Instance.BattleToMainHud != HudType.None)
        {
            HudManager.Instance.OpenHud(GameRunningData.Instance.BattleToMainHud);
        }
        else
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ONLY_SHOW_MAIN.ToString());
        }
        AudioManager.Instance.PlayMusic("Music/Map");


        // Besides refreshing the top and bottom panels, this call also detects a level-up since
        // the last stored level.
        OnUpdateTopUI();

        //战斗失败
        if (GameRunningData.Instance.LastGameFailed)
        {
            FailGuide.Instance.TriggerFailedGuide();
            // The flag is cleared after firing, so the fail guide runs once per lost battle.
            GameRunningData.Instance.LastGameFailed = false;
        }

        //通关触发剧情
        if (GameRunningData.Instance.JustPassChapterId != 0)
        {
            // Plot ids are offset by 100000, e.g. chapter 3 triggers plot 100003; the chapter id
            // is then reset so the plot fires once.
            var id = 100000 + GameRunningData.Instance.JustPassChapterId;

            PlotManager.Instance.TriggerPlot(id);
            GameRunningData.Instance.JustPassChapterId = 0;
        }
        TownPopAwardPanel.Init(this);
        
        // Sent after TownPopAwardPanel.Init, so that panel is set up before the message goes out.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.PLAY_NEXT_POPHUD.ToString());

        
        // Only the value 1 shows the love-town object and its tips; any other value hides both.
        if(ProxyUser.Instance.RecServerControl.SwitchControl.IsOpenLove == 1)
        {
            m_LoveTownObj.gameObject.SetActive(true);
            m_LoveTownTips.gameObject.SetActive(true);
        }
        else
        {
            m_LoveTownObj.gameObject.SetActive(false);
            m_LoveTownTips.gameObject.SetActive(false);
        }

        // Runs last, after every panel is initialised, and always clears MainToHudType.
        _mainGoToHud();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
        // ForceReq is set before the request is queued. Both callbacks are attached before
        // HttpRequest sends the queue.
        var req = new ReqOpenLottery();
        req.ForceReq = true;
        AddReq(req);
        req.ReqSuccessCallback = () =>
        {
            // The ten-draw button shows only while the lottery time check passes and NewLottery is
            // unlocked. A failed request hides it, and both paths refresh the right panel.
            if (Singleton<LotteryPoolManager>.Instance.LotteryCheckTime(Singleton<LotteryPoolManager>.Instance.StartTime, Singleton<LotteryPoolManager>.Instance.EndTime) && 
                SystemUtil.IsUnlockSystem(SystemType.NewLottery))
            {
                MainRightPanel.MainLiBaoPanel.NewTenDrawBtnObj.SetActive(true);
            }
            else
            {
                MainRightPanel.MainLiBaoPanel.NewTenDrawBtnObj.SetActive(false);
            }
            MainRightPanel.UpdateUI();
        };
        req.ReqFailedCallback = (int code) =>
        {
            MainRightPanel.MainLiBaoPanel.NewTenDrawBtnObj.SetActive(false);
            MainRightPanel.UpdateUI();
        };
        HttpRequest();
    }

    /// <summary>
    /// Every registration here has a matching ReleaseListener call with the same generic arguments
    /// and handler; a change to one side needs the same change on the other.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EXP.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), OnBuyFuLiGiftSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);

        TownPopAwardPanel.AddListener();

        // These two messages start the nest open and close chains below.
        BroadcastMsg.Instance.AddListener<HudBase, Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), OnStartOpenNestPanel);
        BroadcastMsg.Instance.AddListener<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), OnStartCloseNestPanel);

        MainTopPanel.AddListener();
        MainMiddlePanel.AddListener();
        MainBottomPanel.AddListener();
        MainRightPanel.AddListener();

        // Each of these three messages is handed on to MainMiddlePanel. OPEN_NEST_COMMON_PANEL and
        // CLOSE_NEST_COMMON_PANEL are also broadcast by this class's own chains.
        BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), OnOpenNestComplete);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString(), PlayCloudAnim);
        BroadcastMsg.Instance.AddListener(MSG_HUD.NEST_PLAY_CLOUD_ANIM.ToString(), PlayCloudAnimForOther);
       
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EXP.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), OnUpdateFightCapacity);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), OnUpdateTopUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), OnBuyFuLiGiftSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControlSuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);

        TownPopAwardPanel.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<HudBase, Callback<HudBase>>(MSG_HUD.START_OPEN_NEST_PANEL.ToString(), OnStartOpenNestPanel);
        BroadcastMsg.Instance.ReleaseListener<HudBase, Callback>(MSG_HUD.START_CLOSE_NEST_PANEL.ToString(), OnStartCloseNestPanel);

        MainTopPanel.ReleaseListener();
        MainMiddlePanel.ReleaseListener();
        MainBottomPanel.ReleaseListener();
        MainRightPanel.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), OnOpenNestComplete);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString(), PlayCloudAnim);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.NEST_PLAY_CLOUD_ANIM.ToString(), PlayCloudAnimForOther);
    }

    public void UpdateUserInfoData()
    {
    }

    private void _mainGoToHud()
    {
        if (GameRunningData.Instance.MainToHudType != HudType.None)
        {
            // The world boss hud opens through ProxyWorldBoss rather than HudManager directly.
            if (GameRunningData.Instance.MainToHudType == HudType.HudWorldBoss)
            {
                Singleton<ProxyWorldBoss>.Instance.OpenHudWorldBoss();

            }
            else
            {
                HudManager.Instance.OpenHud(GameRunningData.Instance.MainToHudType);
            }
        }
        GameRunningData.Instance.MainToHudType = HudType.None;
    }
    public void OnUpdateFightCapacity(int oldValue,int  newValue)
    {
        // The tip plays only on an increase, e.g. 1200→1500 plays; 1500→1200 just refreshes the
        // top UI.
        if (oldValue < newValue)
        {
            FightingCapacityTipPanel.Play(oldValue, newValue);
        }
        OnUpdateTopUI();
    }

    public void OnUpgradeLevel(int lv)
    {       
        // The level is stored right after the panel plays, so OnUpdateTopUI's comparison will not
        // fire again for the same level.
        UpgradeLevelPanel.Play(lv);
        //更新本地的玩家等 级保存
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.CurUserLv.ToString(), lv);
    }

    public override void Update()
    {
        base.Update();

        // Fires once, the first frame the config flag is true, passing the IAP manager's object
        // and callback method names.
        if (ConfigManager.Instance.IsAutoRepay && !_repay)
        {
            CallJavaManager.Instance.replenishPay(PGIAPManager.sharedInstance.gameObject.name, PGIAPManager.sharedInstance.smsCallResultMethodName);
            _repay = true;
        }
    }

    /// <summary>
    /// 刷新顶部数据
    /// </summary>
    public void OnUpdateTopUI()
    {
        // Before login data exists there is nothing to show, so neither panel is refreshed.
        if(ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        Action reqFunc = () =>
        {
            ProxyUser.Instance.HandleLoverActiveFlag();
            ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
        };

        // Level-ups are found by comparing the login level with the stored one, which defaults to
        // 1. For example, with 5 stored and a login level of 7, one upgrade for 7 plays and 7 is
        // stored. The next call sees 7 > 7 is false, and level 6 is never played separately.
        int lv = ProxyUser.Instance.RecLogin.UserInfo.Lv;
        if (lv > 1)
        {
            if (lv > PlayerPrefsUtil.GetInt(PlayerPrefsEnum.CurUserLv.ToString(), 1))
            {
                OnUpgradeLevel(lv);
                // Runs the lover-flag and attack/defence/health requests after the level is saved.
                reqFunc();

                //----以下为统计内容 --- begin
                CollectInfoManager.instance.SetLevel(lv);
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Player_Level, lv.ToString());
                //等级
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.UserLevel, ProxyUser.Instance.RecLogin.UserInfo.Lv, 0);
                    ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.UpgradeLevel, ProxyUser.Instance.RecLogin.UserInfo.Lv);
                }
                //----以下为统计内容 --- end

                //==== platformSdk游戏内角色信息变化接口 ==== Begin
                CallJavaManager.Instance.DoSdkGetUserInfoByCP(CallJavaManager.UploadCharInfoType.levelUp);
                //==== platformSdk游戏内角色信息变化接口 ==== End
            }
        }

        // Both panels refresh on every call past the login check, whether or not a level-up
        // happened.
        MainTopPanel.UpdateUI();
        MainBottomPanel.UpdateUI();
    }

    /// <summary>
    /// VIP升级
    /// </summary>
    public void OnUpgradeUserVip()
    {
        OnUpdateTopUI();
    }

    public void OnStartOpenNestPanel(HudBase hud, Callback<HudBase> openNestPanelSuccessCallback)
    {
        // The hud and callback are kept in fields because later steps of the chain run from effect
        // and tween callbacks.
        _hud = hud;
        _openNestPanelSuccessCallback = openNestPanelSuccessCallback;

        if(NeedHideHudFirst)
            _hud.HideHud();
        NeedHideHudFirst = true;

        NestCommonPanel.Init(_hud);

        // When DoTweenAtInitt is false, this handler does nothing beyond the hide and
        // NestCommonPanel.Init above.
        if (_hud.DoTweenAtInitt)
        {
            // If another hud already occupies the same level type, it is closed first and the new
            // one opens from its close callback, skipping the OpenNestPanelEffects intro; a hud
            // opened again over itself is not closed, as its close would end it once it is open.
            HudBase preHud = HudManager.Instance.GetHudByLevelType(hud.HudLevelType);
            if (preHud != null && preHud != hud)
            {
                preHud.ClosePanel(OpenNestCommonPanelCallback);
            }
            else
            {
                // Only the first effect carries OpenNestPanelCallback, so the chain continues when
                // that effect finishes. With an empty list, the chain stops here and the hud never
                // opens.
                for (int i = 0; i < OpenNestPanelEffects.Count; i++)
                {
                    if (i == 0)
                    {
                        OpenNestPanelEffects[i].Do(0, false, OpenNestPanelCallback, true);
                    }
                    else
                    {
                        OpenNestPanelEffects[i].Do(0, false, null, true);
                    }
                }
            }
        }
    }

    public void OnStartCloseNestPanel(HudBase hud, Callback closeNestPanelSuccessCallback)
    {
        _hud = hud;
        _closeNestPanelSuccessCallback = closeNestPanelSuccessCallback;

        // AutoShowPanel1 is read inside the lambda, i.e. when the close finishes, not when the
        // close starts.
        _hud.ClosePanel(() => CloseHudPanelCallback(AutoShowPanel1));
    }

    /// <summary>
    /// 关闭界面后的回调函数
    /// </summary>
    /// <param name="autoShowPanel1">是否自动显示第一缓部分的物件,如果跳转到其他界面(非主界面),传入参数为false</param>
    private void CloseHudPanelCallback(bool autoShowPanel1 = true)
    {
        // The no-nest layer is restored only when returning to the main screen; otherwise it stays
        // hidden while NestCommonPanel tweens out.
        if(autoShowPanel1)
            SetNoNestCommonPanelDisplay(true);

        AutoShowPanel1 = true;
        NestCommonPanel.DoTween(PanelEffectDelay, true, CloseNestCommonPanelCallback);
    }

    public void CloseNestCommonPanelCallback()
    {
        // Plays the open effects in reverse. The first effect's completion hands on to
        // CloseNestPanelCallback, and the broadcast below reaches this class's own PlayCloudAnim
        // listener.
        for (int i = 0; i < OpenNestPanelEffects.Count; i++)
        {
            if (i == 0)
            {
                OpenNestPanelEffects[i].Do(0, true, CloseNestPanelCallback, true);
            }
            else
            {
                OpenNestPanelEffects[i].Do(0, true, null, true);
            }
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLOSE_NEST_COMMON_PANEL.ToString());
    }

    public void CloseNestPanelCallback()
    {
        // The callback is cleared after it runs, so a repeated completion cannot call it twice.
        if (_closeNestPanelSuccessCallback != null)
        {
            _closeNestPanelSuccessCallback();
            _closeNestPanelSuccessCallback = null;
        }

        // HudManager is told about the close only after the effects finish and the caller's
        // callback has run.
        HudManager.Instance.NotifyCloseHud(_hud);
    }

    private void OpenNestPanelCallback()
    {
        // Decorations follow the hud's own setting and fall back to shown when no hud is stored.
        if(_hud != null)
            NestCommonPanel.SetDecoratesActive(_hud.NestCommonDecorate);
        else
            NestCommonPanel.SetDecoratesActive(true);

        NestCommonPanel.DoTween(PanelEffectDelay, false, OpenNestCommonPanelCallback);
    }

    void OpenNestCommonPanelCallback()
    {
        // The no-nest layer is hidden before the hud opens. The broadcast reaches
        // OnOpenNestComplete through this class's listener.
        SetNoNestCommonPanelDisplay(false);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString());
        // Uses the stored _hud, so a hud arriving via the preHud close path still opens with the
        // callback saved in OnStartOpenNestPanel.
        _hud.OpenPanel(_openNestPanelSuccessCallback);
    }

    private void OnBuySuccess()
    {
        MainRightPanel.UpdateUI();
    }

    private void OnBuyFuLiGiftSuccess(int giftId)
    {
    }

    void OnOpenNestComplete()
    {
        MainMiddlePanel.OnOpenNestComplete();
    }

    void PlayCloudAnim()
    {
        MainMiddlePanel.PlayCloudAnim();
    }

    void PlayCloudAnimForOther()
    {
        MainMiddlePanel.PlayCloudAnimForOther();
    }

    void OnLoginSuccess()
    {
        MainRightPanel.UpdateUI();
    }
    void OnServerControlSuccess()
    {
        MainRightPanel.UpdateUI();
    }

    void OnGetNewCard(int cardId)
    {
        MainRightPanel.UpdateUI();
    }

   

    private bool _handCloseNoNestCommon;
    /// <summary>
    /// 标识"NoNestCommon"  是否被手动控制显示隐藏了
    /// </summary>
    public bool HandCloseNoNestCommon
    {//修改此字段，不会设置，“NoNestCommon” 显示隐藏的任何属性。单纯表示，“NoNestCommon”，已被做点隐藏的处理了
        get { return _handCloseNoNestCommon; }
        set { _handCloseNoNestCommon = value; }
    }
    
    /// <summary>
    /// The layer is never deactivated. Hiding moves it to x = 10000 and sets every FillAllDCPanels
    /// alpha to 0; showing returns it to the origin at alpha 1.
    /// </summary>
    public bool SetNoNestCommonPanelDisplay(bool enter = false)
    {
        if(enter)
        {
            _tempVec = new Vector3(0f, 0f, 0f);
            for(int i=  0; i < FillAllDCPanels.Count; i++)
            {
                FillAllDCPanels[i].alpha = 1f;
            }
        }
        else
        {
            _tempVec = new Vector3(10000f, 0f, 0f);
            for(int i= 0; i < FillAllDCPanels.Count;i++)
            {
                FillAllDCPanels[i].alpha = 0f;
            }
        }
        // Position is written only when it differs. Either way HandCloseNoNestCommon is cleared
        // and true is returned.
        if (NoNestCommonPanel.transform.localPosition != _tempVec)
        {
            NoNestCommonPanel.transform.localPosition = _tempVec;
            HandCloseNoNestCommon = false;
            return true;
        }
        HandCloseNoNestCommon = false;
        return true;
    }
}

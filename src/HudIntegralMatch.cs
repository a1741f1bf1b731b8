/*
 * Drives the ranked points-match screen: it requests match, user and rank-award data, lays out its
 * child panels, pops rank-change and fight-reward dialogs, and switches between the main view and
 * a team-change view. Init1 hides the HUD, subscribes once to the awards message and sends the web
 * requests; InitByCoroutine then, over several frames, initialises the rank, bottom and right
 * panels, shows pending fight rewards and schedules the rank-change check. Listeners added in
 * AddListener are removed in ReleaseListener, which also drops the awards listener added in Init1.
 * Invoke_Close backs out of the team-change view or the awards sub-panel before closing the HUD
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Broadcast;
using UnityEngine;

public class HudIntegralMatch : HudBase
{
    public DuanWeiTipPanel DuanWeiTipPanel;
    public IntegralRightPanel m_IntegralRightPanel;
    public IntegralBottomPanel m_IntegralBottomPanel;
    public IntegralRank m_IntegralRank;
    public BattleReadyCharPanel BattleReadyCharPanel;
    public GameObject ContentRoot;

    public Transform m_BattleReadyRoot;

    /// <summary>
    /// Keeps Init1 from subscribing OnHandleAwards a second time; ReleaseListener clears it so the
    /// next Init1 subscribes again.
    /// </summary>
    private bool _addListenerHandleAwards = false;
    /// <summary>
    /// Set by Invoke_OpenIntegralAwards and cleared when Invoke_Close hides the awards HUD or when
    /// InitByCoroutine runs; Invoke_Close reads it to decide what to close.
    /// </summary>
    private bool _isOpenAwardPanel;

    /// <summary>
    /// Collects the items of every HUD_Awards message since the last InitByCoroutine, so several
    /// messages show their items together in one tip.
    /// </summary>
    private List<NewItemStruct> _rewards = new List<NewItemStruct>();

    public override void Init1()
    {
        base.Init1();
        HideHud();
        if (!_addListenerHandleAwards)
        {
            BroadcastMsg.Instance.AddListener<List<NewItemStruct>, AwardTipStruct>(
    MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = true;
        }
        ReqWeb();
    }

    public override IEnumerator InitByCoroutine()
    {
        // Each yield return null defers the following steps by one frame, spreading setup over
        // several frames before InitByCoroutineCallback is called.
        yield return null;
        m_IntegralRank.Init(this);
        m_IntegralBottomPanel.Init(this);
        m_IntegralRightPanel.Init(this);
        // Does nothing until RecGetUserIntegralData has arrived; USERINTEGRALDATA_UPDATA triggers
        // it again later.
        UpdateUserData();

        _rewards.Clear();

        yield return null;
        ContentRoot.gameObject.SetActive(true);

        m_IntegralRightPanel.gameObject.SetActive(true);
        m_IntegralRank.gameObject.SetActive(true);

        if (this.BattleReadyCharPanel != null)
        {
            this.BattleReadyCharPanel.gameObject.SetActive(false);
        }

        yield return null;

        ProxyUser.Instance.ReqAttackDefenceHealth(true, true);

        // Cancelling first leaves a single pending rank-change check, run 0.4 s later, even if
        // this coroutine runs again before it fires.
        CancelInvoke("HandleHudChangeDuanWei");
        Invoke("HandleHudChangeDuanWei", 0.4f);

        yield return null;
        // Pending fight rewards are shown once; clearing them right after keeps a later return to
        // this screen from showing them again.
        if (GameRunningData.Instance.FightRewards != null && GameRunningData.Instance.FightRewards.Count > 0)
        {
            var award = HudManager.Instance.OpenHud(HudType.HudAwardsPanel, true) as HudAwardsPanel;
            if (award != null)
            {
                award.OpenMultiplyAwardsPanel(GameRunningData.Instance.FightRewards, 0);
            }
        }

        GameRunningData.Instance.FightRewards = null;

        _isOpenAwardPanel = false;

        yield return null;
        InitByCoroutineCallback();
    }

    public override void ReqWeb()
    {
        // Requests are queued with AddReq and all sent by the HttpRequest call at the end.
        base.ReqWeb();
        ReqGetIntegralData reqGetMatchInfo = new ReqGetIntegralData();
        reqGetMatchInfo.ForceReq = true;
        AddReq(reqGetMatchInfo);
        ReqGetUserIntegralData reqGetIntegralUserInfo = new ReqGetUserIntegralData();
        reqGetIntegralUserInfo.DeviceId = Common.GetReallyDeviceId();
        reqGetIntegralUserInfo.Channel = CallJavaManager.Instance.GetTDAppChannel();
        AddReq(reqGetIntegralUserInfo);
        ReqIntegralRankAward reqIntegralRankAward = new ReqIntegralRankAward();
        AddReq(reqIntegralRankAward);

        // The weapon-fashion request is queued only when ProxyUser returns one.
        ReqWebBase reqWebBase = ProxyUser.Instance.ReqEquipChangeFashion(false, ItemType.Weapon);
        if (reqWebBase != null)
        {
            AddReq(reqWebBase);
        }
        HttpRequest();
    }

    public override void RequestFailedCallback(int errorResult)
    {
        // On a failed request the four child HUDs that can be opened from this screen are closed,
        // and if this HUD is already among the closing HUDs it is passed to NotifyCloseHud.
        base.RequestFailedCallback(errorResult);
        HudManager.Instance.CloseHud(HudType.HudIntegralAward, false, null, false);
        HudManager.Instance.CloseHud(HudType.HudIntegralShop, false, null, false);
        HudManager.Instance.CloseHud(HudType.HudIntegralZhanBao, false, null, false);
        HudManager.Instance.CloseHud(HudType.HudSelectOpponent, false, null, false);
        if (HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            HudManager.Instance.NotifyCloseHud(this);
        }
    }

    /// <summary>
    /// Opens the rank-change dialog when the current points fall in a different paragraph than the
    /// points saved on the last visit. The saved value defaults to -1, so on a first visit nothing
    /// is shown and the points are only stored. Example: if saved points map to paragraph A and the
    /// server's points now map to paragraph B, HudDuanWeiChange is opened with A then B.
    /// </summary>
    private void HandleHudChangeDuanWei()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        int lastLocalSavePoint = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.INTEGRAL_POINT.ToString(), -1);
        if (lastLocalSavePoint != -1 && ProxyUser.Instance.RecGetUserIntegralData != null)
        {
            ParagraphData currentParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, ProxyUser.Instance.RecGetUserIntegralData.info.point);
            ParagraphData lastLocalSaveParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, lastLocalSavePoint);
            if (currentParagraphData.Id != lastLocalSaveParagraphData.Id)
            {
                var award = HudManager.Instance.OpenHud(HudType.HudDuanWeiChange) as HudDuanWeiChange;
                if (award != null)
                {
                    award.ChangeDuanWei(lastLocalSaveParagraphData, currentParagraphData, false);
                }
            }
        }
        // Storing the current points after the comparison means each rank change is announced only
        // once.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.INTEGRAL_POINT.ToString(), ProxyUser.Instance.RecGetUserIntegralData.info.point);
    }

    public override void End()
    {
        // Skips everything if the HUD was never initialised.
        if (!_init) return;

        base.End();

        // The cleanup below runs only when the loaded scene is the Level scene; elsewhere only
        // base.End runs.
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
        {
            return;
        }

        // Returns the rank list's pooled items before the child HUDs are closed.
        m_IntegralRank.ReturnResource();

        var changeHud = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (changeHud != null)
        {
            HudManager.Instance.CloseHud(changeHud.HudType, false, null, false);
        }
        var hudAwards = HudManager.Instance.GetHud(HudType.HudIntegralAward) as HudIntegralAward;
        if (hudAwards != null)
        {
            HudManager.Instance.CloseHud(hudAwards.HudType, false, null, false);
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRALRANK_UPDATA.ToString(), UpdateRankUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateUserData);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        // Generic listeners must be released with the same type arguments, as ReleaseListener
        // does.
        BroadcastMsg.Instance.AddListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        // Both OnChangeMemberSuccess and OnRecChangeMemberSucess are registered on
        // CHANGE_MEMBER_SUCCESS, so one success closes the team-change HUD, restores the main view
        // and refreshes the right panel.
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnRecChangeMemberSucess);
        m_IntegralBottomPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRALRANK_UPDATA.ToString(), UpdateRankUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateUserData);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.ReleaseListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
         BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnRecChangeMemberSucess);
        // The awards listener belongs to Init1, so it is released only when the flag shows it was
        // added.
        if (_addListenerHandleAwards)
        {
            BroadcastMsg.Instance.ReleaseListener<List<NewItemStruct>, AwardTipStruct>(
  MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = false;
        }
        m_IntegralBottomPanel.ReleaseListener();
    }

    /// <summary>
    /// 处理获得的奖励显示
    /// </summary>
    /// <param name="datas">奖励物品</param>
    /// <param name="tipShow">奖励标题显示</param>
    public void OnHandleAwards(List<NewItemStruct> datas, AwardTipStruct tipShow)
    {
        //获得物品列表
        _rewards.AddRange(datas);
        // The whole accumulated list is passed, not just datas: two messages carrying 2 and 3
        // items open the tip with 5 items. A null datas throws in AddRange.
        DuanWeiTipPanel.OpenPanel(_rewards, tipShow);
    }

    public void UpdateRankUI()
    {
        m_IntegralRank.UpdateUI();
    }

    //第一步，刷新个人数据
    public void UpdateUserData()
    {
        // Both panels are refreshed only once user data exists; the bottom panel also checks info
        // itself.
        if (ProxyUser.Instance.RecGetUserIntegralData != null)
        {
            m_IntegralRightPanel.UpdateUI();
            m_IntegralBottomPanel.UpdateUI();
        }
    }

    /// <summary>
    /// Close order: an open team-change HUD is closed and the main view restored; otherwise an
    /// awards HUD opened through Invoke_OpenIntegralAwards is closed with its panel effects
    /// reversed; only when neither applies does the HUD itself close.
    /// </summary>
    public override void Invoke_Close()
    {
        var changeHud = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (changeHud != null)
        {
            HudManager.Instance.CloseHud(changeHud.HudType, false, null, false);
            ContentRoot.gameObject.SetActive(true);
            m_IntegralRightPanel.gameObject.SetActive(true);
            // Invoke_ChangeMember creates BattleReadyCharPanel whenever it opens the team-change
            // HUD, so it exists here when that HUD was opened that way.
            this.BattleReadyCharPanel.ReturnCardsToPool();
            this.BattleReadyCharPanel.gameObject.SetActive(false);
            m_IntegralRank.gameObject.SetActive(true);
        }
        else
        {
            var hudAwards = HudManager.Instance.GetHud(HudType.HudIntegralAward) as HudIntegralAward;
            if (hudAwards != null && _isOpenAwardPanel)
            {
                for (int i = 0; i < PanelEffects.Count; i++)
                {
                    // Replays with false the panel effects that Invoke_OpenIntegralAwards played
                    // with true.
                    PanelEffects[i].Do(0, false, null, true, false);
                }
                HudManager.Instance.CloseHud(hudAwards.HudType, false, null, false);
                _isOpenAwardPanel = false;
            }
            else
            {
                base.Invoke_Close();
            }
        }
    }

    /// <summary>
    /// Opens the team-change HUD with the sorted card list, creates BattleReadyCharPanel once from
    /// resources under m_BattleReadyRoot, fills it with the three current cards, hides the main
    /// content and slides the panel in.
    /// </summary>
    public void Invoke_ChangeMember()
    {
        var changeHud = HudManager.Instance.OpenHud(HudType.HudChangeMember) as HudChangeMember;
        if (changeHud != null)
        {
            changeHud.SetData(ProxyUser.Instance.SortJiFenShaiCardInfos(), HudType.HudIntegralMatch, true);
            HudMain.Instance.NestCommonPanel.formerHud = global::HudType.None;
        }

        if (this.BattleReadyCharPanel == null)
        {
            GameObject obj = GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/BattleReadyCharPanel") as GameObject;
            this.BattleReadyCharPanel = GameObject.Instantiate(obj).GetComponent<BattleReadyCharPanel>();
            this.BattleReadyCharPanel.transform.parent = m_BattleReadyRoot.transform;
            this.BattleReadyCharPanel.transform.localPosition = Vector3.zero;
            this.BattleReadyCharPanel.transform.localScale = Vector3.one;
        }
        List<CardInfo> infos = new List<CardInfo>();
        // Requires RecGetUserIntegralData and its info to be non-null; unlike Invoke_Fight, this
        // method does not check them.
        infos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card1);
        infos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card2);
        infos.Add(ProxyUser.Instance.RecGetUserIntegralData.info.Card3);
        this.BattleReadyCharPanel.Init(infos, 155);
        this.BattleReadyCharPanel.SetAnimData(new Vector3(-86.06f, 14.9f, 0.0f), Vector3.one, new Vector3(-86.06f, 14.9f, 0.0f), Vector3.one, 155);
        this.BattleReadyCharPanel.gameObject.SetActive(true);
        this.BattleReadyCharPanel.PlayHeroesRoot(false);
        ContentRoot.gameObject.SetActive(false);

        m_IntegralRightPanel.gameObject.SetActive(false);
        m_IntegralRank.gameObject.SetActive(false);

        // The panel is placed at x = 700 and then tweened to the world origin over 0.2 s with
        // linear easing.
        this.BattleReadyCharPanel.transform.localPosition = new Vector3(700, 0, 0);
        this.BattleReadyCharPanel.transform.DOMove(Vector3.zero, 0.2F, false).SetEase(Ease.Linear);
    }

    //换人成功
    private void OnChangeMemberSuccess()
    {
        HudManager.Instance.CloseHud(HudType.HudChangeMember, false, null, false);
        ContentRoot.gameObject.SetActive(true);
        m_IntegralRightPanel.gameObject.SetActive(true);
        this.BattleReadyCharPanel.ReturnCardsToPool();
        this.BattleReadyCharPanel.gameObject.SetActive(false);
        m_IntegralRank.gameObject.SetActive(true);
    }

    private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos)
    {
        // A selection arriving before the panel was ever created is ignored.
        if (this.BattleReadyCharPanel != null)
        {
            this.BattleReadyCharPanel.SetData(selectCardInfos);
        }
    }

    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        // Only the first three cards are sent; a list shorter than three throws.
        ProxyUser.Instance.ReqJiFenShaiChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    public override void DoTweenOpenCallback()
    {
        base.DoTweenOpenCallback();
    }

    void OnRecChangeMemberSucess()
    {
        m_IntegralRightPanel.UpdateUI();
    }

    public void Invoke_Fight()
    {
        // Without user data the button does nothing.
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }

        // When info.dc is zero or below, the buy-tips dialog opens instead, with Invoke_Fight
        // passed as its last argument.
        if (ProxyUser.Instance.RecGetUserIntegralData.info.dc <= 0)
        {
            HudBuyTips btips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
            btips.SetData(VipRefreshType.JiFenShaiChallengeCount, string.Empty, null, Invoke_Fight);
            return;
        }

        HudManager.Instance.OpenHud(HudType.HudSelectOpponent);
        // Stores this HUD's type in BattleToMainHud after the opponent-selection HUD is opened.
        GameRunningData.Instance.BattleToMainHud = HudType;
    }

    //打开积分赛奖励界面
    public void Invoke_OpenIntegralAwards()
    {
        // The flag set below lets Invoke_Close reverse these effects and close the awards HUD.
        for (int i = 0; i < PanelEffects.Count; i++)
        {
            PanelEffects[i].Do(0, true, null, true, false);
        }
        HudManager.Instance.OpenHud(HudType.HudIntegralAward);
        _isOpenAwardPanel = true;
    }
}

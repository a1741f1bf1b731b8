/*
 * Runs the 3v3 PVP preparation screen. It requests PVP info, weapon-fashion data and rankings,
 * then fills the bottom, left, info and character panels from the PVP record and the login data.
 * Init1 registers the award listener once and sends the requests. InitByCoroutine sets up the
 * child panels over several frames and, 0.4 seconds later, checks whether the saved rank points
 * moved to another tier. Messages from the member-change and dueling-competition screens come back
 * through the listeners added in AddListener, and Invoke_Close picks which overlay to close before
 * closing this screen.
 */
using Broadcast;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hud3vs3Ready : HudBase
{
    private GameObject AdjustBattle;
    public BattleReadyBottomPanel BattleReadyBottomPanel;
    public BattleReadyLeftPanel BattleReadyLeftPanel;
    public BattleReadyCharPanel BattleReadyCharPanel;
    public BattleReadyInfoPanel BattleReadyInfoPanel;
    public HudDuelingCompetition HudDuelingCompetition;
    /// <summary>
    /// This flag is true while OnHandleAwards is registered. It lets Init1 register the handler
    /// only once and lets ReleaseListener remove it only when it is present, so repeated Init1
    /// calls do not stack handlers.
    /// </summary>
    private bool _addListenerHandleAwards;
    public GameObject Battle3vs3Root;
    public GameObject DoTweenPanel1;
    public override void Init1()
    {
        base.Init1();
        this.HideHud();

        if (_addListenerHandleAwards == false)
        {
            BroadcastMsg.Instance.AddListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = true;
        }


        // UpdatePLayerData returns early while RecPVPInfo is null, so the panels stay unfilled
        // until PVP info is present.
        ReqWeb();
    }

    public override IEnumerator InitByCoroutine()
    {
        // Each yield null waits one frame, which spreads panel setup across frames. The callback
        // at the end runs even when BattleReadyBottomPanel is unassigned.
        yield return null;
        if (this.BattleReadyBottomPanel != null)
        {
            BattleReadyBottomPanel.Init(this);
            BattleReadyLeftPanel.Init(this);
            BattleReadyInfoPanel.Init(this);
            HudDuelingCompetition.Init();
            yield return null;
            // The competition panel is initialized while active and hidden a frame later.
            // Invoke_Close uses its activeSelf to decide what Back closes.
            HudDuelingCompetition.gameObject.SetActive(false);
            Battle3vs3Root.SetActive(true);
            // InitUI runs before UpdateUI, so on first entry BattleReadyCharPanel can still be
            // null there, which is why InitUI checks it. UpdatePLayerData then creates it.
            InitUI();
            UpdateUI();

            yield return null;
            // Cancelling first keeps at most one pending rank check if this coroutine runs again
            // within 0.4 seconds.
            CancelInvoke("HandleHudChangeDuanWei");
            Invoke("HandleHudChangeDuanWei", 0.4f);
        }

        yield return null;

        this.InitByCoroutineCallback();
    }

    /// <summary>
    /// Compares the tier of the last saved PVP points with the tier of the current points, opens
    /// the rank-change screen when they differ, and then saves the current points and season. A
    /// saved -1 means nothing was stored yet, so the first visit only records the points. Example:
    /// saved 1180, now 1210; if GetParagraphData returns different rows for the two, the screen
    /// opens.
    /// </summary>
    private void HandleHudChangeDuanWei()
    {
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }

        bool needEnter = false;
        // Season id 0 counts as no season: it neither sets needEnter nor overwrites the saved
        // season below.
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != 0)
        {
                //赛季跳了进入段位界面
            if (ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_LAST_SEASON_ID.ToString(), 0))
            {
                needEnter = true;
            }
        }

        int pvpPoint = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PVP_POINT.ToString(), -1);
        if (pvpPoint != -1)
        {
            ParagraphData ParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
            ParagraphData lastParagraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, pvpPoint);
            if (ParagraphData.Id != lastParagraphData.Id)
            {
                HudDuanWeiChange hudDuanWeiChange = HudManager.Instance.OpenHud(global::HudType.HudDuanWeiChange) as HudDuanWeiChange;
                if (hudDuanWeiChange != null)
                {
                    hudDuanWeiChange.ChangeDuanWei(lastParagraphData, ParagraphData, needEnter);
                }
            }
        }
        // The points are saved after the comparison, so the next visit compares against this one.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PVP_POINT.ToString(), ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid != 0)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PVP_LAST_SEASON_ID.ToString(), ProxyUser.Instance.RecPVPInfo.pvpinfo.seasonid);
        }
    }

    public override void ReqWeb()
    {
        base.ReqWeb();

        // All three requests set ForceReq and are only queued by AddReq. HttpRequest at the end
        // sends them, so any new request must be added before that call.
        ReqPVPInfo req = new ReqPVPInfo();
        req.DeviceId = Common.GetReallyDeviceId();
        req.Channel = CallJavaManager.Instance.GetTDAppChannel();
        req.ForceReq = true;
        this.AddReq(req);

        // The cast yields null when no ReqEquipChangeFashion comes back, and the weapon request is
        // then skipped.
        ReqEquipChangeFashion reqWeapon = ProxyUser.Instance.ReqEquipChangeFashion(false, ItemType.Weapon) as ReqEquipChangeFashion;
        if (reqWeapon != null)
        {
            reqWeapon.ForceReq = true;
            this.AddReq(reqWeapon);
        }

        ReqRank reqRank = new ReqRank();
        reqRank.ForceReq = true;
        AddReq(reqRank);

        this.HttpRequest();
    }

    /// <summary>
    /// Each listener here is removed in ReleaseListener with the same message and handler. The
    /// award listener is the exception, since Init1 adds it.
    /// </summary>
    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdatePLayerData);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.AddListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString(), OnCloseDuelingCompetition);
        this.BattleReadyLeftPanel.AddListener();
        this.HudDuelingCompetition.AddListener();
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdatePLayerData);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.ReleaseListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        if (_addListenerHandleAwards)
        {
            // Clearing the flag lets the next Init1 register the award listener again.
            BroadcastMsg.Instance.ReleaseListener<List<NewItemStruct>, AwardTipStruct>(MSG_HUD.HUD_Awards.ToString(), OnHandleAwards);
            _addListenerHandleAwards = false;
        }
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString(), OnCloseDuelingCompetition);
        this.BattleReadyLeftPanel.ReleaseListener();
        this.HudDuelingCompetition.ReleaseListener();
    }

    public void UpdateUI()
    {
        this.UpdatePLayerData();
    }

    public void InitUI()
    {
        this.BattleReadyBottomPanel.gameObject.SetActive(true);
        this.BattleReadyLeftPanel.gameObject.SetActive(true);
        if (BattleReadyCharPanel != null)
        {
            this.BattleReadyCharPanel.gameObject.SetActive(true);
        }
        this.BattleReadyInfoPanel.gameObject.SetActive(true);
    }

    public override void Invoke_Close()
    {
        // Back first closes an open member-change screen, but only once at least one card is
        // selected and CanSelectIndexs is empty. Otherwise it shows a tip and keeps everything
        // open.
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(global::HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            if (hudChangeMember.SelectCardInfos.Count == 0)
            {
                HudTips.Instance.PlayTip("请选择出战侠客！");
                return;
            }
            else if (hudChangeMember.CanSelectIndexs.Count != 0)
            {
                HudTips.Instance.PlayTip("请选中侠客数量3位");
                return;
            }

            HudManager.Instance.CloseHud(hudChangeMember.HudType);
        }
        else
        {
            // Next comes the competition panel. The broadcast reaches OnCloseDuelingCompetition
            // through the listener from AddListener, and that handler slides the panel out.
            if (HudDuelingCompetition.gameObject.activeSelf)
            {
                BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_CLOSE_HUD_DUELING_COMOETITION.ToString());
            }
            else
            {
                HudBase hudBase = HudManager.Instance.CloseHud(this.HudType, Invoke_CloseForce, InvokeCloseCallback);
                // Cleanup runs only when CloseHud returns a HUD.
                if (hudBase != null)
                {
                    if (BattleReadyCharPanel != null)
                    {
                        BattleReadyCharPanel.ReturnCardsToPool();
                    }
                    BattleReadyInfoPanel.End();
                }
            }
        }
    }

    private void UpdatePLayerData()
    {
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }

        // The character panel is created lazily from the HUD prefab and parented under
        // DoTweenPanel1 with zero local position and unit scale.
        if (BattleReadyCharPanel == null)
        {
            GameObject bundle = GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/BattleReadyCharPanel", CacheResType.None) as GameObject;
            GameObject go = GameObject.Instantiate(bundle);
            BattleReadyCharPanel = go.GetComponent<BattleReadyCharPanel>();
            BattleReadyCharPanel.transform.parent = DoTweenPanel1.transform;
            BattleReadyCharPanel.transform.localPosition = Vector3.zero;
            BattleReadyCharPanel.transform.localScale = Vector3.one;
        }

        // The three PVP slots are read in the fixed order card1, card2, card3. Their weapon and
        // skin ids are overwritten with the currently equipped fashion ids before display.
        List<CardInfo> cardInfoList = new List<CardInfo>();
        cardInfoList.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1);
        cardInfoList.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2);
        cardInfoList.Add(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3);

        cardInfoList[0].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Weapon);
        cardInfoList[1].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Weapon);
        cardInfoList[2].WeaponId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Weapon);
        cardInfoList[0].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId, ItemType.Skin);
        cardInfoList[1].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId, ItemType.Skin);
        cardInfoList[2].SkinId = ProxyUser.Instance.GetCurrectFashionId(ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId, ItemType.Skin);

        // An empty slot (card id 0) has no step level.
        cardInfoList[0].StepLv = cardInfoList[0].CardId == 0 ? 0 : (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecPVPInfo.pvpinfo.card1.CardId];
        cardInfoList[1].StepLv = cardInfoList[1].CardId == 0 ? 0 : (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecPVPInfo.pvpinfo.card2.CardId];
        cardInfoList[2].StepLv = cardInfoList[2].CardId == 0 ? 0 : (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecPVPInfo.pvpinfo.card3.CardId];

        BattleReadyCharPanel.Init(cardInfoList, 217f, false);
        BattleReadyCharPanel.SetAnimData(new Vector3(-86.06f, 14.9f, 0f), Vector3.one, new Vector3(21.7f, 73.3f, 0f), Vector3.one, 155f);
        BattleReadyCharPanel.UpdateUI();
        this.BattleReadyInfoPanel.UpdateUI();
        this.BattleReadyLeftPanel.UpdateUI();
    }

    private void OnCloseHudChangeMember()
    {
        this.CharTrans();
    }

    private void OnChangeMemberSuccess()
    {
        this.CharTrans();
        HudManager.Instance.CloseHud(global::HudType.HudChangeMember);
    }

    private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos)
    {
        // Ignored while the character panel has not been created yet.
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.SetData(selectCardInfos);
        }
    }

    /// <summary>
    /// true shows the left, info and bottom panels and calls PlayHeroesRoot(true); false hides them
    /// and calls PlayHeroesRoot(false). Both callers here use the default, and BattleReadyCharPanel
    /// must already exist.
    /// </summary>
    public void CharTrans(bool bigger = true)
    {
        if (bigger)
        {
            BattleReadyLeftPanel.gameObject.SetActive(true);
            BattleReadyInfoPanel.gameObject.SetActive(true);
            BattleReadyBottomPanel.gameObject.SetActive(true);
            BattleReadyCharPanel.PlayHeroesRoot(true);
        }
        else
        {
            BattleReadyLeftPanel.gameObject.SetActive(false);
            BattleReadyInfoPanel.gameObject.SetActive(false);
            BattleReadyBottomPanel.gameObject.SetActive(false);
            BattleReadyCharPanel.PlayHeroesRoot(false);
        }
    }

    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        // The list must hold at least three cards; indexes 0, 1 and 2 become the three PVP slots.
        ProxyUser.Instance.ReqPvpChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    public void OnHandleAwards(List<NewItemStruct> datas, AwardTipStruct tipShow)
    {
        // Reuses an open awards screen or else opens one. If neither yields a panel, the awards
        // are not shown.
        HudAwardsPanel hudAwardsPanel = HudManager.Instance.GetHud(global::HudType.HudAwardsPanel) as HudAwardsPanel;
        if (hudAwardsPanel == null)
        {
            hudAwardsPanel = HudManager.Instance.OpenHud(global::HudType.HudAwardsPanel) as HudAwardsPanel;
        }

        if (hudAwardsPanel != null)
        {
            hudAwardsPanel.OpenMultiplyAwardsPanel(datas);
        }
    }

    public void OnCloseDuelingCompetition()
    {
        // The 3v3 root slides back to x = 0 after a 0.1 s delay, while the competition panel
        // slides to x = 900 over 0.3 s. The panel is deactivated only when that tween completes.
        Battle3vs3Root.transform.DOLocalMoveX(0f, 0.3f).SetDelay(0.1f);
        HudDuelingCompetition.OpenSeasonAwardPanel();
        HudDuelingCompetition.transform
            .DOLocalMoveX(900f, 0.3f)
            .OnComplete(CloseDuelingCompetitionCallBack);
    }

    private void CloseDuelingCompetitionCallBack()
    {
        HudDuelingCompetition.gameObject.SetActive(false);
    }

    public override void End()
    {
        base.End();
        // Closes any member-change screen left open so that it does not outlive this screen.
        HudChangeMember hudChangeMember = HudManager.Instance.GetHud(global::HudType.HudChangeMember) as HudChangeMember;
        if (hudChangeMember != null)
        {
            HudManager.Instance.CloseHud(hudChangeMember.HudType);
        }
    }
}

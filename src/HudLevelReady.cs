/*
 * Drives the level preparation screen. SetData loads a level's config and sends server requests
 * that move the player's battle roster toward the level's person limit. It then fills the
 * recommended-power label and refreshes the left, bottom and character panels. Broadcast handlers
 * registered in AddListener connect the screen to the member-change screen and to roster updates,
 * so changes made there come back through OnSetChangeMember, OnChangeBattleCards and
 * OnCloseHudChangeMember. CharTrans switches between the full preparation view and a reduced view
 * used while the member-change screen is open. When a level has appointed characters, they replace
 * the player's chosen cards and roster edits are refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class HudLevelReady : HudBase
{
    public BattleReadyCharPanel BattleReadyCharPanel;
    public LevelReadyLeftPanel LevelReadyLeftPanel;
    public NormalLevelBottomPanel LevelReadyBottomPanel;
    public GameObject DoTweenPanel1;
    /// <summary>
    /// Set by SetData. Invoke_Go copies it to ConfigManager.TestLevel, and it is passed to the left
    /// panel, so SetData must run before the player can press Go.
    /// </summary>
    private int _levelId;
    public UILabel ZDLValue;
    /// <summary>
    /// Null until SetData runs. Invoke_Close, OnCloseHudChangeMember and OnReqChangeGoToBattle all
    /// read it, so they rely on SetData having been called for the current level.
    /// </summary>
    private NewLevelData _levelData;
    /// <summary>
    /// Appointed characters for the current level, from Common.GetAppointCharacters. When
    /// non-empty, UpdatePLayerData shows these cards instead of the player's, OnReqChangeGoToBattle
    /// refuses roster changes, and OpenBattleReadyRightPanel hands the member screen an empty
    /// dictionary.
    /// </summary>
    private Dictionary<int, CardInfo> _appointCharacters;
    public int MopLeftNum = 5;
    public NewLevelData LevelData
    {
        get 
        {
            return _levelData;
        }
    }

    public Dictionary<int,CardInfo> AppointCharacters
    {
        get 
        {
            return _appointCharacters;
        }
    }

    #region Broadcast
    /// <summary>
    /// Activates the left panel and the character panel before CharTrans(true), so the screen opens
    /// in the full view with both panels visible.
    /// </summary>
    public override void Init()
    {
        base.Init();
        LevelReadyLeftPanel.gameObject.SetActive(true);
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.gameObject.SetActive(true);
        }
        LevelReadyLeftPanel.Init(this);
        CharTrans(true);
        InitByCoroutineCallback();
    }

    /// <summary>
    /// Each listener added here has a matching release in ReleaseListener, with the same message
    /// name, generic arguments and handler. When you add or change a message, update both lists
    /// together.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
        BroadcastMsg.Instance.AddListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        BroadcastMsg.Instance.AddListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.AddListener<bool, int>(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnReqChangeGoToBattle);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnChangeBattleCards);
        LevelReadyBottomPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString(), OnChangeMemberSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLOSE_HUD_CHANGE_MEMBER.ToString(), OnCloseHudChangeMember);
        BroadcastMsg.Instance.ReleaseListener<List<CardInfo>>(MSG_HUD.REQ_CHANGE_MEMBER.ToString(), OnReqChangeMember);
        BroadcastMsg.Instance.ReleaseListener<Dictionary<int, CardInfo>>(MSG_HUD.SET_CHANGE_MEMBER.ToString(), OnSetChangeMember);
        BroadcastMsg.Instance.ReleaseListener<bool, int>(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnReqChangeGoToBattle);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), OnChangeBattleCards);
        LevelReadyBottomPanel.ReleaseListener();
    }

    /// <summary>
    /// If the member-change screen is open, closing hands off to its Invoke_ReqMembers and this
    /// screen stays open. Otherwise the screen recorded in NestCommonPanel.formerHud is reopened,
    /// if there is one. Then the map screen that matches the level type is opened: adventure
    /// (normal or hard) opens the level map, elite opens the elite screen, and resources opens the
    /// resources screen. Other level types open nothing here.
    /// </summary>
    public override void  Invoke_Close()
    {
        HudChangeMember memberHud = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (memberHud != null)
        {
            memberHud.Invoke_ReqMembers();
        }
        else
        {
            if (HudMain.Instance.NestCommonPanel.formerHud != HudType.None)
            {
                HudManager.Instance.OpenHud(HudMain.Instance.NestCommonPanel.formerHud);
            }
            HudBase formerHud = null;
            if (_levelData.LevelSystemType == LevelSystemType.AdventureLevel || _levelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard)
            {
                formerHud = HudManager.Instance.OpenHud(HudType.HudLevelMap);
            }
            if (_levelData.LevelSystemType == LevelSystemType.EliteLevel)
            {
                formerHud = HudManager.Instance.OpenHud(HudType.HudEliteLevel);
            }
            if (_levelData.LevelSystemType == LevelSystemType.ResourcesLevel)
            {
                formerHud = HudManager.Instance.OpenHud(HudType.HudResources);
            }
            // Pooled hero cards are returned only when one of the three map screens above was
            // actually opened.
            if (formerHud != null && BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.ReturnCardsToPool();
            }
        }
    }

    /// <summary>
    /// Builds one CardInfo for each of CurCard1, CurCard2 and CurCard3. Star and step level are
    /// read from the Cards and CardsStepInfo dictionaries keyed by card id. An id of 0 marks an
    /// empty slot, so those lookups are skipped, but the fashion ids are still requested for id 0.
    /// The method does nothing when there is no login record.
    /// </summary>
    void UpdatePLayerData()
    {
        if (ProxyUser.Instance.RecLogin == null)
            return;
        // Reparents the character panel under DoTweenPanel1 and resets its local position and
        // scale, so it sits at that panel's origin.
        BattleReadyCharPanel.transform.parent = DoTweenPanel1.transform;
        BattleReadyCharPanel.transform.localPosition = Vector3.zero;
        BattleReadyCharPanel.transform.localScale = Vector3.one;
        List<CardInfo> cardInfos = new List<CardInfo>();
        CardInfo cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard1;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard1 != 0)
        {
            cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard1];
            cardInfo.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecLogin.UserInfo.CurCard1];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cardInfos.Add(cardInfo);

        cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard2;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard2 != 0)
        {
            cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard2];
            cardInfo.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecLogin.UserInfo.CurCard2];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cardInfos.Add(cardInfo);

        cardInfo = new CardInfo();
        cardInfo.CardId = ProxyUser.Instance.RecLogin.UserInfo.CurCard3;
        if (ProxyUser.Instance.RecLogin.UserInfo.CurCard3 != 0)
        {
            cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[ProxyUser.Instance.RecLogin.UserInfo.CurCard3];
            cardInfo.StepLv = (int)ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[ProxyUser.Instance.RecLogin.UserInfo.CurCard3];
        }
        cardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Weapon);
        cardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(cardInfo.CardId, ItemType.Skin);
        cardInfos.Add(cardInfo);
        // Appointed characters replace the whole list, in the dictionary's enumeration order, and
        // discard the three cards built above.
        if (_appointCharacters != null && _appointCharacters.Count != 0)
        {
            cardInfos = new List<CardInfo>();
            //重新初始化为appoint；
            foreach (var c in _appointCharacters)
            {
                cardInfos.Add(c.Value);
            }
        }
        // Pads the list to at least three entries. For example, a level with one appointed
        // character gives one real card plus two empty CardInfo. A list of three or more is left
        // as it is.
        while (cardInfos.Count < 3)
        {
            cardInfos.Add(new CardInfo());
        }
        BattleReadyCharPanel.Init(cardInfos, 155f, true);
        BattleReadyCharPanel.SetAnimData(new Vector3(-86.06f, 14.9f, 0f), Vector3.one, new Vector3(-82.8f, 48f, 0f), Vector3.one, 155f);
        BattleReadyCharPanel.UpdateUI();
    }

    /// <summary>
    /// Returns to the full view and reruns SetData for the current level. This balances the roster
    /// again and rebuilds every panel after the member screen closes.
    /// </summary>
    private void OnCloseHudChangeMember()
    {
        CharTrans(true);
        SetData(_levelData.Id);
    }

    /// <summary>
    /// Returns to the full view and closes the member-change screen.
    /// </summary>
    private void OnChangeMemberSuccess()
    {
        CharTrans(true);
        HudManager.Instance.CloseHud(HudType.HudChangeMember, false);
    }

    private void OnSetChangeMember(Dictionary<int, CardInfo> selectCardInfos)
    {
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.SetData(selectCardInfos);
        }
    }

    /// <summary>
    /// Sends the first three entries as the three team slots. A list with fewer than three entries
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void OnReqChangeMember(List<CardInfo> cardInfos)
    {
        ProxyUser.Instance.ReqSingleChangeMember(cardInfos[0], cardInfos[1], cardInfos[2]);
    }

    public void SetData(int levelId)
    {
        _levelId = levelId;
        _levelData = DataManager.NewLevelData.GetObject(_levelId);
        _appointCharacters = Common.GetAppointCharacters(_levelData);
        //超出限制的人放换下去,出战人员填补进来；--由于本关人数限制，当前入战人数超出限制；
        if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count > _levelData.LevelPersonLimit)
        {
            // Roster over the limit: every battle card at an index at or past LevelPersonLimit
            // gets ReqGoToBattle(false). For example, with limit 2 and BattleCards [11,22,33],
            // only 33 is removed. The ids are collected first, so no request is sent while
            // BattleCards is being iterated.
            List<int> cardsReplace = new List<int>();
            for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; i++)
            {
                if (i >= _levelData.LevelPersonLimit)
                {
                    //replace this Cards;
                    cardsReplace.Add(ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i]);
                }
            }
            for (int i = 0; i < cardsReplace.Count; i++)
            {
                ProxyUser.Instance.ReqGoToBattle(false, cardsReplace[i]);
            }
        }
        //当前出战人数不够；
        else if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count < _levelData.LevelPersonLimit)
        {
            // Roster under the limit: the shortfall is filled from CurCard1, CurCard2 and CurCard3
            // in that order. Zero ids and cards already in battle are skipped, and filling stops
            // when count reaches 0. For example, with limit 3, BattleCards [11] and current cards
            // 11, 22, 33, replaceCount is 2, card 11 is skipped, and 22 and 33 are requested. The
            // requests are sent without waiting for replies.
            int replaceCount = _levelData.LevelPersonLimit - ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count;
            List<int> cardsReplace = new List<int>();
            int count = replaceCount;
            if (count > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard1) && ProxyUser.Instance.RecLogin.UserInfo.CurCard1 != 0)
                {
                    cardsReplace.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard1);
                    count--;
                }
            }
            if (count > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard2) && ProxyUser.Instance.RecLogin.UserInfo.CurCard2 != 0)
                {
                    cardsReplace.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard2);
                    count--;
                }
            }
            if (count > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(ProxyUser.Instance.RecLogin.UserInfo.CurCard3) && ProxyUser.Instance.RecLogin.UserInfo.CurCard3 != 0)
                {
                    cardsReplace.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard3);
                    count--;
                }
            }
            for (int i = 0; i < cardsReplace.Count; i++)
            {
                ProxyUser.Instance.ReqGoToBattle(true, cardsReplace[i]);
            }
        }
        // Fighting capacity is computed from attack, defence and health and compared with
        // RecommendedFighting. The recommendation is shown with one color tag when capacity meets
        // or exceeds it, and with another color tag when capacity falls short.
        int curFightingCapacity = (int)Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health);
        if (curFightingCapacity >= _levelData.RecommendedFighting)
        {
            ZDLValue.text = "[634037]推荐战力：[-][17d020]" + _levelData.RecommendedFighting.ToString() + "[-]";
        }
        else
        {
            ZDLValue.text = "[634037]推荐战力：[-][A12828]" + _levelData.RecommendedFighting.ToString() + "[-]";
        }
        // The character panel is built last, because UpdatePLayerData reads the _appointCharacters
        // value set at the top of this method.
        LevelReadyLeftPanel.UpdateUI(_levelId);
        LevelReadyBottomPanel.Init(this);
        UpdatePLayerData();
    }

    /// <summary>
    /// Refuses with a tip when no card is in battle. Otherwise it stores the level id, clears the
    /// room state, sets the fight mode to SingleTest and loads the Test scene through the loading
    /// screen.
    /// </summary>
    public void Invoke_Go()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count <= 0)
        {
            HudTips.Instance.PlayTip("请至少选择一名侠客出战");
            return;
        }
        ConfigManager.Instance.TestLevel = _levelId;
        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);
    }

    /// <summary>
    /// If the member-change screen is open, only that screen closes. The left and bottom panels
    /// come back, and the character panel returns its cards to the pool and is hidden. Otherwise
    /// this screen closes itself.
    /// </summary>
    public void CloseHud()
    {
        HudChangeMember memberHud = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (memberHud != null)
        {
            HudManager.Instance.CloseHud(memberHud.HudType, false);
            LevelReadyLeftPanel.gameObject.SetActive(true);
            if (BattleReadyCharPanel != null)
            {
                BattleReadyCharPanel.ReturnCardsToPool();
                BattleReadyCharPanel.gameObject.SetActive(false);
            }
            LevelReadyBottomPanel.gameObject.SetActive(true);
        }
        else
        {
            HudManager.Instance.CloseHud(HudType, false);
        }
    }

    /// <summary>
    /// The member screen gets the sorted level cards only when the level has no appointed
    /// characters; otherwise it gets an empty dictionary. Clearing formerHud stops Invoke_Close
    /// from reopening an earlier screen. The view then switches to the reduced layout.
    /// </summary>
    public void OpenBattleReadyRightPanel()
    {
        Dictionary<int, CardInfo> dict = new Dictionary<int, CardInfo>();
        if (_appointCharacters == null || _appointCharacters.Count == 0)
        {
            dict = ProxyUser.Instance.SortLevelCardInfos();
        }
        HudChangeMember hud = HudManager.Instance.OpenHud(HudType.HudChangeMember, false) as HudChangeMember;
        hud.SetData(dict, HudType.HudLevelReady);
        if (hud != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
        }
        CharTrans(false);
    }

    /// <summary>
    /// true shows the left and bottom panels, the heroes root and the go-to-battle buttons, and
    /// false hides them. The character panel is used without a null check on both branches.
    /// </summary>
    public void CharTrans(bool bigger = true)
    {
        if (bigger == true)
        {
            LevelReadyLeftPanel.gameObject.SetActive(true);
            LevelReadyBottomPanel.gameObject.SetActive(true);
            BattleReadyCharPanel.PlayHeroesRoot(true);
            BattleReadyCharPanel.SetAllGoToBtnDisplay(true);
            //修复ngui的闪烁问题
            GameRunningData.Instance.Timer(0.01f, delegate()
            {
                LevelReadyLeftPanel.gameObject.SetActive(false);
                LevelReadyLeftPanel.gameObject.SetActive(true);
            }, false);
        }
        else
        {
            LevelReadyLeftPanel.gameObject.SetActive(false);
            LevelReadyBottomPanel.gameObject.SetActive(false);
            BattleReadyCharPanel.PlayHeroesRoot(false);
            BattleReadyCharPanel.SetAllGoToBtnDisplay(false);
        }
    }

    /// <summary>
    /// Rejects the change, with an error sound and a tip, when the level has appointed characters,
    /// or when adding a card while the roster is already at the limit. Removing a card is always
    /// allowed. For example, with limit 2 and two cards in battle, adding is refused but removing
    /// is sent.
    /// </summary>
    public void OnReqChangeGoToBattle(bool goToBattle, int characterId)
    {
        if (_appointCharacters != null && _appointCharacters.Count != 0)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1f);
            HudTips.Instance.PlayTip("特定角色出战,无法修改");
            return;
        }
        if (goToBattle && ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count >= _levelData.LevelPersonLimit)
        {
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1f);
            HudTips.Instance.PlayTip("出战人数已达上限");
            return;
        }
        ProxyUser.Instance.ReqGoToBattle(goToBattle, characterId);
    }

    /// <summary>
    /// Runs when the roster changes. It refreshes the go-to-battle markers and plays the change
    /// sound, but only if the character panel exists.
    /// </summary>
    public void OnChangeBattleCards()
    {
        if (BattleReadyCharPanel != null)
        {
            BattleReadyCharPanel.UpdateHeroCardGoToBattle();
            AudioManager.PlaySound(AudioManager.ChangePlayerPath, 0.1f, 1f);
        }
    }

    /// <summary>
    /// Also closes the member-change screen if it is open, so that screen does not stay open after
    /// this one ends.
    /// </summary>
    public override void End()
    {
        base.End();
        HudChangeMember memberHud = HudManager.Instance.GetHud(HudType.HudChangeMember) as HudChangeMember;
        if (memberHud != null)
        {
            HudManager.Instance.CloseHud(HudType.HudChangeMember, false);
        }
    }

    #endregion
}

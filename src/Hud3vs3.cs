/*
 * Drives the 3v3 battle HUD: the ready and fight countdown labels, both players' names and levels,
 * and optional debug log panels. Broadcast messages move it between phases. Update polls the
 * current fight mode's Timing every frame to refresh the countdown text. AddListener and
 * ReleaseListener register and remove the same three handlers.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class Hud3vs3 : HudBase
{
    public UILabel ReadyCountDownLbl;
    public UILabel FightCountDownLbl;

    public UILabel LeftUserName;
    public UILabel LeftUserLv;
    public UILabel RightUserName;
    public UILabel RightUserLv;

    public GameObject BattleStart;
    private bool _startReadyCountDown = false;

    public List<JiFenShaiLogPanel> JiFenShaiLogPanels;

    public override void Init1()
    {
        base.Init1();
        ReadyCountDownLbl.gameObject.SetActive(false);
        FightCountDownLbl.gameObject.SetActive(false);
        BattleStart.SetActive(false);
        // Called here as well as on START_BATTLE, so names and levels fill in if the start data is
        // already present.
        OnStartBattle();
        foreach (var logPanel in JiFenShaiLogPanels)
        {
            logPanel.gameObject.SetActive(false);
        }

    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REALLY_GAME_START.ToString(), OnReallyGameStart);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString(), StartReadyCountDown);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REALLY_GAME_START.ToString(), OnReallyGameStart);
    }

    public override void Update()
    {
        if (_startReadyCountDown)
        {
            ReadyCountDownLogic();
        }
        // The fight countdown is updated every frame, even while its label is hidden.
        FightCountDownLogic();
    }

    public void StartReadyCountDown()
    {
        ReadyCountDownLbl.gameObject.SetActive(true);
        _startReadyCountDown = true;
    }

    public void ReadyCountDownLogic()
    {
        // The cast truncates toward zero, so the remaining time shows in whole seconds.
        var curTime = (int)(FightModeBase.ReadyCountDownTime - FightManager.Instance.CurFightMode.Timing);
        if (curTime > 0)
        {
            ReadyCountDownLbl.text = curTime.ToString();
        }
        else if (FightModeBase.ReadyCountDownTime > FightManager.Instance.CurFightMode.Timing)
        {
            ReadyCountDownLbl.gameObject.SetActive(false);
            BattleStart.SetActive(true);
        }
        else
        {
            BattleStart.SetActive(false);
            _startReadyCountDown = false;
            FightCountDownLbl.gameObject.SetActive(true);
        }
    }

    public void FightCountDownLogic()
    {
        var curTime = (int)(FightModeBase.FightCountDonwTimeTest - FightManager.Instance.CurFightMode.Timing);
        // Negative values leave the last number shown, so the label stops at 0.
        if (curTime >= 0)
        {
            FightCountDownLbl.text = curTime.ToString();
        }
    }

    public void OnStartBattle()
    {
        // Needs at least six user ids; otherwise the names and levels keep their previous text.
        if (ProxyRoom.Instance.RecStartBattle == null || ProxyRoom.Instance.RecStartBattle.UserIds.Length < 6)
        {
            return;
        }
        var userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        var charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        // The left side is the first room user, with the level taken from the character at
        // userIds[0] and charIds[0]; the right side comes from the JiFenShai adversary data.
        var mycharacter = CharacterManager.Instance.GetCharacter(userIds[0], charIds[0]);
        LeftUserName.text = ProxyRoom.Instance.RoomState.RoomUserInfos[0].NickName;
        LeftUserLv.text = "Lv." + mycharacter.OneCharacterData.UserLevel;
        RightUserName.text = ProxyRoom.Instance.JiFenShaiAdversaryData.Name;
        RightUserLv.text = "Lv." + ProxyRoom.Instance.JiFenShaiAdversaryData.Lv;
    }

    private void OnReallyGameStart()
    {
        foreach (var logPanel in JiFenShaiLogPanels)
        {
            // Log panels show only when ConfigManager.PhotonLog is set, and they are refreshed
            // only in that case.
            logPanel.gameObject.SetActive(ConfigManager.Instance.PhotonLog);
        }
        
        if (ConfigManager.Instance.PhotonLog)
        {
            foreach (var logPanel in JiFenShaiLogPanels)
            {
                logPanel.UpdateUI();
            }
        }
    }
}

/*
 * Drives the single-player battle HUD. Init reads the current fight mode and level type to decide
 * which widgets start visible and whether the medicine-bottle guide runs. It then replays any wave
 * or first-spawn event already flagged in ProxyRoom. After AddListener, broadcast messages route
 * health, energy, death, boss, combo, plot and result events to the player's SingleCharUIInfo, the
 * shared enemy panel or the shared boss panel. FightModeSingle and LevelMode are set in Init and
 * read by most handlers and by each LevelModeUIPanel, so Init must run before any message arrives.
 * The _medicalGuide flag links Init, health updates and bottle use.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DG.Tweening;
using PG;
using Broadcast;


public class HudSingle : HudBase {

    public SingleCharUIInfo SingleCharUIInfo;
    public List<LevelModeUIPanel> LevelModeUIPanels;
    public FightModeSingleTest FightModeSingle;
    public LevelModeBase LevelMode;
    public GameObject BattleGoRoot;
    public BattleGo BattleGo;
    public FightCharacterPanel FightCharacterPanel_Enemy;
    public FightCharacterPanel FightCharacterPanel_Boss;
    public ComboFontEffect ComboFontEffect;
    /// <summary>
    /// True while a low-health prompt should point the player at the bottle. Init computes it,
    /// OnUpdateHealth reads it and Invoke_UseMedical recomputes it.
    /// </summary>
    private bool _medicalGuide = false; //是否引导玩家使用药瓶.

    //回显挑战伤害.
    public GameObject m_RecorDamagePanel = null;
    public UILabel m_RecordDamageLb     = null;

    //药瓶
    public GameObject Medical = null;

    //角色切换按钮 测试游戏专用
    public GameObject ChangeControlMemberBtn = null;

    /// <summary>
    /// 药瓶气泡
    /// </summary>
    public GameObject Medical_Anchor = null;

    //怒气
    public GameObject EnergyBar = null;

    /// <summary>
    /// 更新世界BOSS排行奖励伤害显示.
    /// </summary>
    private void _updateRecordDamageValue(double value)
    {
        // Only world-boss levels show this label, so damage broadcasts in other level types are
        // ignored. The value is written with default double formatting.
        if (FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
        {
            m_RecordDamageLb.text = value.ToString();
        }
    }

    public override void Init() {
        base.Init();
        // Hides the low-health bottle bubble until OnUpdateHealth decides to show it.
        SetEnableWithHealthBar(false);
        FightModeSingle = FightManager.Instance.CurFightMode as FightModeSingleTest;
        if (FightModeSingle.LevelManager != null) {
            LevelMode = FightModeSingle.LevelManager.LevelMode;
        }
        // The bottle button is shown only for adventure, hard adventure and elite levels.
        if (FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.AdventureLevel || FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard || FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            Medical.gameObject.SetActive(true);
        }
        else
        {
            Medical.gameObject.SetActive(false);
        }

        if (FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
        {
            m_RecorDamagePanel.SetActive(true);
            // Resets the label so it reads 0 until the first UPDATE_RECORDDAMAGEVALUE broadcast
            // arrives.
            m_RecordDamageLb.text = "0";

            //世界BOSS玩家伤害，怪物无血量
            foreach (var LevelModeUIPanel in LevelModeUIPanels)
                LevelModeUIPanel.m_TitleLb.gameObject.SetActive(false);

            _medicalGuide = false;
        }
        else
        {
            m_RecorDamagePanel.SetActive(false);

            //怪物血量.
            foreach (var LevelModeUIPanel in LevelModeUIPanels)
                LevelModeUIPanel.m_TitleLb.gameObject.SetActive(true);
        }


        // Each panel gets this HUD and is then hidden, and UpdateUI below reactivates only the
        // panel matching the level mode. Panels read FightModeSingle and LevelMode through this
        // reference, so both must be set before this point.
        foreach (var LevelModeUIPanel in LevelModeUIPanels)
        {
            LevelModeUIPanel.Init(this);
            LevelModeUIPanel.gameObject.SetActive(false);
        }
        // The enemy, boss and combo widgets start hidden; health, boss-appear and hit messages
        // turn them on later.
        FightCharacterPanel_Enemy.Init();
        FightCharacterPanel_Enemy.gameObject.SetActive(false);
        FightCharacterPanel_Boss.Init();
        FightCharacterPanel_Boss.gameObject.SetActive(false);
        ComboFontEffect.Init();
        ComboFontEffect.gameObject.SetActive(false);
        UpdateUI();
        UpdateChangeControlMember();
        SingleCharUIInfo.FightCharacterPanel.UpdateSinglePartnerHeadsPanel();
        // The order of these rules matters. A guide level the player has not yet cleared turns the
        // bottle guide on, and so does the MedicalGuide preference while it is still 0, which it
        // stays until Invoke_UseMedical writes 1. The check below then turns the guide off for
        // cave rush, hard adventure, royal duel and world boss, overriding both.
        if (Common.GuideLevels.Contains(FightModeSingle.LevelManager.LevelData.Id) && FightModeSingle.LevelManager.LevelData.LevelSystemType != LevelSystemType.CharacterTestLevel) {
            if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(FightModeSingle.LevelManager.LevelData.Id) && ConfigManager.Instance.GuideOpen) {
                _medicalGuide = true;
            }
        }
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.MedicalGuide.ToString()) == 0 && ConfigManager.Instance.GuideOpen) {
            _medicalGuide = true;
        }
        if (LevelManager.IsCaveRush || FightModeSingle.LevelManager.LevelData.LevelSystemType== LevelSystemType.AdventureLevel_Hard|| FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.RoyalDuel || FightModeSingle.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
        {
            _medicalGuide = false;
        }
        // Replays events flagged in ProxyRoom before this HUD was listening. Each handler clears
        // its flag once it has acted, so a later broadcast does not repeat the event.
        OnLevelWaveTrigger();
        OnFirstSpawnAppear();
    }

    public void UpdateUI() {
        // Shows the Go root only outside plots, then activates the panel for the current level
        // mode.
        UpdateGoRootDisplay();
        OpenLevelModeUI(LevelMode.LevelModeType);
    }

    public override void AddListener() {
        base.AddListener();
        // Message keys are enum names turned into strings. Every registration here has a matching
        // removal in ReleaseListener with the same key and delegate, and the two lists must be
        // changed together.
        BroadcastMsg.Instance.AddListener<double>(MSG_HUD.UPDATE_RECORDDAMAGEVALUE.ToString(), _updateRecordDamageValue);
        BroadcastMsg.Instance.AddListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.AddListener(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString(), OnFirstSpawnAppear);
        BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
        BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), OnBossAppearFinish);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), Trigger);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LIANJI_OVER.ToString(), Over);
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString(), OnOpenHudLevelResult);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        BroadcastMsg.Instance.AddListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
    }
    
    public override void ReleaseListener() {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<double>(MSG_HUD.UPDATE_RECORDDAMAGEVALUE.ToString(), _updateRecordDamageValue);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.START_BATTLE.ToString(), OnStartBattle);
        BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
        BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), OnUpdateSkillEnergePoint);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_WAVE_TRIGGER_BY_PROXY.ToString(), OnLevelWaveTrigger);
        BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.FIRST_SPAWN_APPEAR_BY_PROXY.ToString(), OnFirstSpawnAppear);
        BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
        BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), OnBossAppearFinish);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), Trigger);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LIANJI_OVER.ToString(), Over);
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString(), OnOpenHudLevelResult);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        BroadcastMsg.Instance.ReleaseListener<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), OnTriggerPlot);
    }

    public void OnStartBattle() {
        var userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        var charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        // UserIds and CharIds are read as parallel arrays, so index i pairs a user with that
        // user's front character. Only the local user's entry initialises the player panel, and
        // only a Role character is attached to it.
        for (var i = 0; i < userIds.Length; i++) {
            if (userIds[i] == ProxyUser.Instance.UserId) {
                SingleCharUIInfo.Init(this);
                SingleCharUIInfo.gameObject.SetActive(true);
                CharacterBase front = CharacterManager.Instance.GetCharacter(userIds[i], charIds[i]);
                if (front != null && front.CharacterType == CharacterType.Role) {
                    SingleCharUIInfo.AddCharacter(front);
                }
            }
        }
    }

    public void OnUpdateHealth(CharacterBase character) {
        if (SingleCharUIInfo.Character == character) {
            SingleCharUIInfo.UpdateHealthUI();
            // The bubble and guide appear when all of these hold: the guide flag is set, the level
            // is neither a character test nor a world boss, the character is not dying, and health
            // is at or below 30%. For example, 30 of 100 gives 0.3 and triggers, while 31 of 100
            // does not. The float cast keeps the ratio fractional.
            if (this._medicalGuide && FightModeSingle.LevelManager.LevelData.LevelSystemType!= LevelSystemType.CharacterTestLevel && FightModeSingle.LevelManager.LevelData.LevelSystemType!= LevelSystemType.WorldBoss && (float)character.CharacterUnit.CurHealth / character.CharacterUnit.MaxHealth <= 0.3f && character.OneCharacterData.CharacterState != CharacterState.Dying)
            {
                this.Medical_Anchor.SetActive(true);
                GuideManager.Instance.TriggerGuide(1006);
            }
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && !character.IsBoss && character.OneCharacterData.SceneCharacterData.NeedShowHealthBar) {
            if (FightCharacterPanel_Enemy.Character != character) {
                FightCharacterPanel_Enemy.AddCharacter(character);
            }
            FightCharacterPanel_Enemy.gameObject.SetActive(true);
            FightCharacterPanel_Enemy.UpdateHealthUI();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss && character.OneCharacterData.SceneCharacterData.NeedShowHealthBar) {
            if (FightCharacterPanel_Boss.Character != character) {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.gameObject.SetActive(true);
            FightCharacterPanel_Boss.UpdateHealthUI();
        }
    }

    public void OnCharacterDie(CharacterBase character) {
        if (SingleCharUIInfo.Character == character) {
            SingleCharUIInfo.OnCharacterLose();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && !character.IsBoss && character.OneCharacterData.SceneCharacterData.NeedShowHealthBar) {
            // The panel is switched to the dying enemy and refreshed before OnCharacterLose. This
            // way the final health is shown even if the panel was not yet tracking this enemy.
            FightCharacterPanel_Enemy.gameObject.SetActive(true);
            if (FightCharacterPanel_Enemy.Character != character) {
                FightCharacterPanel_Enemy.AddCharacter(character);
            }
            FightCharacterPanel_Enemy.UpdateHealthUI();
            FightCharacterPanel_Enemy.OnCharacterLose();
        }
        else if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss && character.OneCharacterData.SceneCharacterData.NeedShowHealthBar) {
            FightCharacterPanel_Boss.gameObject.SetActive(true);
            if (FightCharacterPanel_Boss.Character != character) {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.UpdateHealthUI();
            FightCharacterPanel_Boss.OnCharacterLose();
        }
        // This runs whatever branch above was taken, so partner heads also refresh when the
        // player's own character dies.
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner) {
            SingleCharUIInfo.FightCharacterPanel.UpdateSinglePartnerHeadsPanel();
        }
    }
    private void OnBossAppearFinish(CharacterBase character)
    {
        // Shows the boss panel as soon as the entrance finishes, before the boss has taken any
        // damage.
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && character.IsBoss)
        {
            FightCharacterPanel_Boss.gameObject.SetActive(true); 
            if (FightCharacterPanel_Boss.Character != character)
            {
                FightCharacterPanel_Boss.AddCharacter(character);
            }
            FightCharacterPanel_Boss.UpdateHealthUI();
        }
    }

    public void OnUpdateSkillEnergePoint(CharacterBase character) {
        if (SingleCharUIInfo.Character == character) {
            SingleCharUIInfo.UpdateEnergyPointUI();
        }
    }

    /// <summary>
    /// Every panel whose type matches is activated and all others are hidden. If none match, all
    /// are hidden.
    /// </summary>
    public void OpenLevelModeUI(LevelModeType levelModeType) {
        foreach (var tmpLevelModeUIPnl in LevelModeUIPanels) {
            if (tmpLevelModeUIPnl.LevelModeType == levelModeType) {
                tmpLevelModeUIPnl.gameObject.SetActive(true);
            }
            else {
                tmpLevelModeUIPnl.gameObject.SetActive(false);
            }
        }
    }

     public void OnLevelWaveTrigger() {
        // The ProxyRoom flag is cleared only at the end. The plot and last-wave early returns
        // leave it set, so a later call to this method handles it.
        if (!ProxyRoom.Instance.IsLevelWaveTrigger) {
            return;
        }
        if (PlotManager.Instance.CurPlotType != PlotType.None) {
            return;
        }
        // Defence mode hands the wave index to the first matching panel. Other modes show the Go
        // prompt unless this is the last wave.
        if (LevelMode.LevelModeType == LevelModeType.Defence) {
            foreach (var tmpLevelMode in LevelModeUIPanels) {
                if (tmpLevelMode.LevelModeType == LevelMode.LevelModeType) {
                    tmpLevelMode.OnLevelWaveTrigger(ProxyRoom.Instance.LevelWaveTriggerIndex);
                    break;
                }
            }
        }
        else {
            if (LevelMode.IsReallylastWave()) {
                return;
            }
            BattleGo.ShowGo();
        }
        ProxyRoom.Instance.IsLevelWaveTrigger = false;
    }

    public void OnFirstSpawnAppear() {
        // Uses the same flag pattern as OnLevelWaveTrigger: it hides the Go prompt once enemies
        // first appear, and waits while a plot plays.
        if (!ProxyRoom.Instance.IsFirstSpawnAppear) {
            return;
        }
        if (PlotManager.Instance.CurPlotType != PlotType.None) {
            return;
        }
        BattleGo.HideGo();
        ProxyRoom.Instance.IsFirstSpawnAppear = false;
    }

    public void Trigger(int comboNum) {
        ComboFontEffect.Trigger(comboNum);
    }

    public void Over() {
        ComboFontEffect.Over();
    }

    public void OnAddRoleCharacter(int userId, int characterId) {
        // Reached through the ADD_ROLE_CHARACTER broadcast, including from the test switch in
        // Invoke_ChangeCharacter. A lookup that returns null is skipped.
        var addCharacter = CharacterManager.Instance.GetCharacter(userId, characterId);
        if (addCharacter != null) {
            SingleCharUIInfo.AddCharacter(addCharacter);
            addCharacter.SkillCtrl.UltralSkillEffect(false, 0f);
        }
    }

    //测试方法.
    public void Invoke_ChangeCharacter() {
        if (SingleGameGUIController.Instance == null) {
            return;
        }
        // The user id is captured before the loop, so every menu callback reuses the current
        // role's id.
        int tmpUserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        List<GUIMenuData> guiDataList = new List<GUIMenuData>();
        foreach (var itemData in DataManager.CharacterData) {
            GUIMenuData menuData = new GUIMenuData();
            menuData.Typee = itemData.Id;
            menuData.Descript = Common.GetNameByIp(itemData.Name);
            // menuData is declared inside the loop body, so each callback sees the Typee of its
            // own entry.
            menuData.callBack = () => {
                // The old role is only hidden, not removed. The new role takes its position and
                // user id, and the broadcast below attaches it to the HUD through
                // OnAddRoleCharacter before the camera follows it.
                CharacterManager.Instance.Role.gameObject.SetActive(false);
                OneCharacterData tempData = new OneCharacterData(menuData.Typee, CharacterType.Role, 1);
                tempData.UserId = tmpUserId;
                tempData.ParentUserId = tempData.UserId;
                tempData.UserLevel = 1;
                tempData.NickName = "测试主角";
                tempData.FightTeam = FightTeam.TeamA;
                tempData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                tempData.InitPos = CharacterManager.Instance.Role.GetPosition3D();
                tempData.CharacterState = CharacterState.Fighting;
                tempData.SceneCharacterData.CharacterId = menuData.Typee;
                tempData.SceneCharacterData.CharacterType = CharacterType.Role;

                CharacterBase character = CharacterManager.Instance.CreateCharacter(tempData, false, false);
                if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role) {
                    BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(),
                        character.OneCharacterData.UserId, character.CharacterData.Id);

                    CameraManager.Instance.CameraFollower.Init(character, false);
                }
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            guiDataList.Add(menuData);
        }
        SingleGameGUIController.Instance.StateNGUIMenu.Open(guiDataList, new Vector2(0f, 170f), "切换角色");
        SingleGameGUIController.Instance.StateNGUIMenu.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
    }

    public void Invoke_UseMedical() {
        // The guards run in order: no role, dying role, full health (which shows a tip), or a
        // fight that is not running. Each one returns before any bottle is used.
        if (CharacterManager.Instance.Role == null)
            return;
        if (CharacterManager.Instance.Role.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        if(CharacterManager.Instance.Role.CharacterUnit.MaxHealth == CharacterManager.Instance.Role.CharacterUnit.CurHealth)
        {
            HudTips.Instance.PlayTip("血量已满,不需要使用药瓶");
            return;
        }
        if (FightManager.Instance.CurFightMode == null || FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running) {
            return;
        }
        FightModeSingle.TriggerMedical(CharacterManager.Instance.Role);
        AudioManager.PlaySound(AudioManager.AddHealthPath, 0.1f);
        // After a use, the guide stays on only for an uncleared guide level with guides enabled.
        // The preference write records that a bottle was used, so Init no longer turns the guide
        // on because of it.
        if (Common.GuideLevels.Contains(FightModeSingle.LevelManager.LevelData.Id) && FightModeSingle.LevelManager.LevelData.LevelSystemType!= LevelSystemType.CharacterTestLevel)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(FightModeSingle.LevelManager.LevelData.Id) && ConfigManager.Instance.GuideOpen)
            {
                _medicalGuide = true;
            }
            else
            {
                _medicalGuide = false;
            }
            
        }
        else
        {
            _medicalGuide = false;
        }
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.MedicalGuide.ToString(), 1);
        // The bottle button is hidden after use unless the guide still needs it.
        if (!_medicalGuide)
        {
            Medical.gameObject.SetActive(false);
        }
    }

    public void OnOpenHudLevelResult() {
        ComboFontEffect.gameObject.SetActive(false);
    }

    public override void OnCloseHud(HudType hudType) {
        base.OnCloseHud(hudType);
        // Only closing this HUD's own type hides the combo effect, the same as when the result
        // screen opens.
        if (hudType == HudType) {
            OnOpenHudLevelResult();
        }
    }

    private void OnTriggerPlot(PlotType plotType) {
        UpdateGoRootDisplay();
    }

    private void OnEndPlot(int id) {
        UpdateGoRootDisplay();
    }

    /// <summary>
    /// Called from Init and at plot start and end, so the Go root stays hidden for a plot's whole
    /// duration.
    /// </summary>
    private void UpdateGoRootDisplay() {
        if (PlotManager.Instance.CurPlotType == PlotType.None) {
            BattleGoRoot.SetActive(true);
        }
        else {
            BattleGoRoot.SetActive(false);
        }
    }

    public void UpdateChangeControlMember() {
        // With no room state, the button is left as it was.
        if (ProxyRoom.Instance.RoomState == null) {
            return;
        }
        // The switch button appears only in SingleTest mode with more than one fight character.
        if (FightModeSingle.FightChars.Count <= 1 || FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest) {
            ChangeControlMemberBtn.gameObject.SetActive(false);
        }
        else {
            ChangeControlMemberBtn.gameObject.SetActive(true);
        }
    }

    public void Invoke_ChangeControlMember() {
        // Calls made while the button is hidden do nothing.
        if (!ChangeControlMemberBtn.activeSelf) {
            return;
        }
        if (FightManager.Instance.CurFightMode.ChangeControlMember()) {
        }
    }

    /// <summary>
    /// Shows or hides the low-health bottle bubble; Init passes false.
    /// </summary>
    public void SetEnableWithHealthBar(bool enable = false) {
        Medical_Anchor.SetActive(enable);
    }
}

/*
 * Runs the tutorial steps of the test fight scene as a small state machine. Trigger starts it at
 * most once until Reset or End, only in the Test scene with guides enabled, by entering
 * FightGuideStart. Each step is a FightGuideStateBase subclass that adds broadcast listeners on
 * Trigger, counts time in Update and removes them in End; a step moves on by calling ChangeState,
 * which ends the old step first. GetStartGuideStateType chooses which guide applies to the current
 * level from saved player prefs and the logged-in user's data, and FightGuideTips holds each
 * step's hint lines keyed by its state type.
 */
using System.Collections.Generic;
using UnityEngine;

//战斗引导关公共类
public class FightGuide
{
    /// <summary>
    /// Level id of the opening level; the normal-attack guide runs only there and only while the
    /// user's StageDic has no entry for it.
    /// </summary>
    public const int FOREWORD_LEVEL_INDEX = 0;
    public const int FIRST_SPAWNER_ID = 60101;
    public const int SECOND_SPAWNER_ID = 60102;
    public const int THIRD_SPAWNER_ID = 60103;
    /// <summary>
    /// Level id where the WuGong guide runs; IsWuGongNeedCD checks it too.
    /// </summary>
    public const int JUEXUE_GUIDE_LEVEL = 4;

    private FightGuideStateBase _curFightGuideState;

    private static FightGuide _instance;
    /// <summary>
    /// Set by Trigger and cleared by End and Reset; while true, Trigger returns at once.
    /// </summary>
    private bool _trigger = false;
    /// <summary>
    /// Set to false when the move-to-normal-skill step starts.
    /// </summary>
    public bool m_CanAddEnergyPoint = true;
    public float JueXueGuideCD = 7;
    /// <summary>
    /// Filled by Init; steps index it by their own state type, so a step asking for a tip with no
    /// entry here gets a KeyNotFoundException.
    /// </summary>
    public Dictionary<FightGuideStateType, List<string>> FightGuideTips = new Dictionary<FightGuideStateType, List<string>>();

    public static FightGuide Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FightGuide();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Ends any running step and clears the flag so Trigger can start the guide again.
    /// </summary>
    public void Reset()
    {
        End();
        _trigger = false;
    }

    // 触发引导 // 在level 场景GameRunningData里触发
    public void Trigger()
    {
        // Returns early outside the Test scene, when already triggered, or when guides are off in
        // config.
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Test.ToString())
        {
            return;
        }

        if (_trigger)
        {
            return;
        }
        if (!ConfigManager.Instance.GuideOpen)
        {
            return;
        }

        // End also clears _trigger, so the flag is set only after the new step is running.
        End();

        ChangeState(FightGuideStateType.FightGuideStart);

        _trigger = true;
    }

    public void Init()
    {
        // A local dictionary with the same name as the field is filled and then assigned,
        // replacing the field's initial empty dictionary.
        Dictionary<FightGuideStateType, List<string>> FightGuideTips = new Dictionary<FightGuideStateType, List<string>>();
        FightGuideTips.Add(FightGuideStateType.FightGuideMoveToNormalSkill, new List<string> { "控制摇杆[cf9f00]向右移动[-]到指定位置" });
        FightGuideTips.Add(FightGuideStateType.FightGuideNormalSkill, new List<string> { "好样的!就这样击败面前的敌人!", "控制摇杆[cf9f00]向右移动[-]到指定位置" });
        FightGuideTips.Add(FightGuideStateType.FightGuideMoveToSkill1, new List<string> { "控制摇杆[cf9f00]向右移动[-]到指定位置" });
        FightGuideTips.Add(FightGuideStateType.FightGuideMoveToSkill2, new List<string> { "控制摇杆[cf9f00]向右移动[-]到指定位置" });
        FightGuideTips.Add(FightGuideStateType.FightGuideSkill2, new List<string> { "又有新的敌人出现了!快用你所学的技能打败他们吧!" });
        FightGuideTips.Add(FightGuideStateType.FightGuideMoveToSkill3, new List<string> { "控制摇杆[cf9f00]向右移动[-]到指定位置" });
        FightGuideTips.Add(FightGuideStateType.FightGuideBaTi, new List<string> { "好机会,趁着敌人被打晕,狠狠揍他吧!" });
        this.FightGuideTips = FightGuideTips;
    }

    // 获取开始的状态
    public FightGuideStateType GetStartGuideStateType()
    {
        // With guides off the guide counts as already over.
        if (!ConfigManager.Instance.GuideOpen)
        {
            return FightGuideStateType.FightGuideOver;
        }

        FightGuideStateType res = FightGuideStateType.None;

        // Level data comes from the current fight mode taken as FightModeSingleTest.
        NewLevelData _levelData = (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelData;
        // Non-adventure levels yield None, distinct from FightGuideOver, which the other
        // fall-through cases return.
        if (_levelData.LevelSystemType != LevelSystemType.AdventureLevel)//不是奇遇关卡就不需要触发引导
        {
            res = FightGuideStateType.None;
            return res;
        }

        // Checks run in order and the first match wins: level 0 missing from StageDic gives the
        // normal-attack guide; level 4 with the WuGongGuide pref still 0 and at least one equipped
        // WuGong gives the WuGong guide; the change-member level comes next. E.g. level 4 with no
        // equipped WuGong falls through and returns FightGuideOver, unless 4 also equals
        // Common.ChangeMemberGuideLevel.
        if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(FOREWORD_LEVEL_INDEX) && _levelData.Id == FOREWORD_LEVEL_INDEX)
        {
            //四段普通攻击引导
            res = FightGuideStateType.FightGuideMoveToNormalSkill;
        }
        else if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.WuGongGuide.ToString(), 0, false, null) == 0 && _levelData.Id == JUEXUE_GUIDE_LEVEL && ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong != null && ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count > 0)
        {
            res = FightGuideStateType.FightGuideMoveToWuXue;
        }
        else if (_levelData.Id == Common.ChangeMemberGuideLevel)
        {
            // The change-member guide needs its pref still at 0 and more than one battle card;
            // otherwise this level counts as finished.
            if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString(), 0, false, null) == 0 && ProxyUser.Instance.RecLogin.UserInfo.BattleCards != null && ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count > 1)
            {
                //换人引导
                res = FightGuideStateType.FightGuideChangeMember;
            }
            else
            {
                //引导完成
                res = FightGuideStateType.FightGuideOver;
            }
        }
        else
        {
            //引导完成
            res = FightGuideStateType.FightGuideOver;
        }
        return res;
    }

    // 战斗引导结束
    public  void End()
    {
        // Ends the active step, which removes its listeners, and drops it; with no active step
        // only the flag is cleared.
        _trigger = false;
        if (_curFightGuideState != null)
        {
            _curFightGuideState.End();
        }
        _curFightGuideState = null;
    }

    public  void ChangeState(FightGuideStateType type)
    {
        // The outgoing step is ended first so its broadcast listeners are removed before the new
        // step adds its own.
        if (_curFightGuideState != null)
        {
            _curFightGuideState.End();
        }

        #region 可配制

        // Each enum value maps to a new instance of the class with the same name, so every change
        // starts a fresh step object.
        if (type == FightGuideStateType.FightGuideStart)
        {
            _curFightGuideState = new FightGuideStart();
        }
        else if (type == FightGuideStateType.FightGuideOver)
        {
            _curFightGuideState = new FightGuideOver();
        }
        else if (type == FightGuideStateType.FightGuideMoveToNormalSkill)
        {
            _curFightGuideState = new FightGuideMoveToNormalSkill();
        }
        else if (type == FightGuideStateType.FightGuideNormalSkill)
        {
            _curFightGuideState = new FightGuideNormalSkill();
        }
        else if (type == FightGuideStateType.FightGuideMoveToSkill1)
        {
            _curFightGuideState = new FightGuideMoveToSkill1();
        }
        else if (type == FightGuideStateType.FightGuideSkill1)
        {
            _curFightGuideState = new FightGuideSkill1();
        }
        else if (type == FightGuideStateType.FightGuideMoveToSkill2)
        {
            _curFightGuideState = new FightGuideMoveToSkill2();
        }
        else if (type == FightGuideStateType.FightGuideSkill2)
        {
            _curFightGuideState = new FightGuideSkill2();
        }
        else if (type == FightGuideStateType.FightGuideMoveToSkill3)
        {
            _curFightGuideState = new FightGuideMoveToSkill3();
        }
        else if (type == FightGuideStateType.FightGuideSkill3Fail)
        {
            _curFightGuideState = new FightGuideSkill3Fail();
        }
        else if (type == FightGuideStateType.FightGuideSkill3)
        {
            _curFightGuideState = new FightGuideSkill3();
        }
        else if (type == FightGuideStateType.FightGuideChangeMember)
        {
            _curFightGuideState = new FightGuideChangeMember();
        }
        else if (type == FightGuideStateType.FightGuideMoveToWuXue)
        {
            _curFightGuideState = new FightGuideMoveToWuXue();
        }
        else if (type == FightGuideStateType.FightGuideWuXue)
        {
            _curFightGuideState = new FightGuideWuXue();
        }
        else if (type == FightGuideStateType.FightGuideBaTi)
        {
            _curFightGuideState = new FightGuideBaTi();
        }

        #endregion

        // Init stores the type used to look up tips before Trigger records this FightGuide, resets
        // the timer, adds listeners and caches the two HUDs.
        _curFightGuideState.Init(type);
        _curFightGuideState.Trigger(this);
    }

    /// <summary>
    /// Forwards the per-frame tick to the active step; does nothing when none is active.
    /// </summary>
    public void Update()
    {
        if (_curFightGuideState != null)
        {
            _curFightGuideState.Update();
        }
    }


    /// <summary>
    /// True only when guides are on, level 4 is not yet in the user's StageDic, and the config's
    /// test level is 4.
    /// </summary>
    public bool IsWuGongNeedCD()
    {
        if (ConfigManager.Instance.GuideOpen)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(FightGuide.JUEXUE_GUIDE_LEVEL))
            {
                if (ConfigManager.Instance.TestLevel == FightGuide.JUEXUE_GUIDE_LEVEL)
                {
                    return true;
                }
            }
        }
        return false;
    }
}

/// <summary>
/// Shared life cycle of one guide step: Init stores the type, Trigger wires it up, Update adds
/// elapsed seconds to _timing, and End removes listeners. Subclasses override AddListener and
/// ReleaseListener as a pair so End undoes what Trigger added.
/// </summary>
public class FightGuideStateBase
{
    protected FightGuideStateType _stateType;
    protected FightGuide _fightGuide;
    protected float _timing;
    protected HudBattleTest _hudBattleTest;
    protected HudSingle _hudSingle;

    public void Init(FightGuideStateType stateType)
    {
        _stateType = stateType;
    }

    public virtual void Trigger(FightGuide fightGuide)
    {
        _fightGuide = fightGuide;
        _timing = 0;
        AddListener();
        // HUDs are fetched with as-casts, so a field is null when GetHud returns nothing or a HUD
        // of another type.
        _hudBattleTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
        _hudSingle = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
    }

    public virtual void Update()
    {
        // Seconds since Trigger, which resets it to 0.
        _timing += Time.deltaTime;
    }

    public virtual void End()
    {
        ReleaseListener();
    }

    public virtual void AddListener()
    {

    }
    public virtual void ReleaseListener()
    {

    }
}
//光环八体
public class FightGuideBaTi : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
    }

    /// <summary>
    /// Each listener added here is removed in ReleaseListener with the same message and handler.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_FIGHT.BATI_VERTIGO.ToString(), OnBaTiVertigo);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), OnMainRoleEndSkill);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_END_PLOT.ToString(), OnEndPlot);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_FIGHT.BATI_VERTIGO.ToString(), OnBaTiVertigo);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), OnMainRoleEndSkill);
    }

    //召唤敌人
    private void OnStartSpwawnLevelCharacter(int id)
    {

    }
    //对话完毕,增加教学
    private void OnEndPlot(int plotId)
    {
        // Only the end of plot 10001 starts guide 1009; other plots are ignored.
        if (plotId == 10001)
        {
            GuideManager.Instance.TriggerGuide(1009);
        }
    }

    private void OnClickGuideBtn(int guideBtnId)
    {

    }

    //战斗引导结束
    private void OnBaTiVertigo()
    {
        // Shows this step's first tip, then switches to FightGuideOver, which ends this step and
        // removes its listeners.
        HudTips.Instance.PlayTip(_fightGuide.FightGuideTips[_stateType][0], 0.8f, 130);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }

    private void OnMainRoleEndSkill(int skillId)
    {
        // When skill 2003 finishes, GameRunningData.AttackNormalAllDis is turned off; other skill
        // ids change nothing.
        if (skillId == 2003)
        {
            GameRunningData.Instance.AttackNormalAllDis = false;
        }
    }
}
//换人引导
public class FightGuideChangeMember : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        // The fight is put in CharPause before guide 1008 starts.
        base.Trigger(fightGuide);
        FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause);
        GuideManager.Instance.TriggerGuide(1008);
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN.ToString(), OnClickGuideBtn);
    }

    /// <summary>
    /// Any guide-button click finishes this step: the pref is saved as 1 so GetStartGuideStateType
    /// no longer picks this guide, then the guide moves to FightGuideOver.
    /// </summary>
    private void OnClickGuideBtn(int guideBtnId)
    {
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString(), 1, false);
        FightGuide.Instance.ChangeState(FightGuideStateType.FightGuideOver);
    }
}
public class FightGuideMoveToNormalSkill : FightGuideStateBase
{
    public override void Trigger(FightGuide fightGuide)
    {
        // Calls SetEnableWithoutMove(false), hides the pause button, stops energy gain, locks
        // every skill button and turns off health bars, then shows the first tip with the joystick
        // finger and a ground marker at (4.75, -0.84, -50).
        base.Trigger(fightGuide);
        _hudBattleTest.SetEnableWithoutMove(false);
        _hudBattleTest.PauseButtonRoot.SetActive(false);
        FightGuide.Instance.m_CanAddEnergyPoint = false;
        for (int i = 0; i < _hudBattleTest.BattleSkillBtns.Count; i++)
        {
            _hudBattleTest.BattleSkillBtns[i].SetBtnUnlock(false);
        }
        _hudSingle.SetEnableWithHealthBar(false);
        HudTips.Instance.PlayGuideTip(_fightGuide.FightGuideTips[_stateType][0]);
        GuideManager.Instance.JoystickFinger.SetActive(true);
        GuideManager.Instance.SetDiBiaoActive(true, new Vector3(4.75f, -0.84f, -50f));
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), OnStartSpwawnLevelCharacter);
    }

    private void OnStartSpwawnLevelCharacter(int id)
    {
        // Spawner 60101 starting ends this step: marker and finger are hidden before switching to
        // FightGuideNormalSkill, while other spawner ids leave the step running.
        if (id == FightGuide.FIRST_SPAWNER_ID)
        {
            GuideManager.Instance.SetDiBiaoActive(false, Vector2.zero);
            GuideManager.Instance.JoystickFinger.SetActive(false);
            _fightGuide.ChangeState(FightGuideStateType.FightGuideNormalSkill);
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        base.End();
    }
}

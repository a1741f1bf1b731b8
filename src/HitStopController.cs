/*
 * Briefly slows game time when a skill lands and then speeds it back up, by writing Time.timeScale
 * from a small state machine. PlayHitStop starts the sequence. Each OnUpdate call goes to the
 * current state, which adds deltaTime to its timer, sets a time scale and, once its duration is
 * reached, asks the controller to switch state. The path runs from an optional ramp down, through
 * Stop and Accelerate with optional ramps between them, and back to Ready, with config flags
 * choosing which ramps run. Init creates the state objects once and they are reused, so every
 * entry resets their timer and starting scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 顿帧管理器
/// </summary>
public class HitStopController : Singleton<HitStopController> {
    public const float ACCELERATE_SPEED_FACTOR = 1.5f;

    /// <summary>
    /// The machine starts with no current state, so CurHitStopState reports None and
    /// CheckCanHitStop allows a hit stop until the first transition.
    /// </summary>
    HitStopStateMachine m_HitStopMachine = new HitStopStateMachine();
    bool m_IsPlayingHitStop;
    HitStopState m_HitStopState;
    SkillCompController m_CurSkillComp;
    /// <summary>
    /// Holds one shared instance per state, filled in Init. ChangeState indexes it, so Init must
    /// run first, and a state with no entry, such as None, throws KeyNotFoundException.
    /// </summary>
    Dictionary<HitStopState, HitStopStateBase> m_HitStopStateDic;

    #region Override
    public HitStopController() {
    }

    public override void Init() {
        base.Init();

        m_HitStopStateDic = new Dictionary<HitStopState, HitStopStateBase>();
        m_HitStopStateDic.Add(HitStopState.Ready, new HitStopStateReady());
        m_HitStopStateDic.Add(HitStopState.LerpNormal2Stop, new HitStopStateLerpNormal2Stop());
        m_HitStopStateDic.Add(HitStopState.Stop, new HitStopStateStop());
        m_HitStopStateDic.Add(HitStopState.LerpStop2Acc, new HitStopStateLerpStop2Acc());
        m_HitStopStateDic.Add(HitStopState.Accelerate, new HitStopStateAccelerate());
        m_HitStopStateDic.Add(HitStopState.LerpAcc2Normal, new HitStopStateLerpAcc2Normal());
    }

    #endregion


    #region Properties
    public bool IsPlayingHitStop {
        get {
            return m_IsPlayingHitStop;
        }
        private set {
            m_IsPlayingHitStop = value;
        }
    }

    public HitStopState CurHitStopState {
        get {
            if (m_HitStopMachine == null || m_HitStopMachine.CurHitState == null) {
                return HitStopState.None;
            }

            return m_HitStopMachine.CurHitState.HitStopStateType;
        }
    }

    public SkillCompController CurSkillComp {
        get {
            return m_CurSkillComp;
        }

        set {
            m_CurSkillComp = value;
        }
    }

    #endregion

    #region Public
    /// <summary>
    /// Looks up the shared instance and lets the machine exit the old state and enter the new one
    /// at once, so a state that calls this from its own OnUpdate is already replaced when the call
    /// returns.
    /// </summary>
    public void ChangeState(HitStopState targetState, SkillCompController skillCompCtrl) {
        m_HitStopMachine.ChangeState(m_HitStopStateDic[targetState], skillCompCtrl);
    }

    /// <summary>
    /// Allows a new hit stop only when idle (no state yet, or Ready), only for Role characters or
    /// bosses, and only if the skill data has a nonzero HitStopTime. For example, a non-boss of
    /// another character type returns false even with valid skill data. The character must not be
    /// null.
    /// </summary>
    public bool CheckCanHitStop(CharacterBase character, SkillCompController skillComp) {
        if (m_HitStopMachine.CurHitState != null && m_HitStopMachine.CurHitState.HitStopStateType != HitStopState.Ready) {
            return false;
        }

        if (character.CharacterType != CharacterType.Role && !character.IsBoss) {
            return false;
        }

        if (skillComp == null || skillComp.Data == null || skillComp.Data.HitStopTime == 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The state uses deltaTime as its clock, so all durations are in the units the caller passes.
    /// Nothing advances until a state has been entered.
    /// </summary>
    public void OnUpdate(float deltaTime) {
        if (m_HitStopMachine.CurHitState != null) {
            m_HitStopMachine.CurHitState.OnUpdate(deltaTime);
        }

    }

    float _curTimeScale = 1.0f;
    /// <summary>
    /// This changes the global Unity time scale, which affects everything that reads scaled time,
    /// not only the skill.
    /// </summary>
    public void SetTimeScale(float targetTimeScale) {
        _curTimeScale = targetTimeScale;
        Time.timeScale = targetTimeScale;
    }

    /// <summary>
    /// This does not call CheckCanHitStop itself. Stop and Accelerate later read skillComp.Data, so
    /// skillComp and its Data must be set. Calling this mid-sequence restarts from the first stage.
    /// </summary>
    public void PlayHitStop(SkillCompController skillComp) {
        CurSkillComp = skillComp;

        if (ConfigManager.Instance.m_LerpNormal2Stop) {
            ChangeState(HitStopState.LerpNormal2Stop, skillComp);
        } else {
            ChangeState(HitStopState.Stop, skillComp);
        }
    }

    void _PlayHitAccelerate() {
        SetTimeScale(ConfigManager.Instance.m_TestAccelerateScale);

        if (CurSkillComp != null && CurSkillComp.Data != null) {
            // 倒计时加速时长
            GameRunningData.Instance.Timer(
                CurSkillComp.Data.HitAccelerateTime,
                RevertHitStop,
                true
            );

        }
    }

    /// <summary>
    /// This resets only the time scale and leaves the current state running, so that state can
    /// overwrite the scale on its next update.
    /// </summary>
    public void RevertHitStop() {
        SetTimeScale(1f);
    }

    #endregion
}

#region HitStopStateMachine
public class HitStopStateMachine {
    HitStopStateBase _curHitState;
    public HitStopStateMachine() {
    }

    public HitStopStateBase CurHitState {
        get {
            return _curHitState;
        }

        set {
            _curHitState = value;
        }
    }

    /// <summary>
    /// Exits the old state before entering the new one. Passing the current instance again re-runs
    /// its OnEnter and restarts its timer, and a null target leaves the machine with no state.
    /// </summary>
    public void ChangeState(HitStopStateBase targetState, SkillCompController skillCompCtrl) {
        if (CurHitState != null) {
            CurHitState.OnExit();
        }

        CurHitState = targetState;

        if (CurHitState != null) {
            CurHitState.OnEnter(skillCompCtrl);
        }
    }
}
#endregion

#region HitStopStateBase
/// <summary>
/// Shared timer and owner for every state. Subclasses call base.OnEnter first so that m_Timing is
/// zeroed and m_Owner refreshed, because the same instance is reused for each hit stop.
/// </summary>
public class HitStopStateBase {
    protected float m_Timing;
    protected SkillCompController m_Owner;

    public HitStopStateBase() {
    }

    public virtual HitStopState HitStopStateType {
        get {
            return HitStopState.None;
        }
    }

    public virtual void OnEnter(SkillCompController skillCompCtrl) {
        m_Owner = skillCompCtrl;

        m_Timing = 0f;
    }

    /// <summary>
    /// m_Timing is the total time since entry. Subclasses call base first so their duration checks
    /// use the updated total.
    /// </summary>
    public virtual void OnUpdate(float deltaTime) {
        m_Timing += deltaTime;
    }

    public virtual void OnExit() {
    }
}
#endregion

#region HitStopStateReady
public class HitStopStateReady : HitStopStateBase {
    public HitStopStateReady() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.Ready;
        }
    }

    /// <summary>
    /// Ready is the idle state: entering it restores normal speed, and CheckCanHitStop accepts new
    /// hit stops only here or before any state exists.
    /// </summary>
    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);

        // 确保游戏恢复正常速度
        HitStopController.Instance.SetTimeScale(1f);
    }
}
#endregion


#region HitStopStateLerpNormal2Stop
public class HitStopStateLerpNormal2Stop : HitStopStateBase {
    float m_BeginTimeScale = 1;
    public HitStopStateLerpNormal2Stop() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.LerpNormal2Stop;
        }
    }

    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);
        // The ramp starts from whatever scale is current at entry, normally 1 when coming from
        // Ready, rather than assuming 1.
        m_BeginTimeScale = UnityEngine.Time.timeScale;
    }

    public override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        float targetTimeScale = 1f;
        // A zero duration skips interpolation, avoiding a division by zero, and jumps straight to
        // the stop scale. Because m_Timing is at least zero, the check below then moves to Stop on
        // the same update.
        if (ConfigManager.Instance.m_Normal2StopDuration == 0) {
            targetTimeScale = ConfigManager.Instance.m_TestTimeScale;
        } else {
            // Mathf.Lerp clamps its fraction to 0..1. For example, begin 1, stop scale 0.1,
            // duration 0.2 and m_Timing 0.1 give 1 + (0.1 − 1) × 0.5 = 0.55.
            targetTimeScale = Mathf.Lerp(
                        m_BeginTimeScale,
                        ConfigManager.Instance.m_TestTimeScale,
                        m_Timing / ConfigManager.Instance.m_Normal2StopDuration);
        }
        HitStopController.Instance.SetTimeScale(targetTimeScale);

        if (m_Timing >= ConfigManager.Instance.m_Normal2StopDuration) {
            HitStopController.Instance.ChangeState(HitStopState.Stop, m_Owner);
        }
    }
}
#endregion

#region HitStopStateStop
public class HitStopStateStop : HitStopStateBase {
    public HitStopStateStop() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.Stop;
        }
    }

    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);
        // Holds the configured stop scale for the whole stage; updates here only count time.
        HitStopController.Instance.SetTimeScale(ConfigManager.Instance.m_TestTimeScale);
    }

    public override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        // The stage length comes from the owning skill's data, so m_Owner and its Data must be
        // set. A HitStopTime of zero or less ends the stage on its first update.
        if (m_Timing >= m_Owner.Data.HitStopTime) {
            if (ConfigManager.Instance.m_LerpStop2Acc) {
                HitStopController.Instance.ChangeState(HitStopState.LerpStop2Acc, m_Owner);
            } else {
                HitStopController.Instance.ChangeState(HitStopState.Accelerate, m_Owner);
            }

        }
    }
}
#endregion

#region HitStopStateLerpStop2Acc
public class HitStopStateLerpStop2Acc : HitStopStateBase {
    float m_BeginTimeScale = 1;
    public HitStopStateLerpStop2Acc() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.LerpStop2Acc;
        }
    }

    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);
        // Captures the stop scale left by Stop and ramps from it toward the accelerate scale over
        // m_Stop2AccDuration, with the same zero-duration jump as the first ramp.
        m_BeginTimeScale = UnityEngine.Time.timeScale;
    }

    public override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        float targetTimeScale = 1f;
        if (ConfigManager.Instance.m_Stop2AccDuration == 0) {
            targetTimeScale = ConfigManager.Instance.m_TestAccelerateScale;
        } else {
            targetTimeScale = Mathf.Lerp(
                        m_BeginTimeScale,
                        ConfigManager.Instance.m_TestAccelerateScale,
                        m_Timing / ConfigManager.Instance.m_Stop2AccDuration);
        }
        HitStopController.Instance.SetTimeScale(targetTimeScale);

        if (m_Timing >= ConfigManager.Instance.m_Stop2AccDuration) {
            HitStopController.Instance.ChangeState(HitStopState.Accelerate, m_Owner);
        }
    }
}
#endregion

#region HitStopStateAccelerate
public class HitStopStateAccelerate : HitStopStateBase {
    public HitStopStateAccelerate() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.Accelerate;
        }
    }

    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);
        // The scale is set on entry. When arriving from the ramp, the scale is already at this
        // value.
        HitStopController.Instance.SetTimeScale(ConfigManager.Instance.m_TestAccelerateScale);
    }

    public override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        // Like Stop, this stage takes its length from the skill data. Afterwards it either ramps
        // back or goes straight to Ready, whose entry resets the scale to 1.
        if (m_Timing >= m_Owner.Data.HitAccelerateTime) {
            if (ConfigManager.Instance.m_LerpAcc2Normal) {
                HitStopController.Instance.ChangeState(HitStopState.LerpAcc2Normal, m_Owner);
            } else {
                HitStopController.Instance.ChangeState(HitStopState.Ready, m_Owner); // 返回Ready
            }

        }
    }
}
#endregion

#region HitStopStateLerpAcc2Normal
public class HitStopStateLerpAcc2Normal : HitStopStateBase {

    float m_BeginTimeScale = 1;

    public HitStopStateLerpAcc2Normal() {
    }

    public override HitStopState HitStopStateType {
        get {
            return HitStopState.LerpAcc2Normal;
        }
    }

    public override void OnEnter(SkillCompController skillCompCtrl) {
        base.OnEnter(skillCompCtrl);
        m_BeginTimeScale = UnityEngine.Time.timeScale;
    }

    public override void OnUpdate(float deltaTime) {
        base.OnUpdate(deltaTime);

        float targetTimeScale = 1f;
        // A zero duration snaps to normal speed. Otherwise, for example, begin 1.5, duration 0.5
        // and m_Timing 0.25 give 1.5 + (1 − 1.5) × 0.5 = 1.25.
        if (ConfigManager.Instance.m_Acc2NormalDuration == 0) {
            targetTimeScale = 1.0f;
        } else {
            targetTimeScale = Mathf.Lerp(
                        m_BeginTimeScale,
            1.0f,
                        m_Timing / ConfigManager.Instance.m_Acc2NormalDuration);
        }
        HitStopController.Instance.SetTimeScale(targetTimeScale);

        // Returning to Ready lets CheckCanHitStop accept the next hit.
        if (m_Timing >= ConfigManager.Instance.m_Acc2NormalDuration) {
            HitStopController.Instance.ChangeState(HitStopState.Ready, m_Owner);
        }
    }
}
#endregion

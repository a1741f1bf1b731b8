/*
 * Builds and drives one character's AI state machine from table data. Init binds the character and
 * resets. InitAI, or ResetStateAI which reads the character's AIId, loads custom variables,
 * creates a state per table row, links each state's transitions and conditions, starts the timer
 * events and enters the start state. Update runs the base machine only when the character, fight
 * mode and plot allow it. The remaining methods route hit reactions, edge contacts and hit success
 * to the current state or switch to a hit state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色的 AI：按 AIStateData 表里同一 AIId 的行建状态和转移，每帧驱动当前状态。
/// 玩家操控的主角、死亡、战斗暂停或剧情中（CanAIInPlot 为假）时不运行。
/// </summary>
public class AIController : AIControllerBase
{
    /// <summary>
    /// The character that owns this AI; set only by Init and required by InitAI.
    /// </summary>
    private CharacterBase _character;

    /// <summary>
    /// The AIId currently loaded. 0 means no AI and makes Update and OnHitBehavior do nothing.
    /// </summary>
    private int _curAIId;

    /// <summary>
    /// Replaced by a fresh dictionary on every Init and InitAI rather than cleared in place.
    /// </summary>
    private Dictionary<int, AIVarBase> _aiVarDic = new Dictionary<int, AIVarBase>();

    // 当前攻击/跟随的目标（行为_设置目标 设定）
    public CharacterBase Target;

    // 剧情中是否仍然运行 AI
    public bool CanAIInPlot = false;

    public int CurAIId
    {
        get { return _curAIId; }
    }

    // 自定义变量，键为变量的 UniqueId
    public Dictionary<int, AIVarBase> AIVarDic
    {
        get { return _aiVarDic; }
    }

    public void Init(CharacterBase character)
    {
        // Init loads no states; InitAI must follow before the AI runs, since _curAIId stays 0.
        _character = character;
        Enable = true;
        ClearAll();
        _curAIId = 0;
        _aiVarDic = new Dictionary<int, AIVarBase>();
        Target = null;
    }

    public void InitAI(int aiId)
    {
        ClearAll();
        _curAIId = aiId;
        _aiVarDic = new Dictionary<int, AIVarBase>();
        Target = null;
        // The reset above happens before this check, so InitAI(0) leaves an empty, idle machine.
        if (aiId == 0 || _character == null)
        {
            return;
        }

        List<AISelfDefineVariable> vars = DataManager.GetAIVarsByAIID(aiId);
        for (int i = 0; i < vars.Count; i++)
        {
            AIVarBase aiVar = AIVarFactory.Instance.CreateAIVar(vars[i]);
            if (aiVar != null)
            {
                // Variables are keyed by UID: a later one with the same UID replaces the earlier,
                // and null results are skipped.
                _aiVarDic[aiVar.UID] = aiVar;
            }
        }

        Dictionary<int, AIStateData> datas = DataManager.GetAIStateDatas(aiId);
        foreach (var pair in datas)
        {
            // Every state is created before any linking, so a transition can point at any state
            // regardless of table order.
            _states[pair.Key] = StateFactory.Instance.CreateState(pair.Value, _character, this);
        }
        foreach (var pair in _states)
        {
            LinkState(pair.Value);
        }

        // Timer events are triggered before the start state is entered, so they start counting
        // from load.
        FindStartAndEventStates();
        for (int i = 0; i < _eventStates.Count; i++)
        {
            _eventStates[i].Trigger();
        }
        ToStartState();
    }

    // 按 ToStateIds / ConditionTypes / ConditionParams 建立转移
    private void LinkState(StateBase state)
    {
        // ToStateIds is a '|'-separated list of target state Ids. A state with no targets only
        // gets its level index set.
        int[] toIds = Util.GetIntArrayFromString(state.AIStateData.ToStateIds, '|');
        if (toIds == null || toIds.Length == 0)
        {
            state.SetLevelIndex();
            return;
        }
        List<StateBase> toStates = new List<StateBase>();
        for (int i = 0; i < toIds.Length; i++)
        {
            StateBase toState;
            // An Id with no matching state adds null, keeping target positions aligned with the
            // condition list.
            _states.TryGetValue(toIds[i], out toState);
            toStates.Add(toState);
        }
        int[] conditionTypes = Util.GetIntArrayFromString(state.AIStateData.ConditionTypes, '|');
        int conditionCount = conditionTypes == null ? 0 : conditionTypes.Length;
        // Pads with null so every condition type has a target slot: 2 ids and 3 condition types
        // give [s1, s2, null].
        while (toStates.Count < conditionCount)
        {
            toStates.Add(null);
        }

        List<ConditionBase> conditions = StateFactory.Instance.CreateConditions(state, toStates);
        if (conditions.Count == 0)
        {
            // With no conditions, each existing target becomes an unconditioned transition.
            for (int i = 0; i < toStates.Count; i++)
            {
                if (toStates[i] != null)
                {
                    state.AddToState(toStates[i]);
                }
            }
        }
        else
        {
            // The i-th condition guards the i-th target. A condition whose target is null is not
            // added.
            for (int i = 0; i < conditions.Count; i++)
            {
                if (toStates[i] != null)
                {
                    state.AddToState(toStates[i], conditions[i]);
                }
            }
        }
        state.SetLevelIndex();
    }

    public void ResetStateAI()
    {
        Enable = true;
        if (_character == null || _character.OneCharacterData == null)
        {
            return;
        }
        // Reloads from the AIId in the character's scene data, re-enabling the AI even when that
        // data is missing.
        InitAI(_character.OneCharacterData.SceneCharacterData.AIId);
    }

    public void StopAI()
    {
        if (_curState != null && _curState.Using)
        {
            // The current state ends with forceNotJudge set, while timer events are only flagged
            // unused. Clearing _curState makes the base Update return at once, so nothing runs
            // until ToStartState or InitAI.
            _curState.End(true);
        }
        for (int i = 0; i < _eventStates.Count; i++)
        {
            _eventStates[i].Using = false;
        }
        _curState = null;
        Target = null;
        AIBehaviorUtil.StopMove(_character);
    }

    public override void Update()
    {
        if (!Enable || _curAIId == 0 || _character == null || _character.OneCharacterData == null)
        {
            return;
        }
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        // 主角由玩家操控
        if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            return;
        }
        FightModeBase fightMode = FightManager.Instance.CurFightMode;
        // Inside a fight the AI runs only while the mode is Running and playing; with no fight
        // mode this check passes.
        if (fightMode != null && (fightMode.FightRunningType != FightRunningType.Running || !fightMode.IsPlaying))
        {
            return;
        }
        if (PlotManager.Instance.IsPlotting && !CanAIInPlot)
        {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// Linear search returning the first state of the given type in dictionary enumeration order,
    /// or null.
    /// </summary>
    public StateBase FindState(StateType stateType)
    {
        foreach (var pair in _states)
        {
            if (pair.Value.AIStateData.StateType == (int)stateType)
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 被击飞/击退：切到击飞（击退）状态，等受击结束再按它的条件走。
    /// </summary>
    public void OnHitBehavior(HitBehaviorType hitBehaviorType)
    {
        if (_curAIId == 0 || _states.Count == 0)
        {
            return;
        }
        StateBase hitState = null;
        // Knockback prefers a HitBack state and falls back to the plain Hit state; other hit types
        // use Hit directly.
        if (hitBehaviorType == HitBehaviorType.HitBackBehavior)
        {
            hitState = FindState(StateType.AIBehaviorHitBack);
        }
        if (hitState == null)
        {
            hitState = FindState(StateType.AIBehaviorHit);
        }
        if (hitState == null)
        {
            return;
        }
        // The interrupted state's conditions are ended too. Being hit while already in the hit
        // state skips this and just triggers it again.
        if (_curState != null && _curState != hitState)
        {
            if (_curState.Using)
            {
                _curState.End(true);
            }
            for (int i = 0; i < _curState.Conditions.Count; i++)
            {
                _curState.Conditions[i].End();
            }
        }
        _curState = hitState;
        hitState.Trigger();
    }

    public void OnHitBehaviorOver(bool autoEnd)
    {
        // Only a current state that is an AIBehaviorHit is told the hit is over.
        AIBehaviorHit hitState = _curState as AIBehaviorHit;
        if (hitState != null)
        {
            hitState.OnHitOver();
        }
    }

    public void OnTriggerEdge(DirectionType directionType)
    {
        if (_curState != null)
        {
            // Edge contacts reach only the current state's ConditionOutEdge conditions, with the
            // touched side as the message.
            _curState.SendMsgToCondition(ConditionType.ConditionOutEdge, directionType);
        }
    }

    public void OnHitSuccess()
    {
        if (_curState != null)
        {
            // Hit success goes to the current state only; timer-event states do not receive it.
            _curState.OnHitSuccess();
        }
    }
}

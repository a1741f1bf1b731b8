/*
 * Generic state machine holding states by table Id, a current state, a start state and parallel
 * timer-event states. Update first runs each active timer event, then advances the current state.
 * If the current state stopped without moving elsewhere, Update re-enters the start state instead.
 * The edit methods add and remove states and unconditioned transitions, keeping each state's
 * ToStates and Conditions lists aligned by index and mirroring changes into DataManager's
 * AIStateData list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI 状态机：按状态 Id 存放的状态表、当前状态，以及编辑器增删状态与条件。
/// 当前状态结束却没有转到别的状态时，回到起始状态。
/// </summary>
public class AIControllerBase
{
    /// <summary>
    /// Keyed by AIStateData.Id.
    /// </summary>
    protected Dictionary<int, StateBase> _states = new Dictionary<int, StateBase>();

    protected StateBase _curState;

    // 起始状态（行为_空），没有时为 Id 最小的状态
    protected StateBase _startState;

    // 与当前状态并行运行的计时器事件
    protected List<StateBase> _eventStates = new List<StateBase>();

    public bool Enable = true;

    public Dictionary<int, StateBase> States
    {
        get { return _states; }
    }

    public StateBase CurState
    {
        get { return _curState; }
        set { _curState = value; }
    }

    /// <summary>
    /// Does nothing until a current state exists, which is how StopAI halts both the current state
    /// and the timer events.
    /// </summary>
    public virtual void Update()
    {
        if (_curState == null)
        {
            return;
        }

        for (int i = 0; i < _eventStates.Count; i++)
        {
            if (_eventStates[i].Using)
            {
                _eventStates[i].Update();
            }
        }

        // Checked again after the timer events have run, in case one of them changed the current
        // state.
        if (_curState == null)
        {
            return;
        }
        // A state that ended without a transition re-enters the start state this frame. The start
        // state's first Update comes on the next frame.
        if (!_curState.Using)
        {
            ToStartState();
            return;
        }
        _curState.Update();
    }

    public void ToStartState()
    {
        // With no start state, the current state is left as it is.
        if (_startState == null)
        {
            return;
        }
        _curState = _startState;
        _startState.Trigger();
    }

    // 从 _states 里找起始状态和计时器事件
    protected void FindStartAndEventStates()
    {
        _startState = null;
        _eventStates.Clear();
        // The lowest-Id non-timer state is the fallback start, but the lowest-Id AIBehaviorNothing
        // state wins. Example: states 3 (Wait), 5 (Nothing) and 7 (Nothing) start at 5; without a
        // Nothing state, at 3.
        int minId = int.MaxValue;
        StateBase minState = null;
        foreach (var pair in _states)
        {
            int stateType = pair.Value.AIStateData.StateType;
            // Timer events never become the start state.
            if (stateType == (int)StateType.AIBehaviorTimerEvent)
            {
                _eventStates.Add(pair.Value);
                continue;
            }
            if (pair.Key < minId)
            {
                minId = pair.Key;
                minState = pair.Value;
            }
            if (stateType == (int)StateType.AIBehaviorNothing && (_startState == null || pair.Key < _startState.AIStateData.Id))
            {
                _startState = pair.Value;
            }
        }
        if (_startState == null)
        {
            _startState = minState;
        }
    }

    /// <summary>
    /// 加入一个状态。createNew 为真时在 state 旁边新建一个默认的等待状态（编辑器“添加状态”），
    /// 否则加入 state 本身。状态数据同时记入 AI 表，InitAI 才找得到。
    /// </summary>
    public virtual void AddDefaultState(StateBase state, bool createNew = true)
    {
        if (state == null)
        {
            return;
        }
        if (createNew)
        {
            AIStateData data = new AIStateData();
            // The new Id is one past the highest stored Id, and the AIId, description and name are
            // copied from the neighbour.
            data.Id = DataManager.GetMaxStateId() + 1;
            data.AIId = state.AIStateData.AIId;
            data.StateType = (int)StateType.AIBehaviorWait;
            data.StateParam = StateFactory.Instance.CreateStateParam(StateType.AIBehaviorWait).ToString();
            data.ToStateIds = string.Empty;
            data.ConditionTypes = string.Empty;
            data.ConditionParams = string.Empty;
            // Editor position "x;y", placed 150 units to the right of the neighbouring state.
            data.Position = (state.Position.x + 150).ToString() + ";" + state.Position.y.ToString();
            data.Descript = state.AIStateData.Descript;
            data.ConditionPos = string.Empty;
            data.AIName = state.AIStateData.AIName;
            state = StateFactory.Instance.CreateState(data, state.WorldGoods, this);
        }
        // The Contains check avoids a duplicate table entry when an existing state is re-added.
        if (!DataManager.AIStateData.Contains(state.AIStateData))
        {
            DataManager.AIStateData.Add(state.AIStateData);
        }
        _states[state.AIStateData.Id] = state;
    }

    public virtual void RemoveState(StateBase state)
    {
        // States with CanDelete false are kept.
        if (state == null || !state.CanDelete)
        {
            return;
        }
        _states.Remove(state.AIStateData.Id);
        foreach (var pair in _states)
        {
            StateBase from = pair.Value;
            int index = from.ToStates.IndexOf(state);
            // Loops because a state may link to the removed one more than once. The condition at
            // the same index is destroyed with it.
            while (index >= 0)
            {
                from.ToStates.RemoveAt(index);
                if (index < from.Conditions.Count)
                {
                    from.Conditions[index].DestroyThis();
                    from.Conditions.RemoveAt(index);
                }
                index = from.ToStates.IndexOf(state);
            }
            from.SetLevelIndex();
            from.UpdateToStatesData();
        }
        _eventStates.Remove(state);
        state.DestroyThis();
        DataManager.AIStateData.Remove(state.AIStateData);
        // If the removed state was current, start and event states are recomputed and the machine
        // restarts.
        if (_curState == state)
        {
            FindStartAndEventStates();
            ToStartState();
        }
    }

    // 编辑器连线：新建一个“无条件”转移
    public virtual void AddCondition(StateBase state, StateBase toState)
    {
        if (state == null || toState == null)
        {
            return;
        }
        // ConditionNone with an empty parameter string, so the new transition has no condition.
        ConditionBase condition = StateFactory.Instance.CreateCondition(state, toState, ConditionType.ConditionNone, string.Empty);
        state.AddToState(toState, condition);
        state.SetLevelIndex();
        state.UpdateToStatesData();
    }

    public virtual void RemoveCondition(ConditionBase condition)
    {
        if (condition == null || condition.State == null)
        {
            return;
        }
        StateBase state = condition.State;
        int index = state.Conditions.IndexOf(condition);
        if (index >= 0)
        {
            state.Conditions.RemoveAt(index);
            // Removing the target at the same index keeps ToStates aligned with Conditions.
            if (index < state.ToStates.Count)
            {
                state.ToStates.RemoveAt(index);
            }
        }
        condition.DestroyThis();
        state.SetLevelIndex();
        state.UpdateToStatesData();
    }

    public virtual void ClearAll()
    {
        // The running state is ended before every state is destroyed, then the current and start
        // states are forgotten. InitAI calls this before rebuilding.
        if (_curState != null && _curState.Using)
        {
            _curState.End(true);
        }
        foreach (var pair in _states)
        {
            pair.Value.DestroyThis();
        }
        _states.Clear();
        _eventStates.Clear();
        _curState = null;
        _startState = null;
    }
}

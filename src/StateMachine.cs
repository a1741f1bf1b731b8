/*
 * Drives one owner's states. OnUpdate ticks the global state first, then the current one, skipping
 * whichever is null. ChangeState logs and ignores a null target. Otherwise it records the old
 * state as PreviousState, calls its OnExit, installs the new state and calls its OnEnter with the
 * owner. Transition pairs a predicate with a target state for StateCheckBase to test.
 */
using System;

public class StateMachine<T>
{
    #region 属性变量

// 对象实例
    private T m_Owner;

// 全局状态，只能有一个，什么时候都会执行
    private IState<T> m_GlobalState;

// 当前状态
    private IState<T> m_CurrentState;
// 前一个状态

    private IState<T> m_PreviousState;

	#endregion

    public StateMachine(T t)
    {
        m_Owner = t;
    }

    // 全局状态
    public IState<T> GlobalState
    {
        get { return m_GlobalState; }
        set { m_GlobalState = value; }
    }

    // 当前状态
    public IState<T> CurrentState
    {
        get { return m_CurrentState; }
        set { m_CurrentState = value; }
    }

    // 前一个状态
    public IState<T> PreviousState
    {
        get { return m_PreviousState; }
        set { m_PreviousState = value; }
    }

    /// <summary>
    /// 状态更新
    /// </summary>
    /// <param name="deltaTime"></param>
    public void OnUpdate(float deltaTime)
    {
        // 执行全局状态
        if (m_GlobalState != null)
        {
            m_GlobalState.OnUpdate(deltaTime);
        }
        // 如果有当前状态，则执行当前状态
        if (m_CurrentState != null)
        {
            m_CurrentState.OnUpdate(deltaTime);
        }
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(IState<T> newState)
    {
        if (newState == null)
        {
            UnityEngine.Debug.LogError("newState为空");
            return;
        }

        // PreviousState is set even when CurrentState is null, and changing to the same instance
        // still runs its OnExit and then its OnEnter.
        PreviousState = CurrentState;
        // 如果当前状态不为空，则执行退出操作，然后切换为新状态
        if (CurrentState != null)
        {
            CurrentState.OnExit();
        }

        CurrentState = newState;
        CurrentState.OnEnter(m_Owner);
    }
}

public class Transition<T>
{
    #region 属性变量

    private IState<T> m_TargetState;
    private Predicate<T> m_CheckCondition;

    #endregion

    /// <summary>
    /// The predicate receives the owner on each Check; the target is the instance ChangeState will
    /// enter.
    /// </summary>
    public Transition(Predicate<T> condition, IState<T> targetState)
    {
        this.m_CheckCondition = condition;
        this.m_TargetState = targetState;
    }

    public IState<T> TargetState
    {
        get { return this.m_TargetState; }
    }

    public bool Check(T t)
    {
        return this.m_CheckCondition.Invoke(t); // 条件检查
    }
}

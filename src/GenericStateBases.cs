/*
 * Base classes for generic states that a StateMachine<T> runs. StateBase only records its owner on
 * OnEnter, and its other hooks are empty for subclasses to override. StateCheckBase also asks its
 * owner, on each update, for the transitions registered under its StateType. The first transition
 * whose predicate holds switches the owner's state and skips OnExecute for that update; otherwise
 * OnExecute runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 代码框架----状态机类
/// 可扩展，实现不同的类型，如动态链接库状态机（状态封装和实现在动态链接库中）、C#类（与引擎逻辑代码耦合的状态机）
/// </summary>
/// 

public class StateBase<T> : IState<T>
{
    #region 属性变量

    protected T m_Owner; // 对象实例

	#endregion

    #region 事件函数

    public virtual void OnEnter(T t)
    {
        m_Owner = t;
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnUpdate(float deltaTime)
    {
    }

	#endregion
}

public class StateCheckBase<T, TEnum> : IState<T> where T : IStateCheck<T, TEnum>
{
    #region 属性变量

    protected T m_Owner;
    public virtual TEnum StateType { get; set; }

	#endregion

    #region 事件函数

    public virtual void OnEnter(T t)
    {
        m_Owner = t;
    }

    public virtual void OnUpdate(float deltaTime)
    {
        // 优先执行转换，如果没有状态转换，则执行当前状态逻辑
        if (CheckTransition())
        {
            return;
        }
        OnExecute();
    }

    protected virtual void OnExecute()
    {
    }

    /// <summary>
    /// List order is priority: once a transition matches, later ones are not checked, and a null
    /// list means no transitions for this state type.
    /// </summary>
    protected virtual bool CheckTransition()
    {
        List<Transition<T>> transList = m_Owner.GetTransList(StateType);
        if (transList == null)
        {
            return false;
        }

        for (int i = 0, length = transList.Count; i < length; i++)
        {
            Transition<T> trans = transList[i]; // 用变量来表示状态转换，提高可读性
            if (trans.Check(m_Owner))
            {
                m_Owner.ChangeState(trans.TargetState);
                return true;
            }
        }
        return false;
    }

    public virtual void OnExit()
    {
    }

	#endregion
}

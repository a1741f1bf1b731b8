/*
 * Base for move states: Init binds the owning behavior and state key, Enter zeroes _timing, and
 * Update adds deltaTime. _timing is therefore the seconds spent in the state since Enter.
 */
using UnityEngine;

/// <summary>
/// 移动状态基类
/// </summary>
public class MoveStateBase
{
    public MoveState MoveState;

    /// <summary>
    /// 计时器
    /// </summary>
    protected float _timing;

    /// <summary>
    /// 移动器
    /// </summary>
    protected MoveBehaviorBase _moveBehavior;

    public virtual void Init(MoveBehaviorBase moveBehavior, MoveState moveState)
    {
        _moveBehavior = moveBehavior;
        MoveState = moveState;
        _timing = 0;
    }
    public virtual void Enter()
    {
        _timing = 0;
    }

    public virtual void Update()
    {
        _timing += UnityEngine.Time.deltaTime;
    }
    public virtual void End()
    {
    }
}

/*
 * While active, each Update advances the move through MoveBehaviorBase.Moving and keeps the Moving
 * animation on layer 1. It replays that animation when it isn't current and no skill runs, for
 * example after a skill ends.
 */
using UnityEngine;

/// <summary>
/// 运动中
/// </summary>
public class MovingState : MoveStateBase
{
    private AnimatorStateInfo _info;

    public override void Enter()
    {
        base.Enter();
        // Entering during a skill plays nothing; Update starts the animation once the skill ends.
        if (_moveBehavior.PlayAnimWhenMove && !_moveBehavior.Character.UsingSkill())
        {
            _moveBehavior.Character.AnimaCtrl.PlayMovingAnim();
        }
    }
    public override void Update()
    {
        base.Update();
        _moveBehavior.Moving();

        if (_moveBehavior.MoveTo)
        {
            //直线移动到点
        }

        if (_moveBehavior.PlayAnimWhenMove)
        {
            _info = _moveBehavior.Character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(1);
            if (!_info.IsName("Moving") && !_moveBehavior.Character.UsingSkill())
            {
                _moveBehavior.Character.AnimaCtrl.PlayMovingAnim();
            }
        }
    }
    public override void End()
    {
        base.End();

    }
}

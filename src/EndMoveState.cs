/*
 * Stop state: entering halts movement through EndMove. Update counts a sync timer while the
 * character is not using a skill and is neither dying nor initing, and zeroes the timer otherwise.
 */
using UnityEngine;

/// <summary>
/// 结束运动
/// </summary>
public class EndMoveState : MoveStateBase
{
    /// <summary>
    /// 移动同步时机
    /// </summary>
    float _endMoveSyncTiming = 2f;
    public override void Enter()
    {
        base.Enter();
        _moveBehavior.EndMove();
    }
    public override void Update()
    {
        base.Update();

        if (!_moveBehavior.Character.UsingSkill()
            && _moveBehavior.Character.OneCharacterData.CharacterState != CharacterState.Dying
            && _moveBehavior.Character.OneCharacterData.CharacterState != CharacterState.Initing)
        {
            _endMoveSyncTiming += UnityEngine.Time.deltaTime;
            // For SEND characters the timer wraps every 2 seconds. It starts at 2 and Enter does
            // not reset it, so the first eligible frame wraps at once.
            if (_endMoveSyncTiming >= 2f && _moveBehavior.Character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
            {
                _endMoveSyncTiming = 0;
            }
        }
        else
        {
            _endMoveSyncTiming = 0;
        }
    }
    public override void End()
    {
        base.End();

    }
}

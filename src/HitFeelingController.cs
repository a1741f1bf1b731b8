/*
 * Freezes a character's animation for a short hit-stop. Trigger saves the Animator speed and sets
 * it to 0, Update must be called each frame to count elapsed time, and End puts the saved speed
 * back once the duration is reached.
 */
using UnityEngine;

/// <summary>
/// 受击顿帧控制器
/// </summary>
public class HitFeelingController
{
    /// <summary>
    /// 角色
    /// </summary>
    CharacterBase _character;
    /// <summary>
    /// 持续时间
    /// </summary>
    float _duration;
    /// <summary>
    /// 是否触发
    /// </summary>
    bool _trigger;
    /// <summary>
    /// 计时器
    /// </summary>
    float _timing;
    /// <summary>
    /// 旧的速度
    /// </summary>
    float _oldSpeed;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="character"></param>
    public void Init(CharacterBase character)
    {
        _character = character;
        End();
    }

    /// <summary>
    /// 触发
    /// </summary>
    public void Trigger(float duration)
    {
        // A second trigger during a freeze is ignored, so it neither stacks nor extends the
        // duration.
        if (_trigger)
        {
            return;
        }
        _duration = duration;
        _trigger = true;
        _timing = 0f;
        _oldSpeed = _character.AnimaCtrl.Animator.speed;
        _character.AnimaCtrl.Animator.speed = 0f;
    }

    public void Update()
    {
        if (_trigger)
        {
            _timing += Time.deltaTime;
            if (_timing >= _duration)
            {
                End();
            }
        }
    }

    public void End()
    {
        if (!_trigger)
        {
            return;
        }
        // The saved speed is restored only if the speed is still 0, so a speed set by other code
        // during the freeze is kept.
        if (_character.AnimaCtrl.Animator.speed == 0f)
        {
            _character.AnimaCtrl.Animator.speed = _oldSpeed;
        }
        _trigger = false;
        _timing = 0f;
    }
}

/*
 * Pushes a hit character along x for a skill's hit-back, then holds it in place. Trigger works out
 * the final x from the skill's offset and from a cap measured from the attacker. It then sets a
 * start speed and a constant deceleration that bring the character to rest over that distance.
 * Each frame, Update lets the base class advance _timing, and HitBackLogic moves the character
 * until _timing reaches _hitBackTime, then waits HitBackStandTime before End(true). When there is
 * nothing to move, _StopHitBackMove places the character at the final x and sets _timing so that
 * only the stand phase runs.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 被击退
/// </summary>
public class HitBackBehavior : HitBehaviorBase
{
    /// <summary>
    /// 停顿类型
    /// </summary>
    public enum HitBackType
    {
        /// <summary>
        /// 击退移动
        /// </summary>
        HitBackMoving,
        /// <summary>
        /// 击退停顿
        /// </summary>
        HitBackStand,
    }
    /// <summary>
    /// 击退移动的时间
    /// </summary>
    float _hitBackTime = 0f;

    // -------------------------------- 新击退移动 start
    /// <summary>
    /// 默认击退速度
    /// </summary>
    float _hitBackSpeed = 100f;
    /// <summary>
    /// 击退距离
    /// </summary>
    float _hitBackDistance = 1f;
    /// <summary>
    /// 最终击退的位置
    /// </summary>
    float _finalHitPosX = 1f;
    /// <summary>
    /// 加速度
    /// </summary>
    float _acc = -10f;
    // -------------------------------- 新击退移动 end

    /// <summary>
    /// 击退类型
    /// </summary>
    HitBackType _hitBackType;

    /// <summary>
    /// True when the start speed computed in Trigger is non-negative; HitBackLogic uses it to pick
    /// which way the speed moves toward zero.
    /// </summary>
    bool Zheng;

    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Reset()
    {
        base.Reset();
        _hitBackTime = 0f;
        // Each trigger starts in the moving phase with a zero move time, which _StopHitBackMove
        // relies on to skip straight to the stand phase.
        _hitBehaviorType = HitBehaviorType.HitBackBehavior;
        _hitBackType = HitBackType.HitBackMoving;
    }

    public override bool CanTrigger(SkillCompController skillCompCtrl)
    {
        if (skillCompCtrl == null ||
            skillCompCtrl.Data == null)
        {
            return false;
        }
        // A skill with neither a hit-back offset nor a stand time gives this behaviour nothing to
        // do, so it is not triggered.
        if (skillCompCtrl.Data.HitBackOffset == 0f &&
            skillCompCtrl.Data.HitBackStandTime == 0f)
        {
            return false;
        }
        return true;
    }

    public override bool Trigger(int attackUserId, int characterId, SkillCompController skillCompCtrl, bool isSrcChar = true)
    {
        // 击中的时候，也可能马上死亡，做一次保护，马上结束这次击飞行为
        if (!base.Trigger(attackUserId, characterId, skillCompCtrl, isSrcChar))
        {
            // A failed base setup ends the behaviour with autoEnd false and reports failure to the
            // caller.
            End(false);
            return false;
        }

        _character.CurActionType = ActionType.BeHitBack;

        // Both positions are read before any movement, so the cap is measured from where the
        // attacker stood at the hit; with no attacker the character itself is the origin.
        float oldAttackCharacterPosX = _attackCharacter != null ? _attackCharacter.GetPlanePosition2D().x : _character.GetPlanePosition2D().x;
        float oldCharacterPosX = _character.GetPlanePosition2D().x;
        // totalOffsetX is where the full HitBackOffset would take the character along the hit
        // direction; curPosOffset is the farthest allowed point, HitBackMaxOffset beyond the
        // attacker.
        float totalOffsetX = oldCharacterPosX + _hitDir * skillCompCtrl.Data.HitBackOffset;
        float curPosOffset = oldAttackCharacterPosX + _hitDir * skillCompCtrl.Data.HitBackMaxOffset;

        // Outside the 99 case, every branch below clamps curPosOffset into the span between the
        // current x and totalOffsetX. Example: character at 2, attacker at 0, direction 1, offset
        // 3, max offset 4 gives totalOffsetX 5 and cap 4, so the final x is 4; with max offset 1
        // the cap is 1, below the current x, so the character stays at 2.
        _finalHitPosX = oldCharacterPosX;
        // 绝对退后，直接赋值
        if (Mathf.Abs(skillCompCtrl.Data.HitBackMaxOffset) == 99f)
        {
            _finalHitPosX = totalOffsetX;
        }
        else if (skillCompCtrl.Data.HitBackOffset > 0f)
        {
            if (_hitDir > 0)
            {
                if (curPosOffset < oldCharacterPosX)
                    _finalHitPosX = oldCharacterPosX;
                else if (curPosOffset < totalOffsetX)
                    _finalHitPosX = curPosOffset;
                else
                    _finalHitPosX = totalOffsetX;
            }
            else
            {
                if (curPosOffset < totalOffsetX)
                    _finalHitPosX = totalOffsetX;
                else if (curPosOffset < oldCharacterPosX)
                    _finalHitPosX = curPosOffset;
                else
                    _finalHitPosX = oldCharacterPosX;
            }
        }
        else
        {
            if (_hitDir > 0)
            {
                if (curPosOffset < totalOffsetX)
                    _finalHitPosX = totalOffsetX;
                else if (curPosOffset < oldCharacterPosX)
                    _finalHitPosX = curPosOffset;
                else
                    _finalHitPosX = oldCharacterPosX;
            }
            else
            {
                if (curPosOffset < oldCharacterPosX)
                    _finalHitPosX = oldCharacterPosX;
                else if (curPosOffset < totalOffsetX)
                    _finalHitPosX = curPosOffset;
                else
                    _finalHitPosX = totalOffsetX;
            }
        }
        // 击退数据为0，则不取触发击退行为
        if (Mathf.Abs(_finalHitPosX - oldCharacterPosX) <= float.Epsilon || skillCompCtrl.Data.HitBackTime == 0f)
        {
            // The character is placed at _finalHitPosX at once (also when HitBackTime is 0 but a
            // distance remains), and the stand phase still follows.
            _StopHitBackMove();
            return true;
        }

        // Start speed and deceleration are chosen so the speed reaches zero after the clamped
        // distance: a = -v0²/(2d) and t = |v0/a| = 2d/|v0|. Example: offset 2 and time 0.5 give v0
        // = 8; a distance of 2 gives a = -16 and t = 0.5, while a distance clamped to 1 gives a =
        // -32 and t = 0.25.
        _hitBackSpeed = 2f * skillCompCtrl.Data.HitBackOffset / skillCompCtrl.Data.HitBackTime; // 4、 V0 = 2s / t
        _hitBackDistance = Mathf.Abs(_finalHitPosX - oldCharacterPosX);
        // 速度统一改为 速度正值运动，加速度负值运动
        _acc = -_hitBackSpeed * _hitBackSpeed / (2.0f * _hitBackDistance);
        _hitBackTime = Mathf.Abs(_hitBackSpeed / _acc);
        // A negative HitBackOffset gives a negative start speed, which HitBackLogic then raises
        // toward zero instead of lowering it.
        if (_hitBackSpeed < 0f)
        {
            Zheng = false;
        }
        else
        {
            Zheng = true;
        }

        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        // Running tweens and the move state are stopped so they do not compete with the per-frame
        // hit-back movement.
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);
        return true;
    }

    public override void TriggerAnim()
    {
        base.TriggerAnim();
        _character.AnimaCtrl.PlayBeAttackAnim();
    }

    public override void Update()
    {
        // Returning before base.Update freezes _timing, so both phases are paused rather than
        // shortened while the body is fixed.
        if (_character.FixedBody)
        {
            return;
        }
        // 如果死亡，则不再计算击退
        if (_character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            // A dying character is neither moved nor timed, so the behaviour does not end itself
            // from here.
            return;
        }

        base.Update();
        // 击退位移逻辑
        HitBackLogic();
    }

    /// <summary>
    /// 停止位移
    /// </summary>
    void _StopHitBackMove()
    {
        // Setting _timing to the moving time ends the moving phase on the next HitBackLogic call,
        // leaving only the HitBackStandTime wait.
        _timing = _hitBackTime;
        var curPos = this._character.transform.position;
        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);
        // Only x is changed; y and z keep their current values.
        _character.transform.position = new Vector3(_finalHitPosX, curPos.y, curPos.z);
    }

    /// <summary>
    /// 击退逻辑
    /// </summary>
    void HitBackLogic()
    {
        if (_enable)
        {
            if (_hitBackType == HitBackType.HitBackMoving)
            {
                // The switch to standing happens on a frame with no movement; the stand wait uses
                // the same _timing, so the whole behaviour lasts _hitBackTime plus
                // HitBackStandTime.
                if (_timing >= _hitBackTime)
                {
                    _hitBackType = HitBackBehavior.HitBackType.HitBackStand;
                }
                else
                {
                    if (Zheng)
                    {
                        // The speed moves toward zero by |acc| per second and is clamped at zero,
                        // so the character never slides back toward the attacker.
                        _hitBackSpeed = _hitBackSpeed + _acc * Time.deltaTime;
                        if (_hitBackSpeed < 0f)
                        {
                            _hitBackSpeed = 0f;
                        }
                    }
                    else
                    {
                        _hitBackSpeed = _hitBackSpeed - _acc * Time.deltaTime;
                        if (_hitBackSpeed > 0f)
                        {
                            _hitBackSpeed = 0f;
                        }
                    }

                    // The speed's sign times _hitDir gives the direction along world x.
                    _character.transform.position += new Vector3(_hitBackSpeed * Time.deltaTime * _hitDir, 0f, 0f);
                }
            }
            else if (_hitBackType == HitBackType.HitBackStand)
            {
                // The stand phase ends once the total time passes the moving time plus the skill's
                // stand time, and End(true) marks an automatic end.
                if (_timing >= _hitBackTime + _skillCompCtrl.Data.HitBackStandTime)
                {
                    End(true);
                }
            }
        }
    }

    public override void End(bool autoEnd)
    {
        base.End(autoEnd);
    }
}

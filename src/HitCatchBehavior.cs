/*
 * Puts a character into a caught state. Trigger runs the shared setup, stops any tween and
 * movement, and turns off the Y position and scale limits so the character can be placed freely
 * while held. End turns off gravity and restores both limits before the shared end. It can always
 * be triggered and has no per-frame logic of its own.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 被抓取
/// </summary>
public class HitCatchBehavior : HitBehaviorBase
{
    public override void Reset()
    {
        base.Reset();
        _hitBehaviorType = HitBehaviorType.HitCatchBehavior;
    }

    public override bool CanTrigger(SkillCompController skillCompCtrl)
    {
        return true;
    }

    public override bool Trigger(int attackUserId, int characterId, SkillCompController skillCompCtrl, bool isSrcChar = true)
    {
        // 击中的时候，也可能马上死亡，做一次保护，马上结束这次被抓捕的行为
        if (!base.Trigger(attackUserId, characterId, skillCompCtrl, isSrcChar))
        {
            End(false);
            return false;
        }
        if (_character.MoveCtrl != null)
        {
            _character.MoveCtrl.DOKill();
        }
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove);
        _character.MoveCtrl.NeedLimitPositionY = false;
        _character.MoveCtrl.NeedLimitScale = false;
        return true;
    }

    public override void TriggerAnim()
    {
        base.TriggerAnim();
        _character.AnimaCtrl.PlayBeAttackAnim();
    }

    public override void End(bool autoEnd)
    {
        // Gravity and limits are restored before base.End, which may then notify the character
        // that the hit is over.
        if (_character.Gravity != null)
        {
            _character.Gravity.enabled = false;
        }
        _character.MoveCtrl.NeedLimitPositionY = true;
        _character.MoveCtrl.NeedLimitScale = true;
        base.End(autoEnd);
    }
}

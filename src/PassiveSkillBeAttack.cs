/*
 * Base class for passive skills rolled when the owner is hit. Init tags the BeAttack trigger type,
 * and Trigger performs the percentage roll that subclasses call before changing the incoming
 * damage.
 */
using System;
using PG;
using UnityEngine;

/// <summary>
/// 被击触发
/// </summary>
public class PassiveSkillBeAttack : PassiveSkillBase
{
    public PassiveSkillBeAttack():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillTriggerType = PassiveSkillTriggerType.BeAttack;
    }

    /// <summary>
    /// 被击触发
    /// </summary>
    /// <param name="attackCharacter">攻击者</param>
    /// <param name="damage">引用伤害值，可改变</param>
    /// <returns>触发成功返回true</returns>
    public virtual bool Trigger(CharacterBase attackCharacter, ref float damage, int deltaProb = 0)
    {
        // Succeeds when a 0 to 99 roll is below probability plus deltaProb, with the sum clamped
        // at 0; a sum of 100 or more always succeeds.
        if (UnityEngine.Random.Range(0, 100) >= Mathf.Max(0, _probability + deltaProb))
        {
            return false;
        }

        _using = true;
        return true;
    }
}

/*
 * Base class for passive skills rolled when the owner attacks. Init tags the skill with the Attack
 * trigger type, and Trigger makes the percentage roll that each subclass calls first.
 */
using System;
using PG;
using UnityEngine;

public class PassiveSkillAttack:PassiveSkillBase
{
    public PassiveSkillAttack():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillTriggerType = PassiveSkillTriggerType.Attack;
    }
    /// <summary>
    /// 攻击触发
    /// </summary>
    /// <param name="defenceCharacter">受击者</param>
    /// <param name="attackDamage">引用伤害值，可改变</param>
    /// <returns>触发成功返回true</returns>
    public virtual bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        // Random.Range with int arguments yields 0 to 99. The roll succeeds when it is below
        // probability plus deltaProb, with the sum clamped at 0; e.g. 30 and -10 succeed on rolls
        // 0 to 19.
        if(UnityEngine.Random.Range(0, 100) >= Mathf.Max(0, _probability + deltaProb))
        {
            return false;
        }

        _using = true;
        return true;
    }
}

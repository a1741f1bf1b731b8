/*
 * Attack passive that, after a roll made without the caller's deltaProb, poisons the defender with
 * a BuffPoison built from the third parameter.
 */
using PG;
using UnityEngine;

/// <summary>
/// 下毒
/// </summary>
public class PassiveSkillPoison : PassiveSkillAttack
{
    private int _temp;

    public PassiveSkillPoison()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Poison;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage, 0))
        {
            return false;
        }

        // With fewer than three parameters it logs an error and returns false even though the roll
        // succeeded.
        if (_params.Length <= 2)
        {
            PGDebug.LogError("参数错误");
            return false;
        }

        BuffParamBase buffPoisonParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffPoison, _params[2]);
        // The attacker is passed as the buff's source, and End then closes this trigger.
        defenceCharacter.AddBuff(BuffType.BuffPoison, buffPoisonParam, true, 2, this._manager.Character);

        _using = true;
        End();
        return true;
    }
}

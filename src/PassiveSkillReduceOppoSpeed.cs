/*
 * Attack passive that, after a roll made without the caller's deltaProb, slows the defender with a
 * BuffReduceSpeed built from the third parameter.
 */
using PG;
using UnityEngine;

/// <summary>
/// 使对方减速
/// </summary>
public class PassiveSkillReduceOppoSpeed : PassiveSkillAttack
{
    private int _temp;

    public PassiveSkillReduceOppoSpeed()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.ReduceOppoSpeed;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage, 0))
        {
            return false;
        }

        // With fewer than three parameters it logs an error and returns false, leaving the roll's
        // success unused for this hit.
        if (_params.Length <= 2)
        {
            PGDebug.LogError("参数错误");
            return false;
        }

        BuffParamBase buffReduceSpeedParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffReduceSpeed, _params[2]);
        // The slow goes on the defender with the attacker as its source, and End then closes this
        // trigger.
        defenceCharacter.AddBuff(BuffType.BuffReduceSpeed, buffReduceSpeedParam, true, 2, this._manager.Character);

        _using = true;
        End();
        return true;
    }
}

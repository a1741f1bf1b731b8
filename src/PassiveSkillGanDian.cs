/*
 * Attack passive that, after a roll made without the caller's deltaProb, puts a BuffGanDian built
 * from the third parameter on the defender.
 */
using PG;
using UnityEngine;

/// <summary>
/// 赶电
/// </summary>
public class PassiveSkillGanDian : PassiveSkillAttack
{
    private int _temp;

    public PassiveSkillGanDian():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.GanDian;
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

        BuffParamBase buffDungeonParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffGanDian, _params[2]);
        // The defender gets the buff with the attacker as its source, and End then closes this
        // trigger.
        defenceCharacter.AddBuff(BuffType.BuffGanDian, buffDungeonParam, true, 2, this._manager.Character);

        _using = true;
        End();
        return true;
    }
}

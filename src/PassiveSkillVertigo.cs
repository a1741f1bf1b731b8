/*
 * Attack passive that, after a roll made without the caller's deltaProb, stuns the defender with a
 * BuffVertigo built from the third parameter.
 */
using PG;
using UnityEngine;

/// <summary>
/// 眩晕
/// </summary>
public class PassiveSkillVertigo : PassiveSkillAttack
{
    private int _temp;

    public PassiveSkillVertigo()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Vertigo;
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

        BuffParamBase buffVertigoParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffVertigo, _params[2]);
        // Passes 1 as the fourth AddBuff argument, where the other on-hit buffs in these passives
        // pass 2, with the attacker as source.
        defenceCharacter.AddBuff(BuffType.BuffVertigo, buffVertigoParam, true, 1, this._manager.Character);

        _using = true;
        End();
        return true;
    }
}

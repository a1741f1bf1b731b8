/*
 * Attack passive that rescales outgoing damage when the attacker faces the same way as the
 * defender, after the base roll made without any deltaProb.
 */
using PG;
using UnityEngine;

public class PassiveSkillBackstab:PassiveSkillAttack
{
    public PassiveSkillBackstab():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Backstab;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage, 0))
        {
            return false;
        }

        // An equal Flipped value means both face one direction. Damage becomes rate percent of
        // itself, so rate 150 turns 100 into 150. A successful roll with opposite facing still
        // returns false.
        if(_manager.Character.Flipped == defenceCharacter.Flipped)
        {
            attackDamage = attackDamage * ((float)_rate / 100);
            _using = true;
            End();
            return true;
        }

        return false;
    }
}

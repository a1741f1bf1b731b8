/*
 * Block passive that may cut incoming damage when the owner is hit. Card data raises its base
 * chance and rate at Init.
 */
using PG;
using UnityEngine;

public class PassiveSkillBlock:PassiveSkillBeAttack
{
    public PassiveSkillBlock():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Block;
        if (_cardData != null)
        {
            _probability = _probability + _cardData.BlockBasePriority;
            _rate = _rate + _cardData.BlockBaseRate;
        }
    }

    public override bool Trigger(CharacterBase attackCharacter, ref float damage, int deltaProb = 0)
    {
        // The caller's deltaProb is replaced by the owner's BlockValue minus the attacker's
        // Counter; e.g. 20 minus 5 adds 15 points to the chance.
        deltaProb = _manager.Character.CharacterUnit.BlockValue - attackCharacter.CharacterUnit.Counter;

        if (!base.Trigger(attackCharacter, ref damage, deltaProb))
        {
            return false;
        }

        // The reduction is rate plus Block percent, and at least 10% of the damage is always kept.
        // For example, 30 plus 20 leaves half the damage, while 95 plus 10 leaves a tenth.
        damage = damage * Mathf.Max(0.1f, 1 - (this._rate + this._manager.Character.CharacterUnit.Block) * 0.01f);
        _using = true;
        End();
        return true;
    }
}

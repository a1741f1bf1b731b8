/*
 * Attack passive that, after a roll made without the caller's deltaProb, heals the owner by rate
 * percent of the damage dealt, capped at maximum health.
 */
using PG;
using UnityEngine;

/// <summary>
/// 吸血
/// </summary>
public class PassiveSkillVampire : PassiveSkillAttack
{
    private long _temp;
    private long _temp2;

    public PassiveSkillVampire():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Vampire;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage, 0))
        {
            return false;
        }

        // The heal is the absolute share of the damage, truncated to int. For example, damage 200
        // at rate 15 heals 30, and 990 of 1000 health plus 30 is capped at 1000.
        _temp = (int)Mathf.Abs(attackDamage * ((float)_rate / 100));

        _temp2 = _temp + _manager.Character.CharacterUnit.CurHealth;
        if (_temp2 > _manager.Character.CharacterUnit.MaxHealth)
        {
            _temp2 = _manager.Character.CharacterUnit.MaxHealth;
        }

        // Both the new health total and the heal amount are passed to UpdateHealth, while the
        // damage value itself is left unchanged.
        _manager.Character.UpdateHealth(_temp2, _temp, null, false, (int)DamageType.直接伤害, 1f, false, null, true);
        _using = true;
        End();
        return true;
    }
}

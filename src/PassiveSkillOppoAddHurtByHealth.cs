/*
 * Attack passive that raises damage against defenders at or below a health-percentage threshold
 * and shows a looping effect on such targets when damage lands. Init reads the threshold from the
 * third parameter and marks the skill in use straight away. Trigger does not call End afterwards.
 */
using PG;
using UnityEngine;

public class PassiveSkillOppoAddHurtByHealth : PassiveSkillAttack
{
    /// <summary>
    /// Health threshold in percent. It stays 0 when the parameter is missing or not numeric, and
    /// then only targets at zero health or below qualify.
    /// </summary>
    private int _edge;
    public PassiveSkillOppoAddHurtByHealth()
        : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        this._passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        this._passiveSkillType = PassiveSkillType.OppoAddHurtByHealth;

        if (_params.Length >= 3)
        {
            int.TryParse(_params[2], out _edge);
        }

        _using = true;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        if (!base.Trigger(defenceCharacter, ref attackDamage, 0))
        {
            return false;
        }

        // A health ratio above the threshold rejects the bonus. For example, with edge 30, a
        // target at 250 of 1000 health passes, and rate 50 turns damage 100 into 150.
        if ((float)defenceCharacter.CharacterUnit.CurHealth / defenceCharacter.CharacterUnit.MaxHealth > (float)_edge / 100)
        {
            return false;
        }

        attackDamage = attackDamage * (1 + (float)_rate / 100);

        _using = true;

        return true;
    }

    public override void OnAttackToDamge(Vector3 damagePoint, CharacterBase damageCharacter)
    {
        base.OnAttackToDamge(damagePoint, damageCharacter);
        // Runs the same threshold test as Trigger when damage is delivered; the effect plays only
        // when a looping effect is registered for this skill type.
        if ((float)damageCharacter.CharacterUnit.CurHealth / damageCharacter.CharacterUnit.MaxHealth <= (float)_edge / 100)
        {
            if (Common.LoopPassiveSkillFxs.ContainsKey(PassiveSkillType.OppoAddHurtByHealth))
            {
                CreateFxEffect(Common.LoopPassiveSkillFxs[PassiveSkillType.OppoAddHurtByHealth], damageCharacter, damagePoint, Vector3.zero, false);
            }
        }
    }
}

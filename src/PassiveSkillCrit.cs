/*
 * Critical-hit passive rolled on attack. The chance shifts by the attacker's Crit minus the
 * defender's CritRes, and the damage is multiplied. Optional parameters add a buff to the attacker
 * or the defender, depending on whether the buff is a gain.
 */
using PG;
using UnityEngine;

public class PassiveSkillCrit : PassiveSkillAttack
{
    /// <summary>
    /// Buff type parsed from the third parameter on each successful trigger; it is 0 until then.
    /// </summary>
    private int _buffTypeInt;

    public PassiveSkillCrit():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillType = PassiveSkillType.Crit;
        _buffTypeInt = 0;

        if (_cardData != null)
        {
            _probability = _probability + _cardData.CritBasePriority;
            _rate = _rate + _cardData.CritBaseRate;
        }
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        deltaProb = _manager.Character.CharacterUnit.Crit - defenceCharacter.CharacterUnit.CritRes;

        if (!base.Trigger(defenceCharacter, ref attackDamage, deltaProb))
        {
            return false;
        }

        // The extra multiplier is never below 1.25, so a crit deals at least 2.25 times the
        // damage; e.g. rate 100 and reallyCritDmg 50 give 1 + 1.5 = 2.5 times.
        int reallyCritDmg = _manager.Character.CharacterUnit.CritDmg - defenceCharacter.CharacterUnit.CritDmgCut;
        attackDamage = attackDamage *  (1 + Mathf.Max(1.25f, (_rate + reallyCritDmg) * 0.01f));

        // Needs at least four parameters with a numeric third one; the fourth is the buff's
        // parameter string.
        if (_params.Length > 3 && int.TryParse(_params[2], out _buffTypeInt))
        {
            BuffParamBase buffPara = BuffFactory.Instance.CreateBuffParam((BuffType)_buffTypeInt, _params[3]);
            // Gain buffs go on the attacker and all others on the defender, with the attacker as
            // the source in both cases.
            if (buffPara.GainBuff)
            {
                _manager.Character.AddBuff((BuffType)_buffTypeInt, buffPara, true, 2, this._manager.Character);
            }
            else
            {
                defenceCharacter.AddBuff((BuffType)_buffTypeInt, buffPara, true, 2, this._manager.Character);
            }
        }

        _using = true;
        End();
        return true;
    }
}

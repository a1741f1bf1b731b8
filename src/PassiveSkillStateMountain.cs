/*
 * State passive that, when triggered, sets the owner's ForceLandingValue to the character data's
 * base value plus an amount from the third parameter.
 */
using PG;
using UnityEngine;

/// <summary>
/// 太山压顶
/// </summary>
public class PassiveSkillStateMountain : PassiveSkillState
{
    private int _addForceLandingValue;
    
    public PassiveSkillStateMountain() : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = PassiveSkillType.Moutain;

        if (_params.Length >= 3)
        {
            int.TryParse(_params[2], out _addForceLandingValue);
        }
    }

    public override void Trigger()
    {
        base.Trigger();

        // Resetting to the base value first keeps repeated triggers from accumulating; a missing
        // or non-numeric parameter adds 0.
        _manager.Character.CharacterUnit.ForceLandingValue = _manager.Character.CharacterData.ForceLandingValue;
        _manager.Character.CharacterUnit.ForceLandingValue += _addForceLandingValue;
    }
}

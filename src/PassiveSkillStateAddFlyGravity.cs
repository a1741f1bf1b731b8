/*
 * State passive that sets the owner's AddFlyGravity from an optional third parameter field when
 * triggered.
 */
using UnityEngine;

/// <summary>
/// 添加下落时下落速度
/// </summary>
public class PassiveSkillStateAddFlyGravity : PassiveSkillState
{
    //下落速度
    float _addFlyGravity;

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = global::PassiveSkillType.AddFlyGravity;

        // With no third field, or one that fails to parse, the value stays 0, and Trigger then
        // sets 0.
        if (_params.Length >= 3)
        {
            float.TryParse(_params[2], out _addFlyGravity);
        }
    }

    public override void Trigger()
    {
        base.Trigger();

        // Assigns rather than adds, replacing any earlier value.
        _manager.Character.CharacterUnit.AddFlyGravity = _addFlyGravity;
    }
}

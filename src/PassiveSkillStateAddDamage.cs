/*
 * State passive that adds rate percent to the owner's DmgAddRate on trigger. Rate 20 adds 0.2,
 * which raises the multiplier in CharacterNetWorkController.Damage.
 */
using UnityEngine;

/// <summary>
/// 提高攻击对方伤害
/// </summary>
public class PassiveSkillStateAddDamage : PassiveSkillState
{
    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = global::PassiveSkillType.AddDamage;
    }

    /// <summary>
    /// 提高攻击对方伤害
    /// </summary>
    public override void Trigger()
    {
        base.Trigger();

        _manager.Character.CharacterUnit.DmgAddRate += _rate/100f;
    }
}

/*
 * State passive that multiplies the owner's defence by 1 + rate/100 on trigger, but only while a
 * fight mode exists.
 */
using UnityEngine;

/// <summary>
/// 提高防御力[防御力=防御力+防御力*X%]
/// </summary>
public class PassiveSkillStateAddDefence : PassiveSkillState
{
    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = global::PassiveSkillType.AddDefence;
    }

    /// <summary>
    /// 提高防御力[防御力=防御力+防御力*X%]
    /// </summary>
    public override void Trigger()
    {
        // Defence 150 with rate 10 becomes 165. Each trigger compounds on the current value, and
        // fractions are truncated.
        base.Trigger();

        //扩大防御力
        if (FightManager.Instance.CurFightMode != null)
            _manager.Character.CharacterUnit.Defence = (int)(_manager.Character.CharacterUnit.Defence * (1f + _rate / 100f));
    }
}

/*
 * State passive that raises the owner's base attack by rate percent when triggered. During a fight
 * it then refreshes the effective attack from that base through the fight mode.
 */
using UnityEngine;

/// <summary>
/// 提高攻击力[攻击力=攻击力+攻击力*X%]
/// </summary>
public class PassiveSkillStateAddAttack : PassiveSkillState
{
    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = global::PassiveSkillType.AddAttack;

    }

    /// <summary>
    /// 提高攻击力[攻击力=攻击力+攻击力*X%]
    /// </summary>
    public override void Trigger()
    {
        // Each call multiplies again, truncating to int: OldAttack 200 with rate 15 becomes 230,
        // and a second trigger gives 264.
        base.Trigger();

        //扩大攻击力
        _manager.Character.CharacterUnit.OldAttack = (int)(_manager.Character.CharacterUnit.OldAttack * (1f + _rate / 100f));

        //同步战斗中的真实攻击力
        if (FightManager.Instance.CurFightMode != null)
            _manager.Character.CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(_manager.Character, _manager.Character.CharacterUnit.OldAttack);
    }
}

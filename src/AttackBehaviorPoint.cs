/*
 * In one pass, hits the characters that the attacker's attack point controller returns for the
 * point id in AttackBehaviorParam and the skill's target type, aiming each hit at the target's
 * middle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 攻击点攻击表现逻辑行为
/// </summary>
public class AttackBehaviorPoint : AttackBehaviorBase
{

  public AttackBehaviorPoint()
  {

  }

  public override void Trigger()
  {
    base.Trigger();

    CharacterBase attackChar = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
    List<CharacterBase> chars = attackChar.AttackPointCtrl.GetHitCharacters(int.Parse(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorParam)
      , CharacterManager.Instance.AllCharacters, (EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType);

    if(chars != null && chars.Count != 0)
    {
      for(int i=0; i<chars.Count; i++)
      {
        Vector3 pos = chars[i].GetMiddlePosition();
        attackChar.Attack(chars[i], _tranBehavior.SkillCompCtrl, pos);
      }

    }
    // End runs even when no character is returned.
    End();
  }
}

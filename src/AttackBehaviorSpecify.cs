/*
 * Hits a preselected set of targets chosen by AttackBehaviorParam, then ends within the same
 * Trigger call. Only value 0 is defined, which selects the skill controller's
 * FinallyCatchCharList. Any other value logs an error, yields null and hits nothing.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;

public class AttackBehaviorSpecify : AttackBehaviorBase, ICloneable
{

  /// <summary>
  /// 指定目标类型
  /// </summary>
  private SpecifyTargetType m_SpecifyType;

  /// <summary>
  /// 指定目标类型枚举
  /// </summary>
  private enum SpecifyTargetType
  {
    Catching = 0, //抓住的目标
  }

  public AttackBehaviorSpecify()
  {

  }

  public override void Trigger()
  {
    base.Trigger();

    m_SpecifyType = (SpecifyTargetType)int.Parse(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorParam);

    List<CharacterBase> specifyTargets = _GetSpecifyTargetsList(m_SpecifyType);
    if (specifyTargets != null)
    {
      // The count is read once before the loop starts.
      for (int i = 0, length = specifyTargets.Count; i < length; ++i)
      {
        HitCallback(specifyTargets[i]);
      }
    }

    End();
  }

  private List<CharacterBase> _GetSpecifyTargetsList(SpecifyTargetType specifyType)
  {
    List<CharacterBase> retList = null;
    switch (specifyType)
    {
      case SpecifyTargetType.Catching:
        retList = _character.SkillCtrl.FinallyCatchCharList;
        break;
      default:
        PGDebug.LogError("没有这种指定目标类型");
        break;
    }
    return retList;
  }

  public void HitCallback(CharacterBase character)
  {
    Vector3 _pos;
    // The target's middle is moved toward LastSkillColPos by HitEffectPosParam, as in the collider
    // behavior, but no depth or target type filter is applied here.
    _pos = (_character.ColliderCtrl.LastSkillColPos - character.GetMiddlePosition()) * _tranBehavior.SkillCompCtrl.Data.HitEffectPosParam + character.GetMiddlePosition();
    _character.Attack(character, _tranBehavior.SkillCompCtrl, _pos);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }

  public AttackBehaviorSpecify Clone()
  {
    return (AttackBehaviorSpecify)MemberwiseClone();
  }

}

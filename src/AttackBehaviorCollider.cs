/*
 * Applies a skill's hits to the characters currently in the attacker's collider triggers, filtered
 * by Z depth and target type. Trigger reads a mode from AttackBehaviorParam. Mode 1 hits the
 * current triggers once and ends at once. Any other value leaves the behavior active, and hits
 * then happen only when ColliderLogic is called.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;

public class AttackBehaviorCollider : AttackBehaviorBase ,ICloneable
{
  private int colliderType;

  private CharacterBase _attackChar;

  public AttackBehaviorCollider()
  {

  }

  public override void Trigger()
  {
    base.Trigger();

    _attackChar = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;
    colliderType = int.Parse(_tranBehavior.SkillCompCtrl.Data.AttackBehaviorParam);
    if(colliderType == 1)
    {
      List<CharacterBase> triggers = _attackChar.ColliderCtrl.GetTriggers();
      for(int i=0; i<triggers.Count; i++)
      {
        HitCallback(triggers[i]);
      }
      End();
    }
  }

  public void ColliderLogic()
  {
    List<CharacterBase> triggers = _attackChar.ColliderCtrl.GetTriggers();
    for(int i=0; i<triggers.Count; i++)
    {
      HitCallback(triggers[i]);
    }
  }

  /// <summary>
  /// Targets whose Z differs from the attacker's by more than (AttackBehaviorDepth - 15) / 100 are
  /// skipped; a depth of 45 allows 0.3 units. The hit point starts at the target's middle and moves
  /// toward LastSkillColPos by HitEffectPosParam: 0 keeps the middle, 1 uses the collider position,
  /// and 0.5 lands halfway.
  /// </summary>
  public void HitCallback(CharacterBase character)
  {
    // 判断前后
    if(Mathf.Abs(character.ReallyPosZ - _attackChar.ReallyPosZ) > (_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth-15)/100f)
    {
      return;
    }

    if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType
      , _attackChar.OneCharacterData.SceneCharacterData.CharacterType, character.OneCharacterData.SceneCharacterData.CharacterType))
    {
      Vector3 hitPos = character != null ? character.GetMiddlePosition() : new Vector3(0, 1, 0);
      Vector3 skillHitPos = (_attackChar.ColliderCtrl.LastSkillColPos - hitPos) * _tranBehavior.SkillCompCtrl.Data.HitEffectPosParam + hitPos;
      _attackChar.Attack(character, _tranBehavior.SkillCompCtrl, skillHitPos);
    }
    else
    {

    }
  }

  public override void Update()
  {
    base.Update();

    
  }

  public override void End()
  {
    base.End();

  }

  object ICloneable.Clone()
  {
    return this.Clone();
  }

  public AttackBehaviorCollider Clone()
  {
    // MemberwiseClone is shallow, so the copy shares the attacker and transform behavior
    // references.
    return (AttackBehaviorCollider)this.MemberwiseClone();
  }

}

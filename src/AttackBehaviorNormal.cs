/*
 * Hits every fighting character whose type is included by the skill's target type, either across
 * the whole scene or within a 2D range and Z depth of the attacker. AttackBehaviorParam is
 * "range;last", with range in hundredths of a unit and 0 meaning unlimited. When last is false
 * there is one pass in Trigger followed by End; otherwise a pass runs on each Update while active.
 * The ranged mode records hit targets in _hasTriggers, so each is hit once per trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一般攻击表现逻辑行为
/// </summary>
public class AttackBehaviorNormal : AttackBehaviorBase
{
  private CharacterBase _attackChar;

  private SkillCompData _data;

  private bool _last;

  /// <summary>
  /// 已经触发的Character
  /// </summary>
  private List<CharacterBase> _hasTriggers;

  /// <summary>
  /// 攻击范围
  /// </summary>
  private int _attackRange;

  public AttackBehaviorNormal()
  {

  }

  public override void Trigger()
  {
    base.Trigger();

    _attackChar = _tranBehavior.SkillCompCtrl.SkillCtrl.Character;

    _last = false;

    _data = _tranBehavior.SkillCompCtrl.Data;
    // For example, "250;true" gives a 2.5 unit range with continuous hits, while a lone "0" leaves
    // _last false and hits everything once.
    string[] vals = _data.AttackBehaviorParam.Split(';');
    if (vals != null && vals.Length >= 1)
    {
      _attackRange = int.Parse(vals[0]);
    }
    if (vals != null && vals.Length >= 2)
    {
      _last = bool.Parse(vals[1]);
    }

    _hasTriggers = new List<CharacterBase>();

    if (!_last)
    {
      Logic();
      End();
    }
    else
    {
    
    }
  }

  public override void Update()
  {
    base.Update();

    if(_using && _last)
    {
      Logic();
    }
  }

  public void Logic()
  {
    // This branch does not record targets in _hasTriggers, so with _last set each Update call hits
    // every matching target again.
    if (_attackRange == 0)
    {//无限范围
      foreach (List<CharacterBase> lst in CharacterManager.Instance.AllCharacters.Values)
      {
        for (int i = 0; i < lst.Count; i++)
        {
          if (lst[i].OneCharacterData.CharacterState != CharacterState.Fighting) {
            continue;
          }
          if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType
      , _attackChar.OneCharacterData.SceneCharacterData.CharacterType, lst[i].OneCharacterData.SceneCharacterData.CharacterType))
          {
            Vector3 pos = lst[i].GetMiddlePosition();
            _attackChar.Attack(lst[i], _tranBehavior.SkillCompCtrl, pos);
          }
        }
      }
    }
    else
    {//有限范围
      foreach (List<CharacterBase> lst in CharacterManager.Instance.AllCharacters.Values)
      {
        for (int i = 0; i < lst.Count; i++)
        {
          if (lst[i].OneCharacterData.CharacterState != CharacterState.Fighting)
          {
            continue;
          }
          if (_hasTriggers.Contains(lst[i]))
          { //已经触发过了
            continue;
          }
          if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType
            , _attackChar.OneCharacterData.SceneCharacterData.CharacterType, lst[i].OneCharacterData.SceneCharacterData.CharacterType))
          {
            if(!lst[i].CharacterData.HaveCollider)
            {
              continue;
            }
            //计算Z轴前后位置
            float disZ = Mathf.Abs(_attackChar.ReallyPosZ - lst[i].ReallyPosZ);
            float pp2 = Vector2.Distance(_attackChar.GetPosition2D(), lst[i].GetPosition2D());
            // AttackNormalAllDis skips both distance limits but not the state, type or collider
            // checks. Otherwise a depth of 65 allows a Z gap of 0.5, and a range of 250 allows a
            // 2D distance of 2.5.
            if(GameRunningData.Instance.AttackNormalAllDis || (disZ <= (_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth - 15) / 100f &&
            pp2 <= _attackRange / 100f))
            {
              Vector3 pos = lst[i].GetMiddlePosition();
              _attackChar.Attack(lst[i], _tranBehavior.SkillCompCtrl, pos);
              _hasTriggers.Add(lst[i]);
            }
          }
        }
      }
    }
  }

  public override void End()
  {
    // Clearing the list lets a later Trigger hit the same characters again.
    _hasTriggers = new List<CharacterBase>();

    base.End();
  }
}

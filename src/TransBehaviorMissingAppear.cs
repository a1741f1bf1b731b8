/*
 * Makes the caster vanish for a set time, then reappear beside the nearest character. Trigger
 * plays a smoke effect at the old spot, grants invincibility and ends any fixed body buff. Update
 * waits until _timing reaches _disappearTime. End moves the character, plays the appear effect,
 * turns it toward the target and ends the skill. Both effects are instantiated once and reused.
 */
using System;
using UnityEngine;

public class TransBehaviorMissingAppear : TransBehaviorBase
{
  private float _disappearTime;
  private Vector3 _oldPos;
  private GameObject _missObj;
  private GameObject _appearObj;
  public TransBehaviorMissingAppear()
  {
  }

  public override void Init(SkillCompController compCtrl)
  {
    base.Init(compCtrl);
    // Only the first field is read, as the vanish time in seconds.
    string[] vals = _skillCompCtrl.Data.TransChangeParam.Split(';');
    if(vals != null && vals.Length >= 1)
    {
      _disappearTime = float.Parse(vals[0]);
    }
  }

  public override void Trigger()
  {
    base.Trigger();

    _oldPos = _skillCompCtrl.SkillCtrl.Character.transform.position;

    OnDisappear();
    BuffInvincibleParam param = new BuffInvincibleParam();
    param.DelayTime = 0;
    // Invincibility lasts two seconds longer than the vanish, so 1.5 gives 3.5.
    param.BuffTime = _disappearTime+2;
    _skillCompCtrl.SkillCtrl.Character.AddBuff(BuffType.BuffInvincible, param, true, 1, _skillCompCtrl.SkillCtrl.Character);

    // ShowColor here goes from white at alpha 1 to alpha 0; End later calls it from alpha 0 to
    // 0.3.
    _skillCompCtrl.SkillCtrl.Character.AnimaCtrl.ShowColor(0.3f, 1, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), 0, null, true);

    BuffBase buff = _skillCompCtrl.SkillCtrl.Character.GetBuff(BuffType.BuffFixedBody);
    if(buff != null)  {
      buff.End();
    }
  }

  public override void Update()
  {
    base.Update();
    // base.Update's early return only exits the base method, so the override repeats the check.
    if(!_using)
    {
      return;
    }

    if(_timing >= _disappearTime)
    {
      End();
    }
  }

  public override void End()
  {
    // base.End runs first, which clears _using and ends the component controller and attack
    // behavior before the character moves.
    base.End();

    BuffBase buff = _skillCompCtrl.SkillCtrl.Character.GetBuff(BuffType.BuffFixedBody);
    if (buff != null) {
      buff.End();
    }
    _skillCompCtrl.SkillCtrl.Character.SetHitBehaviorEnd(false);

    // 计算位置
    Vector3 pos = _skillCompCtrl.SkillCtrl.Character.GetPlanePosition();
    CharacterBase targetChar = CharacterManager.Instance.GetNearestCharacter(_skillCompCtrl.SkillCtrl.Character, false);
    if(targetChar != null) {
      // Offsets by 2 units against the target's facing sign: an unflipped target at x 5 puts the
      // caster at x 3, and a flipped one puts it at x 7. With no target, the caster keeps its own
      // plane position.
      pos = targetChar.GetPlanePosition() + (targetChar.Flipped?-1:1)*new Vector3(-2, 0, 0);
    }

    _skillCompCtrl.SkillCtrl.Character.transform.position = pos;

    OnAppear();

    if(targetChar != null) {
      // Sets Flipped to false when the target is to the right (x 5 versus 3 in the example above),
      // and to true otherwise.
      _skillCompCtrl.SkillCtrl.Character.SetCharacterFlipped(targetChar.GetPlanePosition2D().x-_skillCompCtrl.SkillCtrl.Character.GetPlanePosition2D().x > 0?false:true);
    }
    _skillCompCtrl.SkillCtrl.Character.PlayStandAnim();
    _skillCompCtrl.SkillCtrl.Character.AnimaCtrl.ShowColor(0.5f, 1, new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.3f), 0, null, true);

    _skillCompCtrl.SkillCtrl.EndSkill(true);
  }
  /// <summary>
  /// 开始消失
  /// </summary>
  public void OnDisappear()
  {
    if(_missObj == null) {
      _missObj = (GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/$EF_Anim_XiaoShi/EF_Anim_XiaoShi", CacheResType.None));
    }
    if(_missObj != null) {
      _missObj.SetActive(true);
      Animator anim = _missObj.GetComponent<Animator>();
      if (anim != null) {
        anim.transform.parent = _skillCompCtrl.SkillCtrl.Character.transform;
        anim.transform.localEulerAngles = Vector3.zero;
        // Placed in world space at the position saved in Trigger, after being parented to the
        // character.
        anim.transform.position = _oldPos;
        anim.transform.localScale = Vector3.one;
        anim.Play("Smoke", 0, 0);
      }
    }
  }

  /// <summary>
  /// 开始出现
  /// </summary>
  public void OnAppear()
  {
    if(_appearObj == null) {
      _appearObj = (GameObject)GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/$EF_Anim_ChuXian/EF_Anim_ChuXian", CacheResType.None));
    }
    if (_appearObj != null) {
      _appearObj.SetActive(true);
      Animator anim = _appearObj.GetComponent<Animator>();
      if (anim != null) {
        anim.transform.parent = _skillCompCtrl.SkillCtrl.Character.transform;
        anim.transform.localEulerAngles = Vector3.zero;
        anim.transform.position = _skillCompCtrl.SkillCtrl.Character.transform.position;
        anim.transform.localScale = Vector3.one;
        anim.Play("EF_Anim_ChuXian", 0, 0);
      }
    }
  }
}

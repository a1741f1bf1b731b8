/*
 * Moves the casting character horizontally for a set time, then restores its velocity addition,
 * plays the stand animation and ends the skill.
 */
using System;
using UnityEngine;

public class TransBehaviorInstantMove : TransBehaviorBase
{
  private float _time = 1;
  private float _speedFactor = 0.3f;
  private float _oldSpeedFactor = 1f;

  public TransBehaviorInstantMove()
  {
  }

  public override void Trigger()
  {
    base.Trigger();
    CharacterBase character = _skillCompCtrl.SkillCtrl.Character;

    // TransChangeParam is "time;speedFactor", and fields that are missing keep their earlier
    // values. With "0.5;0.3", MoveSpeed 10 and a character at x 2 facing right, dstX is 2 +
    // 0.5*10*0.3 = 3.5; a flipped character goes to 0.5.
    string[] vals = _skillCompCtrl.Data.TransChangeParam.Split(';');
    if(vals != null && vals.Length >= 1)
    {
      _time = float.Parse(vals[0]);
    }
    if (vals != null && vals.Length >= 2)
    {
      _speedFactor = float.Parse(vals[1]);
    }

    float dstX = _time * character.MoveCtrl.MoveSpeed * _speedFactor * (character.Flipped?-1:1) + character.GetPosition3D().x;
    Vector3 dstPos = new Vector3(dstX,character.GetPlanePosition2D().y, character.transform.position.z);
    bool isFlip = dstPos.x - character.GetPosition3D().x >= 0 ? false : true;
    character.SetCharacterFlipped(isFlip);

    _oldSpeedFactor = character.MoveCtrl.MoveToVelocityAddition;
    character.MoveCtrl.MovingTo(dstPos, MoveCallback, null, null, _speedFactor, true, false);
  }
  public override void Update()
  {
    if (!_using) {
      return;
    }
    base.Update();
    // Acts as a timeout: the move ends once _time seconds pass, even if MovingTo has not called
    // back yet.
    if (_timing >= _time) {
      MoveCallback(null, null);
    }
  }
  void MoveCallback (object obj1, object obj2)
  {
    _skillCompCtrl.SkillCtrl.Character.MoveCtrl.MoveToVelocityAddition = _oldSpeedFactor;
    _skillCompCtrl.SkillCtrl.Character.PlayStandAnim();
    _skillCompCtrl.SkillCtrl.Character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
    End ();
  }

  public override void End()
  {
    _skillCompCtrl.SkillCtrl.Character.SkillCtrl.EndSkill(true);
    base.End();
  }
    
}

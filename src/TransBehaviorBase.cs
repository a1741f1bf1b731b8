/*
 * Base class for the transform part of a skill component. It owns the attack behavior created in
 * Init, starts it in Trigger and forwards Update to it while active. It also accumulates elapsed
 * time in _timing, which subclasses compare against their durations.
 */
using UnityEngine;

/// <summary>
/// 技能转换表现逻辑行为基类
/// </summary>
public class TransBehaviorBase
{
  protected float _timing;
  protected bool _using;
  protected SkillCompController _skillCompCtrl;

  private AttackBehaviorBase _attackBehavior;

  public TransBehaviorBase()
  {

  }

  public bool Using
  {
    get { return _using; }
  }

  public SkillCompController SkillCompCtrl
  {
    get { return _skillCompCtrl; }
  }

  public AttackBehaviorBase AttackBehavior
  {
    get { return _attackBehavior; }
  }

  public virtual void Init(SkillCompController compCtrl)
  {
    _using = false;
    _skillCompCtrl = compCtrl;
    _timing = 0;

    _attackBehavior = AttackBehaviorFactory.CreateAttackBehavior((AttackBehaviorType)_skillCompCtrl.Data.AttackBehaviorType, this);
  }

  public virtual void Trigger()
  {
    _using = true;
    _timing = 0;

    _attackBehavior.Trigger();
  }

  public virtual void Update()
  {
    if(!_using)
    {
      return;
    }

    _timing += Time.deltaTime;
    
    if(_attackBehavior != null)
    {
      _attackBehavior.Update();
    }

  }

  public virtual void End()
  {
    // _using is cleared before the controller's End is called. The controller's Using check then
    // skips calling back here, so each of the two End methods runs once.
    _using = false;
    _skillCompCtrl.End();

    if(_attackBehavior.Using)
    {
      _attackBehavior.End();
    }
  }

}

/*
 * Drives one skill component. Init loads its SkillCompData by id, builds the transform behavior
 * (which in turn builds its attack behavior) and prepares camera shake. Trigger, Update and End
 * forward to that transform behavior. _start gates Update and blocks a second Trigger until End.
 * AttackHit tracks whether the current trigger has hit anything.
 */
using PG;
using UnityEngine;

// 技能控制组件
public class SkillCompController
{
  private SkillCompData _data;
  private SkillController _skillCtrl;
  private SkillData _skillData;

  protected TransBehaviorBase _transBheavior;
  private CameraShakeInfo _cameraShakeInfo;
  private CameraShake2Info _cameraShake2Info;
  
  private bool _start;
  private bool _attackHit;
  public SkillCompData Data
  {
    set { _data = value; }
    get { return _data; }
  }

  public SkillController SkillCtrl
  {
    get { return _skillCtrl; }
  }

  public SkillData SkillData
  {
    get { return _skillData; }
  }

  public TransBehaviorBase TransBheavior
  {
    get { return _transBheavior; }
  }

  public CameraShakeInfo CameraShakeInfo
  {
    get { return _cameraShakeInfo; }
    set { _cameraShakeInfo = value; }
  }
  public CameraShake2Info cameraShake2Info{
  get{ return _cameraShake2Info;}
  set{_cameraShake2Info=value;}
  }
  public bool Start
  {
    get { return _start; }
  }

  public bool AttackHit
  {
    get { return _attackHit; }
    set
    {
      // OnHitSuccess fires only on a change from false to true, so several hits in one trigger
      // report once. Trigger and End reset the flag for the next use.
      if(!_attackHit && value)
      {
        SkillCtrl.OnHitSuccess();
      }
      _attackHit = value;
    }
  }

  /// <summary>
  /// Unlike Init, this only stores the controller and skill data; it sets up no comp data, behavior
  /// or camera shake.
  /// </summary>
  public void InitData(SkillController skillController, SkillData skillData)
  {
    _skillCtrl = skillController;
    _skillData = skillData;
  }

  public void Init(SkillController skillCtrl, SkillData skillData, int compId)
  {
    _skillCtrl = skillCtrl;
    _skillData = skillData;

    _data = DataManager.SkillCompData.GetObject(compId);  
    _transBheavior = TransBehaviorFactory.CreateTransBehavior((TransBehaviorType)_data.TransChangeType, this);
    _cameraShakeInfo = new CameraShakeInfo();
   _cameraShake2Info = new CameraShake2Info();           
    InitCameraShakeInfo();

    _start = false;
    AttackHit = false;
  }

  public void InitCameraShakeInfo()
  {
    // Type 1 uses the first shake format and any other type uses the second, leaving exactly one
    // of the two infos non-null.
    if (Data.CameraShakeType == 1)
    {
      _cameraShakeInfo = new CameraShakeInfo();
      _cameraShakeInfo.Parse(Data.CameraShakeParam);
      _cameraShake2Info = null ;
      }
     else{
       _cameraShake2Info = new CameraShake2Info();
       _cameraShake2Info.Parse(Data.CameraShakeParam);
      _cameraShakeInfo = null ;

      }
  }

  /// <summary>
  /// The first format is used when it is set; youxianLv is passed through unchanged.
  /// </summary>
  public void TriggerCameraShake(int youxianLv = 1)
  {
    if (_cameraShakeInfo != null){
  
      CameraManager.Instance.ShakeScreen(_cameraShakeInfo.AmplitudeX, _cameraShakeInfo.AmplitudeY,
        _cameraShakeInfo.Duration, _cameraShakeInfo.Times, _cameraShakeInfo.Damp, youxianLv);
    }else if(_cameraShake2Info!=null){
    
          CameraManager.Instance.ShakeScreen2(_cameraShake2Info.amplitudeX, _cameraShake2Info.amplitudeY,
        _cameraShake2Info.duration, _cameraShake2Info.times, _cameraShake2Info.isFixed, _cameraShake2Info.shakeType,youxianLv);    
        }
  }

  public void Trigger()
  {
    if(_start)
    {
      return;
    }

    if(SkillCtrl != null && SkillCtrl.Character != null)
    {
      SkillCtrl.Character.CharacterUnit.HitLevleBySkill = Data.AttackerHitLevel;
    }

    // Advances the skill controller's event index on each trigger of this component, before the
    // transform behavior runs.
    _skillCtrl.CurSkillEventIndex++;

    _start = true;
    AttackHit = false;

    _transBheavior.Trigger();
  }

  public void Update()
  {
    if(!_start)
    {
      return;
    }

    if(_transBheavior != null)  {
      _transBheavior.Update();
    }
  }

  public void End()
  {
    _start = false;
    AttackHit = false;

    if(_transBheavior != null && _transBheavior.Using)
    {
      _transBheavior.End();
    }
  }
}

/*
 * Runs a pooled skill-effect object tied to one character. Init sets which way it faces, registers
 * its collider and attack-point controllers with the character, and stores itself as the
 * character's WuGongEffect. Each frame, Update advances a timer, ends the character's skill once
 * at Duration, returns the object to the pool at DestroyTime, and pins its position again.
 * EndSkill undoes the registration, ends the manager's scale effect and makes the character
 * hittable again.
 */
using UnityEngine;

public class WuGongEffectBase : FxAnimCacheBase
{
    public float DestroyTime = 5f;
    public float Duration = 5f;
    public Animator WuGongAnimator;
    public CharacterEventController CharacterEventController;
    public CharColliderController ColliderCtrl;
    public CharAttackPointController AttackPointCtrl;
    public GameObject FontObj;
    private CharacterBase _character;
    private string _path;
    private float _timing = 0;
    private bool _using = false;
    private int _charAnimaDir = 0;

    public void Init(CharacterBase character, string path, bool onlyShow = false, bool flipped = false)
    {
        _character = character;
        _path = path;

        // The timer and flag are reset here because a pooled instance is reused across casts.
        _timing = 0;
        _using = true;
        if (!onlyShow)
        {
            _charAnimaDir = _character.OffsetRoot.localScale.x > 0 ? 1 : -1;
        }
        else
        {
            _charAnimaDir = flipped ? 1 : -1;
        }
        // Taking Abs before applying the sign sets the facing outright, so repeated Init calls on
        // a reused object never pile up flips.
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * _charAnimaDir,Mathf.Abs(transform.localScale.y),Mathf.Abs(transform.localScale.z));
        if (_character.Flipped)
        {
            FontObj.transform.localScale = new Vector3(-Mathf.Abs(FontObj.transform.localScale.x), Mathf.Abs(FontObj.transform.localScale.y), Mathf.Abs(FontObj.transform.localScale.z));
        }
        else
        {
            FontObj.transform.localScale = new Vector3(Mathf.Abs(FontObj.transform.localScale.x), Mathf.Abs(FontObj.transform.localScale.y), Mathf.Abs(FontObj.transform.localScale.z));
        }
        CharacterEventController.Init(_character);
        if (ColliderCtrl != null)
        {
            ColliderCtrl.Init(_character);
        }
        if (AttackPointCtrl != null)
        {
            AttackPointCtrl.Init(_character);
        }
        _character.AddCharColliderCtrl(ColliderCtrl);
        _character.AddAttackPointCtrl(AttackPointCtrl);
        _character.WuGongEffect = this;

        // The position is pinned once here and again in each Update, so the effect never shows at
        // an old position on its first frame.
        ForcePosLogic();
    }

    void Update()
    {
        _timing += Time.deltaTime;

        CheckWuGongEnd();

        if (_timing >= DestroyTime)
        {
            Singleton<PoolManager>.Instance.ReturnResource(_path, gameObject, true);
        }

        ForcePosLogic();
    }

    void ForcePosLogic()
    {
        // 相机跟随逻辑错乱了，这边强制修正位置
        transform.position = new Vector3(CameraManager.Instance.CameraFollower.transform.localPosition.x, CameraManager.Instance.CameraFollower.transform.localPosition.y, _character.transform.localPosition.z);
       }

    void CheckWuGongEnd()
    {
        if (!_using)
        {
            return;
        }
        // _using makes the skill end fire only once, even though Update keeps running until
        // DestroyTime.
        if (_timing >= Duration)
        {
            if(_character != null && _character.SkillCtrl != null)
            {
                _character.SkillCtrl.EndSkill(false);
            }
            _using = false;
        }
    }

    public void EndSkill()
    {
        _character.RemoveCharColliderCtrl(ColliderCtrl);
        _character.RemoveAttackPointCtrl(AttackPointCtrl);
        _character.WuGongEffect = null;
        _using = false;

        // 终止武功缩放
        WuGongPlayEffectManager.Instance.EndWuGongScaleEffect();
        _character.SkillCtrl.CanBeHit(true);
    }
}

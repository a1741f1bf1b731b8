/*
 * Holds the state that each hit reaction shares: the hit direction, an elapsed-time counter, the
 * enabled flag, and the attacker and skill of the current hit. Init binds the character and must
 * come before any other call, since Reset reads it. Trigger resets this state, finds the attacker
 * and sets _hitDir, and Update advances _timing. End disables the behaviour; only while it is
 * still the character's current hit behaviour does it also restore move speed, end the caster's
 * fixed-body buff and notify the character.
 */
using UnityEngine;

public class HitBehaviorBase
{
    /// <summary>
    /// 计时
    /// </summary>
    protected float _timing;
    /// <summary>
    /// 是否可用
    /// </summary>
    protected bool _enable;
    /// <summary>
    /// 受击方向 -1、1
    /// </summary>
    protected int _hitDir;
    protected HitBehaviorType _hitBehaviorType;
    protected CharacterBase _character;
    protected CharacterBase _attackCharacter;
    protected SkillCompController _skillCompCtrl;
    protected bool _isSrcChar;

    public HitBehaviorType HitBehaviorType
    {
        get { return _hitBehaviorType; }
    }

    public virtual void Init(CharacterBase character)
    {
        _character = character;
        Reset();
    }

    public virtual void Reset()
    {
        _hitDir = 0;
        _timing = 0f;

        // Resetting also ends any hit-stop freeze still running on the character.
        if (_character.HitFeelingCtrl != null)
        {
            _character.HitFeelingCtrl.End();
        }
    }

    public virtual bool CanTrigger(SkillCompController skillCompCtrl)
    {
        return true;
    }

    public virtual bool Trigger(int attackUserId, int characterId, SkillCompController skillCompCtrl, bool isSrcChar = true)
    {
        _isSrcChar = isSrcChar;
        Reset();
        _skillCompCtrl = skillCompCtrl;
        // The attacker is looked up by user and character id; when it is gone the behaviour is
        // still enabled, but _hitDir stays 0 from Reset, so any offset scaled by it is zero.
        _attackCharacter = CharacterManager.Instance.GetCharacter(attackUserId, characterId);
        // 可能攻击者已经退出战斗了
        if (_attackCharacter == null)
        {
            _enable = true;
            return true;
        }

        if (_skillCompCtrl != null)
        {
            // 如果是源字符，则需要方向
            if (isSrcChar)
            {
                // For the character actually hit, the direction is the attacker's root sign when
                // HitToCharacterBack is set, or otherwise away from the attacker: 1 if the
                // attacker is to the left, else -1, including equal x. The direction and the
                // attacker's plane position are stored on the character so that later non-source
                // triggers reuse them.
                if (skillCompCtrl.Data.HitToCharacterBack)
                    _hitDir = _attackCharacter.GetOffsetRootSymbol();
                else
                    _hitDir = (_attackCharacter.transform.position - _character.transform.position).x < 0f ? 1 : -1;
                // 主字符才需要记录受击方向
                _character.DmgCharHitDir = _hitDir;
                _character.SrcCharAtkPlanePos = _attackCharacter.GetPlanePosition();
            }
            else
            {
                // Non-source triggers take the direction saved by the last source trigger.
                _hitDir = _character.DmgCharHitDir;
            }
        }
        else
        {
            if (isSrcChar)
            {
                _hitDir = _attackCharacter.GetOffsetRootSymbol();
                _character.DmgCharHitDir = _hitDir;
                _character.SrcCharAtkPlanePos = _attackCharacter.GetPlanePosition();
            }
            else
            {
                _hitDir = _character.DmgCharHitDir;
            }
        }
        _enable = true;
        return true;
    }

    public virtual void TriggerAnim()
    {

    }

    public virtual void Update()
    {
        if (_character.FixedBody)
        {
            return;
        }
        // Elapsed time does not grow while the body is fixed.
        _timing += Time.deltaTime;
    }

    public virtual void End(bool autoEnd)
    {
        _enable = false;

        // A behaviour that has already been replaced only disables itself and leaves the
        // character's state alone.
        if (_character.CurHitBehavior == this)
        {
            // 移速加成重置
            _character.MoveCtrl.MoveToVelocityAddition = 1f;
            // 修复：如果使用丘德的绝招击中敌方，敌方被击飞的过程中会定在原地不动
            if (_skillCompCtrl != null)
            {
                // 解除淋雨曲谱丘德绝招的固定目标身体效果
                var buff = _skillCompCtrl.SkillCtrl.Character.GetBuff(BuffType.BuffFixedBody);
                // The buff is looked up on the skill's caster, not on the hit character.
                if(buff != null)
                {
                    buff.End();
                }
            }
            _character.NotifyHitBehaviorEnd(autoEnd);
        }
    }

    /// <summary>
    /// 直接死亡
    /// </summary>
    public virtual void JustDie()
    {

    }
}

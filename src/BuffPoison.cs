/*
 * Poison buff that drains health on a fixed period. Trigger primes the timer to a full interval,
 * so damage lands on the first active Update. Update then adds frame time and calls ChangeHealth
 * each time Interval is reached, resetting the timer to zero.
 */
using UnityEngine;

public class BuffPoison : BuffBase
{
    private BuffPoisonParam _paramB;
    private float _intervalTiming;

    public BuffPoison()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffPoison;
        _paramB = buffParam as BuffPoisonParam;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }

    public override void Trigger()
    {
        _intervalTiming = _paramB.Interval;
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
        if (!_using)
        {
            return;
        }
        _intervalTiming += Time.deltaTime;
        if (_intervalTiming >= _paramB.Interval)
        {
            _intervalTiming = 0f;
            ChangeHealth();
        }
    }

    public void ChangeHealth()
    {
        if (_character.Invincible) return;
        // The loss is a percentage of current health, capped at 1.5 times the source's attack. For
        // example, 2000 health at 10 percent gives -200, which is cut to -150 if Attack is 100.
        // Nothing happens while the target is invincible.
        long changeHp = (long)(_character.CharacterUnit.CurHealth * -_paramB.ReduceHealthValue * 0.01f);
        if (Mathf.Abs(changeHp) > _buffSource.CharacterUnit.Attack * 1.5f) changeHp = -(long)(_buffSource.CharacterUnit.Attack * 1.5f);
        _character.UpdateHealth(_character.CharacterUnit.CurHealth + changeHp, changeHp, _buffSource, false, (int)DamageType.直接伤害, 1f, false, null, true);
    }

    public override void End()
    {
        base.End();
    }
}

/*
 * Damage-over-time buff. Trigger sets the interval timer to a full Interval, so the first Update
 * while the buff is active deals damage at once. After that, each time the timer reaches Interval
 * it is reset to zero and ChangeHealth removes a percentage of current health, capped by the
 * source's attack.
 */
using UnityEngine;

public class BuffGanDian : BuffBase
{
    private BuffGanDianParam _paramB;
    private float _intervalTiming;

    public BuffGanDian()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffGanDian;
        _paramB = buffParam as BuffGanDianParam;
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
        // Example: CurHealth 1000 and ReduceHealthValue 10 give -100. If the source's Attack is
        // 50, the cap of 75 applies and the change becomes -75. Invincible targets take nothing.
        long changeHp = (long)(_character.CharacterUnit.CurHealth * -_paramB.ReduceHealthValue * 0.01f);
        if (Mathf.Abs(changeHp) > _buffSource.CharacterUnit.Attack * 1.5f) changeHp = -(long)(_buffSource.CharacterUnit.Attack * 1.5f);
        _character.UpdateHealth(_character.CharacterUnit.CurHealth + changeHp, changeHp, _buffSource, false, (int)DamageType.直接伤害, 1f, false, null, true);
    }

    public override void End()
    {
        base.End();
    }
}

/*
 * Heals a character by a percentage of its max health at a fixed interval while the buff is
 * active. BuffAddHealthParam reads the percentage and interval after the base duration and delay.
 * BuffAddHealth's Update heals each time the interval passes, until the base timer ends the buff.
 */
using UnityEngine;

public class BuffAddHealth : BuffBase
{
    /// <summary>
    /// 参数
    /// </summary>
    BuffAddHealthParam _paramB;
    /// <summary>
    /// 回命时长
    /// </summary>
    float _intervalTiming = 0;
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffAddHealth;
        _paramB = buffParam as BuffAddHealthParam;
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
        // Starting the timer at a full interval makes the first heal happen on the first Update
        // after triggering, not one interval later.
        _intervalTiming = _paramB.Interval;
        base.Trigger();
    }
    public override void Update()
    {
        base.Update();
        // Counting only starts once the buff has triggered.
        if (!_using)
        {
            return;
        }
        _intervalTiming += Time.deltaTime;
        if (_intervalTiming >= _paramB.Interval)
        {
            // The timer goes back to 0 instead of subtracting the interval, so overshoot is
            // dropped and there is at most one heal per frame.
            _intervalTiming = 0;
            ChangeHealth();
        }
    }
    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// 血量增加
    /// </summary>
    public void ChangeHealth()
    {
        // AddHealthValue is a percentage of max health, truncated to a whole number: max 1000 with
        // 10 gives 100 per tick.
        long healthValue = (long)(_character.CharacterUnit.MaxHealth * _paramB.AddHealthValue * 0.01f);
        _character.UpdateHealth(_character.CharacterUnit.CurHealth + healthValue, healthValue);
    }
}

/// <summary>
/// 增加血量增益Buff参数类
/// </summary>
public class BuffAddHealthParam : BuffParamBase
{
    /// <summary>
    /// These defaults, 10% every 1 s, apply when the config string leaves the fields out.
    /// </summary>
    public float AddHealthValue = 10;
    public float Interval = 1;

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = true;
    }
    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="paramStr"></param>
    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        if (_strs.Length > _flag)
        {
            AddHealthValue = float.Parse(_strs[_flag]);   
        }
        _flag++;
        if (_strs.Length > _flag)
        {
            Interval = float.Parse(_strs[_flag]);
        }
        _flag++;
    }

    public override string ToString()
    {
        string str = base.ToString();
        str = str + ";" + AddHealthValue.ToString() + ";" + Interval.ToString();
        return str;   
    }
}

/*
 * Counts up over time for a buff. Parse reads a span in seconds, and Update adds one to the count
 * and refreshes the buff's count display each time the base counter's _time gets more than that
 * span past the last step.
 */
using UnityEngine;

/// <summary>
/// Buff计数器
/// </summary>
public class BuffCounterTimeBomb : BuffCounterBase
{
    private float _lastTime;
    private float _spanTime;

    public BuffCounterTimeBomb()
    {

    }

    public override void Init(BuffBase buff, BuffCounterType type)
    {
        base.Init(buff, type);
    }

    public override void Parse(string param)
    {
        base.Parse(param);
        if (_datas != null && _datas.Length > _index)
        {
            _spanTime = float.Parse(_datas[_index++]);
            _count++;
        }
    }

    public override void Update()
    {
        base.Update();
        // The test is strict: with a span of 2 and the last step at 0, a _time of 2.0 does not
        // step but 2.1 does, and _lastTime then becomes 2.1.
        if (_time - _lastTime > _spanTime)
        {
            _lastTime = _time;
            _count++;
            _buff.UpdateBuffCountShow();
        }
    }

    public override void UpdateCounter(BuffCounterType type)
    {
        base.UpdateCounter(type);
    }
}

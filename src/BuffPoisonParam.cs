/*
 * Parameters for the poison buff. After the base fields, Parse reads a percentage of current
 * health and then an interval in seconds, keeping the defaults of 10 and 1 when a field is
 * missing. _flag moves on either way, so later fields keep their positions. ToString appends both
 * values after semicolons.
 */
using UnityEngine;

public class BuffPoisonParam : BuffParamBase
{
    public float ReduceHealthValue = 10f;
    public float Interval = 1f;//间隔
    public BuffPoisonParam()
    {

    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        GainBuff = false;
    }

    public override void Parse(string paramStr)
    {
        base.Parse(paramStr);
        if (_strs.Length > _flag)
        {
            ReduceHealthValue = float.Parse(_strs[_flag]);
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
        string buffStr = base.ToString();
        buffStr += ";" + ReduceHealthValue.ToString() + ";" + Interval.ToString();
        return buffStr;
    }
}

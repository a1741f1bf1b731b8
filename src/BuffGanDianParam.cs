/*
 * Parameters for the health-drain buff. After the base fields, Parse reads a percentage of current
 * health and then an interval in seconds, keeping the defaults of 10 and 1 for any missing field.
 * _flag advances either way, so the field positions stay fixed. ToString appends both values after
 * semicolons.
 */
using UnityEngine;

public class BuffGanDianParam : BuffParamBase
{
    public float ReduceHealthValue = 10f;
    public float Interval = 1f;
    public BuffGanDianParam()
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

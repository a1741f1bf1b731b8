/*
 * Parameters for the slow buff. Init marks it as not a gain buff, Parse reads a percentage after
 * the base fields with 10 as the default, and ToString appends it after a semicolon.
 */
using UnityEngine;

public class BuffReduceSpeedParam : BuffParamBase
{
    public float ReduceSpeedValue = 10f;

    public BuffReduceSpeedParam()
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
            ReduceSpeedValue = float.Parse(_strs[_flag]);
        }
        _flag++;
    }

    public override string ToString()
    {
        string buffStr = base.ToString();
        buffStr += ";" + ReduceSpeedValue.ToString();
        return buffStr;
    }
}

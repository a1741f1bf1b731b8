using System;
using UnityEngine;

/// <summary>
/// Buff参数基类
/// </summary>
public class BuffParamBase
{
    /// <summary>
    /// Buff持续时间
    /// </summary>
    public float BuffTime;
    /// <summary>
    /// 延迟时间
    /// </summary>
    public float DelayTime;
    /// <summary>
    /// Buff不由被攻击失去获得
    /// </summary>
    public bool GainBuff;

    protected string[] _strs;
    protected int _flag;
    protected BuffType _buffType;
    /// <summary>
    /// Buff类型
    /// </summary>
    public BuffType BuffType{
        get{ 
            return _buffType;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="buffType"></param>
    public virtual void Init(BuffType buffType)
    {
        _buffType = buffType;
    }
    public override string ToString()
    {
        // Fields are joined with ';', the same layout that Parse reads.
        return BuffTime.ToString() + ";" + DelayTime.ToString();
    }
    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="paramStr"></param>
    public virtual void Parse(string paramStr)
    {
        // Layout: BuffTime;DelayTime;... After this, _flag is 2 so subclasses read on from index
        // 2.
        _strs = paramStr.Split(';');
        _flag = 0;
        if (_strs.Length > _flag)
        {
            // Missing fields keep their current values, and bad numbers throw from float.Parse.
            BuffTime = float.Parse(_strs[_flag]);
        }
        _flag++;
        if (_strs.Length > _flag)
        {
            DelayTime = float.Parse(_strs[_flag]);   
        }
        _flag++;
    }
}

/*
 * Base for buff counters. Init binds a counter to its buff and the event type it counts. Parse
 * reads a starting count and an increment from an underscore-separated string, and Update adds up
 * elapsed time. Subclasses override UpdateCounter to raise _count, which BuffCount compares with
 * its trigger threshold.
 */
using System;
using UnityEngine;

public class BuffCounterBase
{
    /// <summary>
    /// 计数器赋值的目标buff
    /// </summary>
    protected BuffBase _buff;
    /// <summary>
    /// 计数器类型
    /// </summary>
    protected BuffCounterType _type = BuffCounterType.None;
    /// <summary>
    /// 当前计数
    /// </summary>
    protected int _count = 0;
    /// <summary>
    /// 累加值
    /// </summary>
    protected int _addCount = 0;
    /// <summary>
    /// 时间
    /// </summary>
    protected float _time = 0;
    /// <summary>
    /// 字符串
    /// </summary>
    protected string[] _datas;
    /// <summary>
    /// 字符串索引
    /// </summary>
    protected int _index = 0;

    public int Count
    {
        get
        {
            return _count;
        }
    }

    public virtual void Init(BuffBase buff, BuffCounterType type)
    {
        _buff = buff;
        _type = type;
    }
    public virtual void Parse(string param)
    {
        _index = 0;
        // "5_1" sets count 5 and addCount 1; parts that are missing leave their values unchanged.
        _datas = param.Split('_');
        if (_datas != null && _datas.Length > _index)
        {
            _count = Int32.Parse(_datas[_index++]);
        }
        if (_datas != null && _datas.Length > _index)
        {
            _addCount = Int32.Parse(_datas[_index++]);
        }
    }
    public virtual void Update()
    {
        _time += Time.deltaTime;
    }
    public virtual void UpdateCounter(BuffCounterType type)
    {

    }
}

/*
 * Counts game events and fires a configured trigger event when the count reaches a threshold.
 * After the base duration and delay, BuffCountParam reads the counter type and its parameter, the
 * threshold, the effect target, and the event type and parameter. On trigger, BuffCount gets a
 * counter from BuffCounterFactory and passes events to it through UpdateCounter. It checks the
 * counter's Count every Update; reaching TriggerTimes runs the event on the buffed character or on
 * the buff source, and the buff ends. Each reported event also resets the duration timer.
 */
using System;

public class BuffCount : BuffBase
{
    BuffCountParam _buffParam;
    /// <summary>
    /// 计数器
    /// </summary>
    BuffCounterBase _buffCounter;
    /// <summary>
    /// 最后一次伤害时间
    /// </summary>
    float _lastTime = 0;
    /// <summary>
    /// 随机
    /// </summary>
    System.Random _rand = new System.Random();

    public BuffCountParam BuffParam
    {
        get
        {
            return _buffParam;
        }
    }

    public BuffCounterBase BuffCounter
    {
        get
        {
            return _buffCounter;
        }
    }
    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam,level);
        _buffType = BuffType.BuffCount;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
        _buffParam = buffParam as BuffCountParam;
    }
    public override void Trigger()
    {
        base.Trigger();
        // A 0 duration has already ended the buff in the base trigger; no counter is made for it.
        if (_end)
        {
            return;
        }
        //创建计数器
        _buffCounter = BuffCounterFactory.CreateBuffCounter(this,_buffParam.BuffCountType, _buffParam.BuffCountTypeParam);
        // The counter is created only at this point, so events reported before triggering are not
        // counted. The display refreshes with the counter's starting value. The factory returns
        // null for None, which leaves the buff with no counter.
        UpdateBuffCountShow();
    }
    public override void Start(bool needPlayFx)
    {
        //0时常计数 不播特效
        if (_buffParam.BuffTime < 1)
        {
            // A duration under 1 s turns off the effect and floating text for this buff.
            needPlayFx = false; 
        }
        base.Start(needPlayFx);
    }
    public override void TriggerEffect()
    {
        base.TriggerEffect();
    }
    public override void UpdateCounter(BuffCounterType type)
    {
        base.UpdateCounter(type);
        //时间置为0
        _timing = 0;
        // Each reported event resets the shared timer, so the buff lasts BuffTime seconds after
        // the last event. Before triggering, this also restarts the delay countdown. Counters
        // ignore events of other types.
        if (_buffCounter != null)
        {
            _buffCounter.UpdateCounter(type);
        }
    }
    public override void Update()
    {
        // Until the buff triggers, only the base delay timer runs.
        if (!_using)
        {
            base.Update();
            return;
        }
        
        base.Update();
        if (_buffCounter != null)
        {
            _buffCounter.Update();
            // With TriggerTimes 3, the event fires on the first active Update where the count is
            // at least 3. A counter whose starting count already meets the threshold fires on the
            // first active frame.
            if (_buffCounter.Count >= _buffParam.TriggerTimes)
            {
                _triggerEvent();
            }
        }
    }
    /// <summary>
    /// 执行触发事件
    /// </summary>
    void _triggerEvent()
    {
        // EffectTarget 0 targets the buffed character; any other value targets the source set
        // through SetBuffSource.
        CharacterBase target = _buffParam.EffectTarget == 0 ? _character : _buffSource; 
        TriggerEventBase triggerEvent = TriggerEventFactory.CreateTriggerEvent(_buffParam.EventType, target);
        triggerEvent.Trigger(_buffParam.EventParam);
        // Ending right after the event makes each buff fire its event at most once.
        End();
    }
    public override void End()
    {
        // The count display is hidden before the base removes the buff.
        _character.DisylayeBuffCountShow(this);
        base.End();
    }
}
public class BuffCountParam : BuffParamBase
{
    /// <summary>
    /// buffID 可以查询配置数据表
    /// </summary>
    int _buffCountId;
    /// <summary>
    /// 计数器类型
    /// </summary>
    BuffCounterType _buffCountType;
    /// <summary>
    /// 计数器类型参数
    /// </summary>
    string _buffCountTypeParam;
    /// <summary>
    /// 触发次数
    /// </summary>
    int _triggerTimes;
    /// <summary>
    /// 效果目标 0给自己加 1给别人加
    /// </summary>
    int _effectTarget;
    /// <summary>
    /// 触发事件类型
    /// </summary>
    TriggerEventType _eventType;
    /// <summary>
    /// 触发事件参数
    /// </summary>
    string _eventParam;
    /// <summary>
    /// 特殊处理参数 如果倒计时参数 1#0.4#0#3#绿#1 为过0.4s += 3;不能小于1;增加的文字绿色;属性myLifeBar;开启闪烁
    /// </summary>
    string _buffSp;

    public int BuffCountId
    {
        get
        {
            return _buffCountId;
        }
    }

    public BuffCounterType BuffCountType
    {
        get
        {
            return _buffCountType;
        }
    }

    public string BuffCountTypeParam
    {
        get
        {
            return _buffCountTypeParam;
        }
    }

    public int TriggerTimes
    {
        get
        {
            return _triggerTimes;
        }
    }

    public int EffectTarget
    {
        get
        {
            return _effectTarget;
        }
    }

    public TriggerEventType EventType
    {
        get
        {
            return _eventType;
        }
    }

    public string EventParam
    {
        get
        {
            return _eventParam;
        }
    }

    public string BuffSp
    {
        get
        {
            return _buffSp;
        }
    }

    public override void Init(BuffType buffType)
    {
        base.Init(buffType);
        // Marked as not gained, unlike the stat buffs.
        GainBuff = false;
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
            // Each field here moves _flag on only when it is present. Fields are read in a fixed
            // order: id, counter type, counter parameter, trigger count, target, event type, event
            // parameter, special string.
            _buffCountId = Int32.Parse(_strs[_flag++]);
        }
        if (_strs.Length > _flag)
        {
            _buffCountType = _strs[_flag++].Convert2EnumType<BuffCounterType>();
        }
        if (_strs.Length > _flag)
        {
            // The counter parameter stays as text for BuffCounterBase.Parse to split on '_',
            // because the outer string is already split on ';'.
            _buffCountTypeParam = _strs[_flag++];
        }
        if (_strs.Length > _flag)
        {
            _triggerTimes = Int32.Parse(_strs[_flag++]);
        }
        if (_strs.Length > _flag)
        {
            _effectTarget =Int32.Parse(_strs[_flag++]);
        }
        if (_strs.Length > _flag)
        {
            _eventType = _strs[_flag++].Convert2EnumType<TriggerEventType>();
        }
        if (_strs.Length > _flag)
        {
            _eventParam = _strs[_flag++];
        }
        if (_strs.Length > _flag)
        {
            _buffSp =_strs[_flag++];
        }
    }
}

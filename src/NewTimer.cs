/*
 * Measures elapsed game time from a start point and runs optional callbacks at start, on each
 * update and at the end. One of the Init overloads stores the duration, callbacks and flags.
 * TimerStart then stamps Time.time and computes the end time. The owner must call TimerUpdate
 * every frame to advance the timer. When accumulated time reaches the end, or the stored update
 * condition returns true, _timerEnd clears the using and pausing flags, runs the end callback and,
 * if cleanup-on-end is set, wipes the stored state. EndEmergency wipes the state without running
 * the end callback.
 */
using System;
using UnityEngine;
/// <summary>
/// 原本的时间组件稍微有点难用和繁杂, 复写了几个重要的函数
///     类似传入初始化函数由class内部保存
/// 作为一个计算时间差的类使用
///     int _curstate = TimeManager.TIME_TAG_GIFT_BAG_1;
///     if (TimeManager.Instance.GetTimer(TimeManager.TIME_TAG_GIFT_BAG_1) == null)
///     {
///         TimeManager.Instance.SetTimer(new NewTimer(), TimeManager.TIME_TAG_GIFT_BAG_1);
///     }
///     NewTimer gift_bag_1_timer = TimeManager.Instance.GetTimer(TimeManager.TIME_TAG_GIFT_BAG_1);
///     gift_bag_1_timer.Init(60, () => { }, true, false, () => { }, () => { }, () => { });
/// </summary>
public class NewTimer
{
    private bool _isUsing;
    private bool _isPausing;
    private bool _isIgnorePause;
    private bool _isIgnoreLoadScene;
    /// <summary>
    /// When true, reaching _endTime does not end the timer in TimerUpdate; only the update
    /// condition can end it there.
    /// </summary>
    private bool _isForever;
    /// <summary>
    /// Read by _timerEnd; when true, times and callbacks are wiped right after the end callback, so
    /// the timer needs a fresh Init before it is reused.
    /// </summary>
    private bool _isCleanUpWhenEnd;
    private bool _isLocked;

    private float _startTime;
    /// <summary>
    /// Advanced by Time.deltaTime in TimerUpdate rather than read from Time.time, so frames in
    /// which TimerUpdate is not called add nothing.
    /// </summary>
    private float _curTime;
    private float _endTime;
    private float _duration; // 由传入参数提供

    private Action _onStart;
    private Action _onPause;
    private Action _onUpdate;
    private Action _onEnd;

    /// <summary>
    /// Polled by TimerUpdate; a true result ends the timer. Only the first Init overload assigns
    /// it.
    /// </summary>
    private Func<bool> _updateCondition;

    public NewTimer()
    {
    }

    public bool IsUsing
    {
        get
        {
            return _isUsing;
        }

        set
        {
            _isUsing = value;
        }
    }

    public bool IsPausing
    {
        get
        {
            return _isPausing;
        }

        set
        {
            _isPausing = value;
        }
    }

    public bool IsIgnorePause
    {
        get
        {
            return _isIgnorePause;
        }
    }

    public bool IsIgnoreLoadScene
    {
        get
        {
            return _isIgnoreLoadScene;
        }

        set
        {
            _isIgnoreLoadScene = value;
        }
    }

    public bool IsForever
    {
        get
        {
            return _isForever;
        }
    }

    public bool IsLocked
    {
        get
        {
            return _isLocked;
        }

        set
        {
            _isLocked = value;
        }
    }

    public float StartTime
    {
        get
        {
            return _startTime;
        }

        set
        {
            _startTime = value;
        }
    }

    public float CurTime
    {
        get
        {
            return _curTime;
        }
    }

    public Action OnPause
    {
        get
        {
            return _onPause;
        }
    }
    #region Init

    /// <summary>
    /// 初始化计时器
    /// </summary>
    /// <param name="duration">计时器总长度, 单位为秒, 不可以设置为零, 否则无法知晓结束时间</param>
    /// <param name="onStart"></param>
    /// <param name="onPause"></param>
    /// <param name="onUpdate"></param>
    /// <param name="onEnd"></param>
    /// <param name="updateCondition"></param>
    /// <param name="isIgnorePause"></param>
    public void Init(float duration, Action onEnd = null, Func<bool> updateCondition = null, bool isIgnorePause = false,
        Action onStart = null, Action onPause = null, Action onUpdate = null)
    {
        // This is the only overload that stores an update condition, and it marks the timer as
        // forever, so elapsed time alone does not end it: it runs until updateCondition returns
        // true.
        _isForever = true;
        _isCleanUpWhenEnd = true;
        _duration = duration;
        _onStart = onStart;
        _onPause = onPause;
        _onUpdate = onUpdate;
        _onEnd = onEnd;
        _isIgnorePause = isIgnorePause;
        _updateCondition = updateCondition;
    }

    /// <summary>
    /// 初始化计时器
    /// </summary>
    /// <param name="duration"></param>
    /// <param name="onEnd"></param>
    /// <param name="isIgnorePause"></param>
    /// <param name="onStart"></param>
    /// <param name="onPause"></param>
    /// <param name="onUpdate"></param>
    public void Init(float duration, Action onEnd = null, bool isIgnorePause = false, Action onStart = null, Action onPause = null, Action onUpdate = null)
    {
        // The update condition is not assigned here, so whatever an earlier Init or cleanup left
        // stays in place.
        _isForever = false;
        _isCleanUpWhenEnd = false;
        _duration = duration;
        _onStart = onStart;
        _onPause = onPause;
        _onUpdate = onUpdate;
        _onEnd = onEnd;
        _isIgnorePause = isIgnorePause;
    }

    /// <summary>
    /// 初始化计时器
    /// </summary>
    /// <param name="duration"></param>
    /// <param name="onStart"></param>
    /// <param name="onEnd"></param>
    /// <param name="onPause"></param>
    /// <param name="onUpdate"></param>
    public void Init(float duration, Action onStart = null, Action onEnd = null, Action onPause = null, Action onUpdate = null)
    {
        _isForever = false;
        _isCleanUpWhenEnd = false;
        _duration = duration;
        _onStart = onStart;
        _onPause = onPause;
        _onUpdate = onUpdate;
        _onEnd = onEnd;
    }

    /// <summary>
    /// 注意这种初始化内部会自动Clean
    /// </summary>
    /// <param name="duration"></param>
    /// <param name="onEnd"></param>
    /// <param name="isForever"></param>
    /// <param name="isCleanUpWhenEnd"></param>
    /// <param name="onStart"></param>
    /// <param name="onPause"></param>
    /// <param name="onUpdate"></param>
    public void Init(float duration, Action onEnd, bool isForever = false, bool isCleanUpWhenEnd = true, Action onStart = null, Action onPause = null, Action onUpdate = null)
    {
        // Here the caller chooses both flags. Cleanup-on-end defaults to true, so the callbacks
        // are dropped after the first end.
        _isForever = isForever;
        _isCleanUpWhenEnd = isCleanUpWhenEnd;
        _duration = duration;
        _onStart = onStart;
        _onPause = onPause;
        _onUpdate = onUpdate;
        _onEnd = onEnd;
    }


    #endregion

    #region Use

    public void TimerStart()
    {
        _isUsing = true;
        // Example: a duration of 60 started when Time.time is 12.5 gives an _endTime of 72.5.
        _startTime = Time.time;
        _endTime = _startTime + _duration;
        _curTime = _startTime;
        _isUsing = true;
        if (_onStart != null)
        {
            _onStart();
        }
    }

    public void TimerUpdate()
    {
        // 这种方式记Update 不见得是瞬间启动帧的事情
        _curTime += Time.deltaTime;
        // While _isForever is set, the time test is skipped. Otherwise, the first update where
        // _curTime reaches _endTime calls _timerEnd instead of the update callback.
        if ((_curTime < _endTime || _isForever))
        {
            if (_onUpdate != null)
            {
                _onUpdate();
            }
        }
        else
        {
            _timerEnd();
        }
        // The condition is evaluated on each call, whatever the time test above decided.
        if (_updateCondition != null && _updateCondition())
        {
            _timerEnd();
        }
    }

    #endregion

    #region Life-Cycle

    /// <summary>
    /// 用来强制摧毁对象
    /// </summary>
    public void EndEmergency()
    {
        // Skips the end callback that _timerEnd would run, and clears state whatever the
        // cleanup-on-end flag says.
        _isUsing = false;
        _isPausing = false;
        _cleanUp();
    }

    /// <summary>
    /// 清空数据 
    /// 注意这个方法默认为私有
    /// </summary>
    private void _cleanUp()
    {
        // Only timing and callbacks are reset; the cleanup-on-end, pause-ignoring, scene-load and
        // lock flags keep their values.
        _isForever = false;
        _startTime = 0;
        _curTime = 0;
        _endTime = 0;
        _duration = 0;
        _onStart = null;
        _onPause = null;
        _onUpdate = null;
        _onEnd = null;
        _updateCondition = null;
    }

    private void _timerEnd()
    {
        // The flags are cleared before the callback runs, so the end callback already sees the
        // timer as stopped.
        _isUsing = false;
        _isPausing = false;
        if (_onEnd != null)
        {
            _onEnd();
        }
        if (_isCleanUpWhenEnd)
        {
            _cleanUp();
        }
    }

    #endregion

    #region API
    public float GetTimerDelta()
    {
        // Elapsed seconds since TimerStart as accumulated by TimerUpdate; after a cleanup both
        // values are zero, so this returns 0.
        return _curTime - _startTime;
    }
    #endregion
}

/*
 * Shows tips one at a time through the show and hide delegates given to the constructor, with
 * later tips waiting in order. Update must be called every frame: it counts down the current tip
 * in unscaled time, then hides it, runs its callback and starts the oldest waiting tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 提示的排队显示：一次显示一条，按真实时间计时（暂停战斗时也走），到时隐藏、回调，再显示排队的下一条。
/// </summary>
public class TipQueue<T>
{
    private class Entry
    {
        public T Tip;
        public float Duration;
        public Callback Callback;
    }

    private readonly List<Entry> _waiting = new List<Entry>();
    private readonly Action<T> _show;
    private readonly Action _hide;
    private Entry _cur;
    private float _remainTime;

    public TipQueue(Action<T> show, Action hide)
    {
        _show = show;
        _hide = hide;
    }

    public bool Showing
    {
        get { return _cur != null; }
    }

    /// <summary>
    /// queue为true时等当前提示显示完再显示，否则立即替换；callback在这条提示显示完时调用
    /// </summary>
    public void Play(T tip, float duration, bool queue, Callback callback)
    {
        Entry entry = new Entry { Tip = tip, Duration = duration, Callback = callback };
        // Without queue, a showing tip is replaced at once and its callback is dropped; tips
        // already waiting stay queued.
        if (queue && _cur != null)
        {
            _waiting.Add(entry);
            return;
        }
        _begin(entry);
    }

    private void _begin(Entry entry)
    {
        _cur = entry;
        _remainTime = entry.Duration;
        _show(entry.Tip);
    }

    public void Update()
    {
        if (_cur == null)
        {
            return;
        }
        // A duration of zero or less ends on the first Update.
        _remainTime -= Time.unscaledDeltaTime;
        if (_remainTime > 0)
        {
            return;
        }

        Entry end = _cur;
        // Cleared before the callback runs, so Showing reads false inside it.
        _cur = null;
        _hide();
        if (end.Callback != null)
        {
            end.Callback();
        }

        if (_waiting.Count > 0)
        {
            Entry next = _waiting[0];
            _waiting.RemoveAt(0);
            _begin(next);
        }
    }
}

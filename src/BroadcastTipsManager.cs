/*
 * Keeps a queue of broadcast tips ordered by priority value and then by spawn second, and drops
 * tips that have outlived their lifetime. When nothing is playing, it hands the head of the queue
 * to HudBroadcastTips. OnUpdate has to be called once per frame, and it runs both its filter pass
 * and its play check every tenth frame. The manager and HudBroadcastTips share m_IsPlaying and
 * m_TipsPlayIntervalCounter: the HUD sets the first, resets the second when a tip ends, and may
 * take the next queued tip itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;
using Object = System.Object;

public class BroadcastTipsManager : Singleton<BroadcastTipsManager>
{
    public bool m_IsPlaying;

    /// <summary>
    /// Seconds accumulated since the last tip ended, because OnTipEnd in the HUD sets it back to
    /// zero; it is compared against the head tip's intervalTime.
    /// </summary>
    public float m_TipsPlayIntervalCounter;

    /// <summary>
    /// Lets the first tip play without waiting for its interval.
    /// </summary>
    public bool m_IsFirstTip = true;

    /// <summary>
    /// Always sorted by TipOrderCompareFunc, so index 0 is the next tip to play.
    /// </summary>
    private List<BroadcastTip> m_CachedTipsList = new List<BroadcastTip>();

    private int m_CurCheckFrameCount;

    private int m_CheckFrameRate = 10;

    private int m_CurFilterFrameCount;

    private int m_FilterFrameCount = 10;

    /// <summary>
    /// For this many seconds after a level load, nothing expires or plays, and both frame counters
    /// stay at zero.
    /// </summary>
    private float m_WaitTimeOnLoad = 3.0f;


    public override void Init()
    {

    }

    /// <summary>
    /// Lifetime in seconds comes from the server switch control; any other priority gets 0, so such
    /// a tip is removed by the first filter pass that runs after any time has passed.
    /// </summary>
    private int GetTipLifeTime(BroadcastTip tip)
    {
        switch (tip.priority)
        {
            case BroadcastTipPriority.System:
                return ProxyUser.Instance.RecServerControl.SwitchControl.SystemTipLifeTime;
            case BroadcastTipPriority.Game:
                return ProxyUser.Instance.RecServerControl.SwitchControl.GameTipLifeTime;
            default:
                return 0;
        }
    }

    public void OnUpdate()
    {
        Singleton<BroadcastTipsManager>.instance.m_TipsPlayIntervalCounter += Time.deltaTime;
        // Resetting the counters here restarts the ten-frame cadence from the end of the load
        // wait.
        if (Time.timeSinceLevelLoad < m_WaitTimeOnLoad)
        {
            m_CurFilterFrameCount = 0;
            m_CurCheckFrameCount = 0;
            return;
        }

        m_CurFilterFrameCount++;
        if (m_CurFilterFrameCount == m_FilterFrameCount)
        {
            m_CurFilterFrameCount = 0;
            BroadcastTip tip;
            // Walks backwards so that RemoveAt does not shift an unvisited element into the
            // current index.
            for (var i = m_CachedTipsList.Count-1; i >=0; i--)
            {
                tip = m_CachedTipsList[i];
                // For example, a tip spawned at 100 with a lifetime of 30 is removed at the first
                // pass after 130.
                if (Time.realtimeSinceStartup - tip.spawnTime > GetTipLifeTime(tip))
                {
                    m_CachedTipsList.RemoveAt(i);
                }
            }
        }

        m_CurCheckFrameCount++;
        if (m_CurCheckFrameCount == m_CheckFrameRate)
        {
            m_CurCheckFrameCount = 0;
            // Tips stay queued while one is playing, and also while the main menu or test scene is
            // loaded.
            if (m_IsPlaying || m_CachedTipsList.Count == 0 || Application.loadedLevelName == SceneName.MainMenu.ToString() ||
                Application.loadedLevelName == SceneName.Test.ToString())
            {
                return;
            }

            var firstTip = m_CachedTipsList[0];
            // For example, with intervalTime 5 and the counter at 3.2, nothing plays; the counter
            // keeps growing every frame until it reaches 5.
            if (!m_IsFirstTip && Singleton<BroadcastTipsManager>.instance.m_TipsPlayIntervalCounter < firstTip.intervalTime)
            {
                return;
            }
            // The tip is dequeued before playing so that the HUD's GetNextTip in OnTipEnd sees the
            // tip after it.
            RemoveFirstTip();
            HudBroadcastTips.Instance.PlayTip(firstTip);
            m_IsFirstTip = false;
        }
    }

    public void AddTip(BroadcastTip tip)
    {
        // Tips with null or empty content are silently dropped.
        if (string.IsNullOrEmpty(tip.content))
        {
            return;
        }

        m_CachedTipsList.Add(tip);
        m_CachedTipsList.Sort(TipOrderCompareFunc);
    }

    private int TipOrderCompareFunc(BroadcastTip lhs, BroadcastTip rhs)
    {
        if (lhs.priority < rhs.priority)
        {
            return -1;
        }
        if (lhs.priority > rhs.priority)
        {
            return 1;
        }
        // Spawn times are cut to whole seconds, so 12.3 and 12.9 compare equal, and List.Sort does
        // not keep their insertion order.
        return (int)lhs.spawnTime - (int)rhs.spawnTime;
    }

    /// <summary>
    /// Peeks at the head without removing it; returns null when the queue is empty.
    /// </summary>
    public BroadcastTip GetNextTip()
    {
        if (m_CachedTipsList.Count != 0)
        {
            return m_CachedTipsList[0];
        }
        return null;
    }

    public bool RemoveFirstTip()
    {
        if (m_CachedTipsList != null && m_CachedTipsList.Count > 0)
        {
            m_CachedTipsList.RemoveAt(0);
            return true;
        }
        return false;
    }
}

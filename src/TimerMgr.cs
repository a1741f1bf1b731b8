/*
 * Keeps a lazily created single instance that pools NewTimer objects and drives them. DoTimer and
 * DoUpdateTimer take a timer from GetNewTimer, initialise it and start it. TimerMgrUpdate must be
 * called each frame to advance every in-use timer, or to run its OnPause callback while it is
 * paused. OnGamePause, OnLoadScene and OnDestroy change the state of the whole pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimerMgr
{ 
    static TimerMgr _instance;
    
    public static TimerMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimerMgr();
            }

            return _instance;
        }
    }

    List<NewTimer> _NewTimerList = new List<NewTimer>();
 
    TimerMgr()
    {
         
    }

    public void Init()
    { 
    }

    public void DoUpdateTimer(Action endCallBack, Func<bool> updateCondition)
    {
        NewTimer newTimer = GetNewTimer(); 
        newTimer.Init(-1, endCallBack, updateCondition); 
        newTimer.TimerStart();
    }

    public void DoTimer(float duration, Action startCallBack, Action endCallBack)
    {
        NewTimer newTimer = GetNewTimer(); 
        newTimer.Init(duration, startCallBack, endCallBack); 
        newTimer.TimerStart();
    }
    public void TimerMgrUpdate()
    {
        // Loops by index over the live list, so a timer added by a callback during this pass is
        // also visited.
        for (int i = 0; i < _NewTimerList.Count; i++)
        {
            if (_NewTimerList[i].IsUsing)
            {
                if (_NewTimerList[i].IsPausing)
                {
                    _NewTimerList[i].OnPause?.Invoke();
                }
                else
                {
                    _NewTimerList[i].TimerUpdate();
                }
            }
        }
    }   

    public void OnGamePause(bool isPause)
    {
        for(int i=0; i< _NewTimerList.Count;i++)
        {
            // Timers with IsIgnorePause are skipped and keep their current IsPausing value.
            if (!_NewTimerList[i].IsIgnorePause)
            {
                _NewTimerList[i].IsPausing= isPause; 
            }
        }
    } 
     

    public NewTimer GetNewTimer(bool _isLock=false)
    {
        NewTimer t = null;

        for (int i = 0; i < _NewTimerList.Count; i++)
        {
            // Reuses the first timer that is neither in use nor locked. For example, in a pool of
            // three where only the second is free, the second is returned; otherwise a new timer
            // is appended.
            if (!_NewTimerList[i].IsUsing && !_NewTimerList[i].IsLocked)
            {
                t = _NewTimerList[i];
                break;
            }
        }

        if (t == null)
        {
            t = new NewTimer();
            _NewTimerList.Add(t);
        }

        // A locked timer is skipped by later lookups even after it stops being used, until
        // OnLoadScene clears the flag.
        if(_isLock)
        {
            t.IsLocked = true;
        }

        return t;
    }
     
    public void OnLoadScene()
    {
        foreach (NewTimer t in _NewTimerList)
        {
            // Timers with IsIgnoreLoadScene survive scene loads untouched, locks included.
            if (!t.IsIgnoreLoadScene)
            {
                t.EndEmergency();
                t.IsLocked = false;
            }
             
        }
    }

    public void OnDestroy()
    {
        if(_NewTimerList!= null)
        {
            _NewTimerList.Clear();
        }
         
    }
}

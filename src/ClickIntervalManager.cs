/*
 * Gates clicks with a cooldown. DisableClick blocks clicks and sets a deadline clickInterval
 * seconds past Time.time. Update, called every frame, reopens clicks once that deadline has
 * passed, and EnableClick reopens them at once.
 */
using UnityEngine;

public class ClickIntervalManager
{
    private static ClickIntervalManager instance;
    public ClickIntervalManager.INTERVALMODE_TYPE interMode = ClickIntervalManager.INTERVALMODE_TYPE.TIMEINTERVAL;//点击间隔的类型
    private float clickInterval = 1.5f;//点击时间
    private float timer = 1e-45f;//计时器用的
    private bool canClick = true;

    private ClickIntervalManager()
    {

    }

    public static ClickIntervalManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClickIntervalManager();
            }
            return instance;
        }
    }

    public bool CanClick
    {
        get
        {
            return canClick;
        }
    }

    //禁用点击
    public void DisableClick()
    {
        canClick = false;
        // The deadline is absolute game time: at Time.time 10 with the 1.5 interval, clicks reopen
        // on the first Update after 11.5.
        timer = clickInterval + Time.time;
    }

    //启用点击
    public void EnableClick()
    {
        canClick = true;
    }

    //放到Update()中，检测时间是否到了
    public void Update()
    {

        if (!canClick && timer < Time.time)
        {
            canClick = true;
        }
    }

    public enum INTERVALMODE_TYPE
    {
        NONE = 0,
        TIMEINTERVAL = 1,
    }
}  

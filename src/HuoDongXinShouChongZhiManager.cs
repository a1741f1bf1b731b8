/*
 * Runs the newcomer-charge activity over a window counted from a day string stored in PlayerPrefs
 * under FBGame. Days since that day pick the task order: fewer than m_Order1EndDay gives order 1,
 * fewer than m_Order2EndDay gives order 2, and otherwise no tasks. The XinShouChongZhiDataList
 * property fills a cache from DataManager on first use. GetActivityTimeUI recomputes the window
 * and overwrites that cache. HandleBanActivity reports a ban when server time is not synced, the
 * window is over, or the cache is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuoDongXinShouChongZhiManager : Singleton<HuoDongXinShouChongZhiManager>
{
    private List<XinShouChongZhiData> m_XinShouChongZhiDataList;

    /// <summary>
    /// With the defaults, days 0 to 2 use order 1 and days 3 to 6 use order 2.
    /// </summary>
    public int m_Order1EndDay = 3;
    public int m_Order2EndDay = 7;

    public override void Init()
    {
    }

    public bool HandleBanActivity()
    {
        if (ServerTime.Instance.syncTimeFlag == false)
        {
            return true;
        }

        // Reads the field, not the property, so the activity counts as banned until the property
        // or GetActivityTimeUI has filled the cache.
        if (IsInActivityTime() == false || m_XinShouChongZhiDataList == null || m_XinShouChongZhiDataList.Count == 0)
        {
            return true; //封禁活动
        }

        return false;
    }

    public bool IsInActivityTime()
    {
        string fbDayStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty);
        var startTimeStr = Common.GetReallyDayStr(fbDayStr);
        if (string.IsNullOrEmpty(startTimeStr))
        {
            return false;
        }
        var startTime = DateTime.Parse(startTimeStr);
       
        // The window runs m_Order2EndDay days from the start day, which is 7 days by default.
        var endTime = startTime.AddDays(m_Order2EndDay);
        if (Singleton<HuoDongManager>.Instance.IsActivityInTime(startTime, endTime, true) == false)
        {
            return false;
        }
        return true;
    }

    public List<XinShouChongZhiData> XinShouChongZhiDataList
    {
        get
        {
            if (ServerTime.Instance.syncTimeFlag == false)
            {
                return null;
            }
            // Once built, the cache is returned as is and is not recomputed as days pass; only
            // GetActivityTimeUI replaces it.
            if (m_XinShouChongZhiDataList != null)
            {
                return m_XinShouChongZhiDataList;
            }
            string fbDayStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty);
            if (string.IsNullOrEmpty(fbDayStr))
            {
                return m_XinShouChongZhiDataList;
            }
            DateTime fbTime = Common.GetReallyDayDate(fbDayStr);
            TimeSpan ts = Common.GetReallyDayDate(ServerTime.Instance.GetTime(true)) - fbTime;
            // Example: ts.Days of 2 gives order 1, 5 gives order 2, and 7 or more leaves the cache
            // null.
            if (ts.Days < m_Order1EndDay)
            {
                m_XinShouChongZhiDataList = _GetDataByOrder(1);
            }
            else if (ts.Days < m_Order2EndDay)
            {
                m_XinShouChongZhiDataList = _GetDataByOrder(2);
            }
            return m_XinShouChongZhiDataList;
        }
    }

    private List<XinShouChongZhiData> _GetDataByOrder(int orderID)
    {
        List<XinShouChongZhiData> newXinShouChongZhiDataList = new List<XinShouChongZhiData>();
        // Keeps the source table's order and returns an empty list when no row has that TaskOrder.
        for (int i = 0, count = DataManager.XinShouChongZhiData.Count; i < count; i++)
        {
            if (DataManager.XinShouChongZhiData[i].TaskOrder == orderID)
            {
                newXinShouChongZhiDataList.Add(DataManager.XinShouChongZhiData[i]);
            }
        }
        return newXinShouChongZhiDataList;
    }

    public string GetActivityTimeUI()
    {
        string fbDayStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty);
        DateTime fbTime = Common.GetReallyDayDate(fbDayStr);
        TimeSpan ts = Common.GetReallyDayDate(ServerTime.Instance.GetTime(true)) - fbTime;

        DateTime startTime = default(DateTime);
        DateTime endTime = default(DateTime);
        // Example: five days after start day D falls in order 2, shown as D+3 to D+6; order 1
        // would show D to D+2.
        if (ts.TotalDays < m_Order1EndDay)
        {
            m_XinShouChongZhiDataList = _GetDataByOrder(1);
            startTime = fbTime;
            endTime = fbTime.AddDays(m_Order1EndDay - 1);
        }
        else if (ts.TotalDays < m_Order2EndDay)
        {
            m_XinShouChongZhiDataList = _GetDataByOrder(2);
            startTime = fbTime.AddDays(m_Order1EndDay);
            endTime = fbTime.AddDays(m_Order2EndDay - 1);
        }

        // After order 2 has ended, startTime stays at its default, so an empty string is returned.
        if (startTime != default(DateTime))
        {
            string startTimeUI = Singleton<HuoDongManager>.instance.FormatTimeUI(startTime, endTime, true, "活动时间");
            return startTimeUI;
        }

        return string.Empty;
    }

    public bool CheckNeedClearXinShouChongZhiData(bool hasCleared, string fbTimeStr = "")
    {
        if (string.IsNullOrEmpty(fbTimeStr))
        {
            return false;
        }
        DateTime fbTime = Common.GetReallyDayDate(fbTimeStr);

        TimeSpan ts = Common.GetReallyDayDate(ServerTime.Instance.GetTime(true)) - fbTime;

        // Example: three days after the start with hasCleared false returns true. An empty
        // fbTimeStr always returns false.
        return hasCleared == false && ts.Days >= m_Order1EndDay; //在活动期间进入，且当前保存状态为没有清空，则保存的状态有问题，需要重置
    }
}

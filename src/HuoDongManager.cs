/*
 * Checks whether activities fall inside their time window, formats activity dates for UI labels,
 * and builds tab-and-panel pairs for the activity screens from server activity lists. InitActData
 * sorts the server's activities by style into dynamicActStyleDic and gives each one a tab type
 * made from a fixed base plus its list index. GetActDataByType looks entries up there afterwards,
 * so it finds nothing until InitActData has run. ResetActPrefab and CloseCurHuoDongHud close or
 * destroy the two activity screens.
 */
using Broadcast;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuoDongManager : Singleton<HuoDongManager> {
    /// <summary>
    /// Cache for the non-real-time check in IsActivityInTime: each DateTime seen is converted by
    /// Common.GetStandardDateTime once and then reused; entries are only ever added.
    /// </summary>
    private Dictionary<DateTime, DateTime> realToStandDateDic = new Dictionary<DateTime, DateTime>();
    /// <summary>
    /// Activities per style, filled by InitActData; each list holds ActStyleData in source order.
    /// </summary>
    public Dictionary<HuoDongStyle, List<ActStyleData>> dynamicActStyleDic = new Dictionary<HuoDongStyle, List<ActStyleData>>();
    /// <summary>
    /// Set as soon as InitActData starts, even when no server data is available.
    /// </summary>
    public bool IsActDataInited;

    public override void Init() {
        base.Init();
    }

    public void OpenVipPanel() {
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }

    public bool IsActivityInTime(string startTime, string endTime, bool isRealTime = true) {
        // An empty start or end counts as out of time; Convert.ToDateTime throws FormatException
        // on text it cannot parse.
        if (string.IsNullOrEmpty(startTime) || string.IsNullOrEmpty(endTime))
            return false;
        DateTime ustartTime = Convert.ToDateTime(startTime);
        DateTime uendTime = Convert.ToDateTime(endTime);
        return IsActivityInTime(ustartTime, uendTime, isRealTime);
    }

    public bool IsActivityInTime( DateTime startTime, DateTime endTime, bool isRealTime = true)
    {
        if (isRealTime)
        {
            // The real-time check uses server time on a half-open range: the start instant counts,
            // the end instant does not.
            DateTime dt_Now = ServerTime.Instance.GetTime();
            return (startTime <= dt_Now && dt_Now < endTime);
        }
        DateTime standDateTimeStart;
        // Start and end share the cache, since the conversion depends only on the DateTime value.
        if (!realToStandDateDic.TryGetValue(startTime, out standDateTimeStart))
        {
            standDateTimeStart = Common.GetStandardDateTime(startTime);
            realToStandDateDic.Add(startTime, standDateTimeStart);
        }

        DateTime standDateTimeEnd;
        if (!realToStandDateDic.TryGetValue(endTime, out standDateTimeEnd))
        {
            standDateTimeEnd = Common.GetStandardDateTime(endTime);
            realToStandDateDic.Add(endTime, standDateTimeEnd);
        }

        // The non-real-time check compares the converted bounds with the current standard time,
        // inclusive at both ends, since TotalDays is 0 when the times are equal.
        string strCurDateTimeStr = Common.GetStandardCurDateTimeStr();
        DateTime na = DateTime.Parse(strCurDateTimeStr);
        return (na - standDateTimeStart).TotalDays >= 0 && (na - standDateTimeEnd).TotalDays <= 0;
    }

    public string FormatTimeUI(System.DateTime dateTime) {
        // Year, then month and day without leading zeros, joined by dots.
        return dateTime.ToString("yyyy.M.d");
    }

    public string FormatTimeUI(DateTime startTime, System.DateTime endTime, bool withColor = true, string titleName = "活动时间") {
        // The coloured form wraps the title and the range in bracketed hex colour tags, each
        // closed with [-]; the plain form joins the dates with an ASCII tilde.
        if (withColor)
            return string.Format("[634037]{0}：[-][A12828]{1}～{2}[-]", titleName, FormatTimeUI(startTime), FormatTimeUI(endTime) + "[-]");
        else
            return string.Format("{0}：{1}~{2}", titleName, FormatTimeUI(startTime), FormatTimeUI(endTime));
    }

    public string FormatTimeUI(string startTime, string endTime, bool withColor = true, string titleName = "活动时间") {
        DateTime ustartTime = Convert.ToDateTime(startTime);
        DateTime uendTime = Convert.ToDateTime(endTime);
        return FormatTimeUI(ustartTime, uendTime, withColor, titleName);
    }

    public bool AddActivityData_Multi<T, K>(HudHuoDongBase hudHuoDong, List<K> actList, int beginID, int endID, string secResPath, RedPointType redPointType)
        where T : HuoDongSecondPanel
        where K : ActivityBase
    {
        // Returns false only when server or login data is missing or the list is empty. A list
        // whose entries are all filtered out returns true with nothing added. The caller's list is
        // sorted and pruned in place.
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }

        if (actList == null || actList.Count == 0)
        {
            return false;
        }
        actList.Sort(ActivityIDCompare);
        // Walking backwards keeps RemoveAt from shifting entries that are still to be checked. The
        // loop drops entries with Id 0 and those outside the real-time window, which ends at
        // ActRealEndTime rather than EndTime.
        for (int i = actList.Count - 1; i >= 0; i--)
        {
            K act = actList[i];
            if (act.ActivityInfo.Id == 0)
            {
                actList.RemoveAt(i);
                continue;
            }

            if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(act.ActivityInfo.StartTime, act.ActRealEndTime()))
            {
                actList.RemoveAt(i);
                continue;
            }
        }
        if (actList.Count == 0)
        {
            return true;
        }

        // i counts every remaining entry, whether its style matches or not, so the tab type
        // beginID + i follows the sorted position. Example: beginID 101 and endID 103 allow
        // positions 0 to 2, and a matching entry at position 3 would get 104, which stops the
        // loop.
        for (int i = 0, n = actList.Count; i < n; ++i)
        {
            if (actList[i].ActivityInfo.HuoDongStyle != (int)hudHuoDong.Style)
            {
                continue;
            }

            if (beginID + i > endID)
            {
                break;
            }

            // The tab and the panel both come from the pool and are reparented under the screen's
            // roots; scale is reset afterwards because Unity keeps the world transform when the
            // parent changes.
            GameObject tabGobj = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/{1}", ResourceType.Hud, "$Items/HuoDongTabItem"), 0, CacheResType.None);
            GameObject secPanelGobj = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/$Items/{1}", ResourceType.Hud, secResPath), 0, CacheResType.None);
            tabGobj.transform.parent = hudHuoDong.m_ToggleTransRoot;
            tabGobj.transform.localScale = Vector3.one;
            HuoDongTab tab = tabGobj.GetComponent<HuoDongTab>();
            tab.HuoDongType = (HuoDongType)(beginID + i);
            if (tab.m_RedPoint != null)
            {
                // Recharge and continuous-recharge tabs key their red point by CliID; every other
                // type uses Id.
                switch (redPointType)
                {
                    case RedPointType.活动_充值:
                    case RedPointType.活动_连续充值:
                        RedPointManager.Instance.SetRedPoint(tab.m_RedPoint, redPointType, actList[i].ActivityInfo.CliID);
                        break;
                    default:
                        RedPointManager.Instance.SetRedPoint(tab.m_RedPoint, redPointType, actList[i].ActivityInfo.Id);
                        break;
                }
            }
            secPanelGobj.transform.parent = hudHuoDong.M_SecondWindowsRoot;
            secPanelGobj.transform.localScale = Vector3.one;
            secPanelGobj.transform.localPosition = Vector3.zero;
            T secPanel = secPanelGobj.GetComponent<T>();
            secPanel.HuoDongType = (HuoDongType)(beginID + i);
            // InitData receives the activity before the pair is registered with the screen.
            secPanel.InitData(actList[i]);
            hudHuoDong.AddDynamicTabAndPanel(tab, secPanel);
        }
        return true;
    }

    public bool AddActivityData_Multi<T, K>(HudHuoDongBase hudHuoDong, K actList, int beginID, string secResPath, RedPointType redPointType)
        where T : HuoDongSecondPanel
        where K : ActivityBase
    {
        // Single-activity form: it returns false for missing data, Id 0, an out-of-time activity
        // or a style mismatch, and true only after one tab and panel have been added, both typed
        // beginID.
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecLogin == null)
        {
            return false;
        }

        if (actList == null)
        {
            return false;
        }
        if (actList.ActivityInfo.Id == 0)
        {
            return false;
        }

        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(actList.ActivityInfo.StartTime, actList.ActRealEndTime()))
        {
            return false;
        }

        if (actList.ActivityInfo.HuoDongStyle != (int)hudHuoDong.Style)
        {
            return false;
        }

        GameObject tabGobj = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/{1}", ResourceType.Hud, "$Items/HuoDongTabItem"), 0, CacheResType.None);
        GameObject secPanelGobj = Singleton<PoolManager>.instance.BorrowResource(string.Format("{0}/$Items/{1}", ResourceType.Hud, secResPath), 0, CacheResType.None);
        tabGobj.transform.parent = hudHuoDong.m_ToggleTransRoot;
        tabGobj.transform.localScale = Vector3.one;
        HuoDongTab tab = tabGobj.GetComponent<HuoDongTab>();
        tab.HuoDongType = (HuoDongType)beginID;
        if (tab.m_RedPoint != null)
        {
            // Both branches key the red point by Id here.
            switch (redPointType)
            {
                case RedPointType.活动_充值:
                case RedPointType.活动_连续充值:
                    RedPointManager.Instance.SetRedPoint(tab.m_RedPoint, redPointType, actList.ActivityInfo.Id);
                    break;
                default:
                    RedPointManager.Instance.SetRedPoint(tab.m_RedPoint, redPointType, actList.ActivityInfo.Id);
                    break;
            }
        }
        secPanelGobj.transform.parent = hudHuoDong.M_SecondWindowsRoot;
        secPanelGobj.transform.localScale = Vector3.one;
        secPanelGobj.transform.localPosition = Vector3.zero;
        T secPanel = secPanelGobj.GetComponent<T>();
        secPanel.HuoDongType = (HuoDongType)(beginID);
        secPanel.InitData(actList);
        hudHuoDong.AddDynamicTabAndPanel(tab, secPanel);

        return true;
    }

    private int ActivityIDCompare(ActivityBase lhs, ActivityBase rhs)
    {
        // Ascending by activity Id.
        return lhs.ActivityInfo.Id - rhs.ActivityInfo.Id;
    }

    public void InitActData()
    {
        IsActDataInited = true;
        // Each style from 1 up to, but not including, INVALID first gets an empty list, so the
        // indexing below fails only for a style outside that range.
        dynamicActStyleDic.Clear();
        for (int i = 1; i < (int)HuoDongStyle.INVALID; i++)
        {
            dynamicActStyleDic.Add((HuoDongStyle)i, new List<ActStyleData>());
        }

        RecServerControl _recServerControl = ProxyUser.Instance.RecServerControl;
        if (_recServerControl == null)
        {
            return;
        }

        // Tab types are a fixed base plus the index in the source list, and filtered-out entries
        // still count: the third accumulated-charge activity gets 103 even when the first two were
        // left out.
        int len = 0;
        if (_recServerControl.AccumulateChargeList != null)
        {
            len = _recServerControl.AccumulateChargeList.Count;
            for (int i = 0; i < len; i++)
            {
                AccumulateChargeActitivy act = _recServerControl.AccumulateChargeList[i];
                if(!act.FilterActivity())
                {
                    dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = (HuoDongType)(101 + i) });
                }
            }
        }

        if (_recServerControl.ExchangeActivityList != null)
        {
            len = _recServerControl.ExchangeActivityList.Count;
            for (int i = 0; i < len; i++)
            {
                ExchangeActivity act = _recServerControl.ExchangeActivityList[i];
                if (!act.FilterActivity())
                {
                    dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = (HuoDongType)(10 + i) });
                }
            }
        }
        if (_recServerControl.FundActivityList != null)
        {
            len = _recServerControl.FundActivityList.Count;
            for (int i = 0; i < len; i++)
            {
                FundActivity act = _recServerControl.FundActivityList[i];
                if (!act.FilterActivity())
                {
                    dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = (HuoDongType)(15 + i) });
                }
            }
        }
        if (_recServerControl.MultiDayLoginActivity != null)
        {
            MultiDayLoginActivity act = _recServerControl.MultiDayLoginActivity;
            if (!act.FilterActivity())
            {
                dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = HuoDongType.MultiLogin });
            }
        }
        // Only the first consume activity in the list is used.
        if (_recServerControl.ConsumeGainActivity != null && _recServerControl.ConsumeGainActivity.Count > 0)
        {
            ConsumeGainActivity act = _recServerControl.ConsumeGainActivity[0];
            if (!act.FilterActivity())
            {
                dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = HuoDongType.XiaoHao });
            }
        }
        if (_recServerControl.ContinueChargeActivityList != null)
        {
            len = _recServerControl.ContinueChargeActivityList.Count;
            for (int i = 0; i < len; i++)
            {
                ContinueChargeActivity act = _recServerControl.ContinueChargeActivityList[i];
                if (!act.FilterActivity())
                {
                    dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = (HuoDongType)(111 + i) });
                }
            }
        }
        if (_recServerControl.SingleChargeActivity != null)
        {
            SingleChargeActivity act = _recServerControl.SingleChargeActivity;
            if (!act.FilterActivity())
            {
                dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = HuoDongType.SingleCharge });
            }
        }

        if (_recServerControl.NewLotteryActivity != null)
        {
            NewLotteryActivity act = _recServerControl.NewLotteryActivity;
            if (!act.FilterActivity())
            {
                dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = HuoDongType.NewLotteryActivity });
            }
        }

        if (_recServerControl.BigLiBaoActivity != null)
        {
            BigLiBaoActivity act = _recServerControl.BigLiBaoActivity;
            if (!act.FilterActivity())
            {
                dynamicActStyleDic[(HuoDongStyle)act.ActivityInfo.HuoDongStyle].Add(new ActStyleData() { Act = act, m_HuoDongType = HuoDongType.BigLiBaoActivity });
            }
        }

        // Listeners are told to refresh only when server data exists; the early return above skips
        // this line.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FESTIVAL_BTN.ToString());
    }

    public ActStyleData GetActDataByType(HuoDongStyle st, HuoDongType hdType)
    {
        // Returns the first entry of the style with the given tab type, or null when the style has
        // no list or no entry matches.
        List<ActStyleData> actList = null;
        if (!dynamicActStyleDic.TryGetValue(st, out actList))
        {
            return null;
        }
        for (int i = 0, len = actList.Count; i < len; i++)
        {
            if (hdType == actList[i].m_HuoDongType)
            {
                return actList[i];
            }
        }
        return null;
    }

    public void ResetActPrefab()
    {
        // Each activity screen is handled in one of two ways. If it is found and not in the hidden
        // set, it is marked to be destroyed on close and then closed through HudManager. If it is
        // in the hidden set, it is removed from that set and its GameObject is destroyed directly.
        if (AllHuds.Instance != null)
        {
            HudBase hdHuoDong = AllHuds.Instance.FindHud(HudType.HudHuoDong);
            bool _bIsHud = AllHuds.Instance.AllHideHuds.ContainsKey(HudType.HudHuoDong);
            if (hdHuoDong != null)
            {
                if (!_bIsHud)
                {
                    hdHuoDong.HudCloseType = HudCloseType.Destroy;
                    HudManager.Instance.CloseHud(HudType.HudHuoDong);
                }
            }
            if (hdHuoDong != null && _bIsHud)
            {
                AllHuds.Instance.AllHideHuds.Remove(HudType.HudHuoDong);
                UnityEngine.Object.Destroy(hdHuoDong.gameObject);
            }

            bool _bIsHud2 = AllHuds.Instance.AllHideHuds.ContainsKey(HudType.HudHuoDongFestival);
            HudBase hdHuoDongFestival = AllHuds.Instance.FindHud(HudType.HudHuoDongFestival);
            if (hdHuoDongFestival != null)
            {
                if (!_bIsHud2)
                {
                    hdHuoDongFestival.HudCloseType = HudCloseType.Destroy;
                    HudManager.Instance.CloseHud(HudType.HudHuoDongFestival);
                }
            }
            if (hdHuoDongFestival != null && _bIsHud2)
            {
                AllHuds.Instance.AllHideHuds.Remove(HudType.HudHuoDongFestival);
                UnityEngine.Object.Destroy(hdHuoDongFestival.gameObject);
            }
        }
    }

    public void CloseCurHuoDongHud()
    {
        // Closes whichever of the two activity screens HudManager currently holds.
        if (HudManager.Instance.GetHud(HudType.HudHuoDong) != null)
        {
            HudManager.Instance.CloseHud(HudType.HudHuoDong);
        }
        if (HudManager.Instance.GetHud(HudType.HudHuoDongFestival) != null)
        {
            HudManager.Instance.CloseHud(HudType.HudHuoDongFestival);
        }
    }

    public bool FilterActivity(ActivityBase act)
    {
        // True means leave the activity out: no server data or none requested yet, Id 0, or a time
        // outside the real-time window from StartTime to EndTime.
        if (ProxyUser.Instance.RecServerControl == null || !ProxyUser.Instance.HasReqServerControl)
        {
            return true;
        }

        if (act.ActivityInfo.Id == 0)
        {
            return true;
        }

        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(act.ActivityInfo.StartTime, act.ActivityInfo.EndTime))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Pairs an activity with the tab type InitActData gave it; GetActDataByType matches on
/// m_HuoDongType.
/// </summary>
public class ActStyleData
{
    public HuoDongType m_HuoDongType;
    public ActivityBase Act;
}

/*
 * Shows the top-ranked players season by season, with buttons to step to earlier or later seasons.
 * Init creates three reusable rows once and asks the server for fresh rank data at most once a
 * minute. It also renders what ProxyUser already holds right away, through SetData. SetData
 * collects the season ids from the rank list and selects the last one. UpdateUI then fills the
 * rows, the title and the days-left line for the selected season, or shows the empty state when
 * there is none.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class MrtPanel : MonoBehaviour
{
    #region Public Fields

    public UIGrid grid;

    public UILabel m_titlelabel;

    public UILabel SeasonTips;

    public GameObject m_LeftButton;
    public GameObject m_RightButton;

    public GameObject WaitingNetworkFlag;

    public GameObject NoSeasonRoot;

    public GameObject Headers;

    #endregion

    #region Private Fields

    private readonly List<Mrtitem> m_mrtitemlist = new List<Mrtitem>();
    /// <summary>
    /// -1 means there is no season, and UpdateUI then shows NoSeasonDisplay.
    /// </summary>
    private int _seasonIndex = -1;
    /// <summary>
    /// Starts far in the past so the elapsed time at the first Init is well over a minute.
    /// </summary>
    private DateTime _lastReqTime = new DateTime(1900,1,1);
    private RecGetMrtData m_data;
    private List<int> _seasonIds;

    private int _leftDays;

    private bool _init;

    private bool _firstReq;
    #endregion

    #region Public Methods

    public void Init()
    {
        if (m_mrtitemlist == null || m_mrtitemlist.Count == 0)//初始化了三条数据
        {
            for (var i = 0; i < 3; i++)
            {
                Mrtitem item = Instantiate(GameRunningData.Instance.Load<GameObject>("Hud/$HudDuelingCompetition/mrtitems")).GetComponent<Mrtitem>();
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                m_mrtitemlist.Add(item);
            }
        }

        NoSeasonRoot.gameObject.SetActive(false);
        m_LeftButton.gameObject.SetActive(false);
        m_RightButton.gameObject.SetActive(false);
        Headers.gameObject.SetActive(false);

        TimeSpan internal1 = ServerTime.Instance.GetTime(true).Subtract(_lastReqTime);
        // Requests when more than a minute has passed or no request has been made yet.
        // WaitingNetworkFlag stays on until ReqSuccessCallback runs.
        if (internal1.TotalMinutes > 1 || !_firstReq)
        {
            var reqGetMrtData = new ReqGetMrtData();
            reqGetMrtData.ForceReq = true;
            reqGetMrtData.ReqSuccessCallback = ReqSuccessCallback;
            reqGetMrtData.HttpRequest();
            WaitingNetworkFlag.SetActive(true);
            _lastReqTime = ServerTime.Instance.GetTime(true);
            _firstReq = true; //在没有联网前，还是使用本地的数据。
        }

        // Renders the cached data without waiting for the response.
        SetData();
        _init = true;
    }

    public void ReqSuccessCallback()
    {
        WaitingNetworkFlag.SetActive(false);
    }
    public void SetData()
    {
        m_data = ProxyUser.Instance.RecGetMrtData;
        // Ids are taken in the rank list's enumeration order, and the last one is selected. For
        // example, ids [3, 4, 5] select season 5, with the right button hidden.
        _seasonIds = new List<int>();
        if (m_data != null && m_data.ranklist != null)
        {
            foreach (var rank in m_data.ranklist)
            {
                _seasonIds.Add(rank.Key);
            }
        }
        _seasonIndex = _seasonIds.Count - 1;
        CalDaysLeft();
        UpdateUI();
    }

    public void CalDaysLeft()
    {
        DateTime now = ServerTime.Instance.GetTime(true);
        int byMonth = DateTime.DaysInMonth(now.Year, now.Month);
        // Counts today as well: in a 31-day month, day 31 gives 1 and day 1 gives 31.
        _leftDays = byMonth - now.Day + 1;
        if (_leftDays < 0)
        {
            _leftDays = 0;
        }
    }

    public void UpdateUI()
    {
        if (_seasonIndex < 0)
        {
            NoSeasonDisplay();
            return;
        }
        NoSeasonRoot.gameObject.SetActive(false);
        Headers.gameObject.SetActive(true);
        m_titlelabel.text = string.Format("第{0}赛季", _seasonIds[_seasonIndex].ToString());

        // Always uses the last season id plus one, whichever season is selected.
        SeasonTips.text = "[634037]距第" + (_seasonIds[_seasonIds.Count - 1] + 1) + "赛季结束还有[-][A12828]" + _leftDays + "[-][634037]天[-]";
        List<MrtData> list = m_data.ranklist[_seasonIds[_seasonIndex]];

        // Rows beyond three entries are ignored, and rows left from a season with more players
        // are hidden.
        for (var i = 0; i < list.Count; i++)
        {
            if (m_mrtitemlist.Count - 1 >= i)
            {
                m_mrtitemlist[i].Init(this,list[i]);
                m_mrtitemlist[i].gameObject.SetActive(true);
            }
        }
        for (var i = list.Count; i < m_mrtitemlist.Count; i++)
        {
            m_mrtitemlist[i].gameObject.SetActive(false);
        }
        // Runs Reposition 0.1 s later through MonoBehaviour.Invoke instead of in this frame.
        Invoke("Reposition",0.1f);

        // The buttons are hidden at both ends of the list. This keeps LeftButtonUpdateUI and
        // RightButtonUpdateUI, which do no bounds checks, inside the id list.
        if (_seasonIndex <= 0)
        {
            m_LeftButton.SetActive(false);
        }
        else
        {
            m_LeftButton.SetActive(true);
        }
        if (_seasonIndex >= _seasonIds.Count - 1)
        {
            m_RightButton.SetActive(false);
        }
        else
        {
            m_RightButton.SetActive(true);
        }
    }

    public void Reposition()
    {
        grid.repositionNow = true;
    }

    public void LeftButtonUpdateUI()
    {
        _seasonIndex--;
        UpdateUI();
    }
    public void RightButtonUpdateUI()
    {
        _seasonIndex ++;
        UpdateUI();
    }

    #endregion

    public void NoSeasonDisplay()
    {
        Headers.gameObject.SetActive(false);
        NoSeasonRoot.gameObject.SetActive(true);
        m_LeftButton.gameObject.SetActive(false);
        m_RightButton.gameObject.SetActive(false);
        m_titlelabel.text = "暂无";
    }
}

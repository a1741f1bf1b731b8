/*
 * Shows the state of an activity window, with left and right highlights. Init parses the start and
 * end times and stores extentStr, which CDNPicPanel fills from the activity title. SetData
 * compares server time with that window, and UpdateUI then shows either the waiting texts or the
 * dates and highlights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeiChongPanel : MonoBehaviour
{
    public UILabel TimeFlagLbl;
    public UILabel TimeTipLbl;
    public UILabel BtnLbl;

    public GameObject LeftLightObj;
    public GameObject RightLightObj;
    public UILabel LeftTipLbl;
    public UILabel RightTipLbl;

    string _startTime;
    string _endTime;
    
    bool _huoDongOpen;

    DateTime _st;
    DateTime _et;

    bool _addListener;

    List<int> _showCards = new List<int>();
    private string _extentStr = "R";

    /// <summary>
    /// Convert.ToDateTime throws on text it cannot parse.
    /// </summary>
    public void Init(string startTime, string endTime, string extentStr = "R")
    {
        _startTime = startTime;
        _endTime = endTime;
        _extentStr = extentStr;
        _st = Convert.ToDateTime(_startTime);
        _et = Convert.ToDateTime(_endTime);
        AddListener();
    }

    /// <summary>
    /// Only tracks _addListener, so the repeated calls from Init and OnEnable leave a single flag
    /// set.
    /// </summary>
    public void AddListener()
    {
        if (_addListener)
        {
            return;
        }
        _addListener = true;
    }

    public void ReleaseListener()
    {
        if (!_addListener)
        {
            return;
        }
        _addListener = false;
    }

    public void SetData()
    {
        _huoDongOpen = false;
        _showCards.Clear();
        // The activity counts as open only strictly between start and end and with a non-empty
        // extentStr. At exactly the start or end time, the panel shows the waiting state.
        if (ServerTime.Instance.GetTime(true).CompareTo(_st) > 0)
        {
            if (ServerTime.Instance.GetTime(true).CompareTo(_et) < 0 && !string.IsNullOrEmpty(_extentStr))
            {
                _huoDongOpen = true;
            }
        }
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Both highlights and tips are reset first so that a previous open state does not linger.
        LeftLightObj.gameObject.SetActive(false);
        RightLightObj.gameObject.SetActive(false);
        LeftTipLbl.text = "活动即将开启";
        RightTipLbl.text = "活动即将开启";
        if (!_huoDongOpen)
        {
            TimeFlagLbl.text = "活动筹备";
            TimeTipLbl.text = "大侠不要心急哦~";
            BtnLbl.text = "敬请期待";
            LeftLightObj.gameObject.SetActive(false);
            RightLightObj.gameObject.SetActive(false);
        }
        else
        {
            TimeFlagLbl.text = "活动时间";
            TimeTipLbl.text = string.Format("{0}-{1}", _st.Year + "." + _st.Month + "." + _st.Day, _et.Year + "." + _et.Month + "." + _et.Day);
            BtnLbl.text = "前往获得";
            // Each letter lights its side: "L" the left, "R" the right and "LR" both.
            if (_extentStr.Contains("L"))
            {
                LeftLightObj.gameObject.SetActive(true);
                LeftTipLbl.text = "活动开启中";

            }
            if (_extentStr.Contains("R"))
            {
                RightLightObj.gameObject.SetActive(true);
                RightTipLbl.text = "活动开启中";
            }
            

        }
    }

    void OnEnable()
    {
        AddListener();
    }

    void OnDestroy()
    {
        ReleaseListener();
    }
}

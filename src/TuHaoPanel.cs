/*
 * Shows the top payers of the charging activity. Init writes the activity dates and subscribes to
 * the ON_MAX_PAY_USER broadcast. SetData sends ReqMaxPayUser and shows CircleObj. The broadcast
 * handler hides CircleObj and copies ProxyUser.Instance.MaxPayUserList into Lbls, while a failed
 * request only hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TuHaoPanel : MonoBehaviour
{
    public List<UILabel> Lbls;
    public GameObject CircleObj;
    public UILabel TimeTipLbl;
    private string _startTime;
    private string _endTime;

    private float _reqTiming;

    /// <summary>
    /// Starting at -10 lets the first SetData through once Time.time is above 0.
    /// </summary>
    private float _reqTime = -10;
    private bool _addListener;

    public void Init(string startTime, string endTime)
    {
        _startTime = startTime;
        _endTime = endTime;
        DateTime st = Convert.ToDateTime(_startTime);
        DateTime et = Convert.ToDateTime(_endTime);
        TimeTipLbl.text = string.Format("活动时间：{0}~{1},每日下午3点刷新累冲排行榜", st.Month + "月" + st.Day + "日", et.Month + "月" + et.Day + "日");
        AddListener();
    }

    public void SetData()
    {
        // Requests are limited to one per 10 seconds; calls in between leave the labels as they
        // are.
        if (Time.time <= _reqTime + 10)
        {
            return;
        }
        ReqMaxPayUser msg = new ReqMaxPayUser();
        // The first activity whose ActivityType is "chargering" supplies the id. With none,
        // ActivityID is left as ReqMaxPayUser sets it.
        if (ProxyUser.Instance.RecServerControl.HuoDong != null)
        {
            for (int i = 0; i < ProxyUser.Instance.RecServerControl.HuoDong.Count; i++)
            {
                if (ProxyUser.Instance.RecServerControl.HuoDong[i].ActivityType == "chargering")
                {
                    msg.ActivityID = ProxyUser.Instance.RecServerControl.HuoDong[i].Id;
                    break;
                }
            }
        }
        msg.ReqFailedCallback = OnMaxPayUserFailed;
        msg.HttpRequest();
        _reqTime = Time.time;
        CircleObj.gameObject.SetActive(true);
    }

    private void OnMaxPayUser()
    {
        CircleObj.gameObject.SetActive(false);
        UpdateUI();
    }

    private void OnMaxPayUserFailed(int result)
    {
        CircleObj.gameObject.SetActive(false);
    }

    private void UpdateUI()
    {
        if (ProxyUser.Instance.MaxPayUserList == null)
        {
            return;
        }
        for (int i = 0; i < ProxyUser.Instance.MaxPayUserList.Count; i++)
        {
            // Names beyond the number of labels are dropped, and labels beyond the end of the list
            // keep their old text.
            if (Lbls.Count - 1 >= i)
            {
                Lbls[i].text = ProxyUser.Instance.MaxPayUserList[i];
            }
        }
    }

    public void AddListener()
    {
        // The flag stops a second registration when both Init and OnEnable run; OnDestroy releases
        // the listener.
        if (_addListener)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ON_MAX_PAY_USER.ToString(), OnMaxPayUser);
        _addListener = true;
    }

    public void ReleaseListener()
    {
        if (!_addListener)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_MAX_PAY_USER.ToString(), OnMaxPayUser);
        _addListener = false;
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

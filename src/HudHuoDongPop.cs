/*
 * Popup HUD that chooses which activities to show and drives HuoDongPopPanel through them. SetData
 * filters the activities, starts the panel with DownLoadFinish and OverCallback, and stores an
 * optional caller callback. DownLoadFinish decides whether ShowPanel appears. OverCallback runs
 * the caller callback once, closes the HUD and sets GameRunningData.JustCanPopGiftBag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class HudHuoDongPop : HudBase
{
    public HuoDongPopPanel HuoDongPopPanel;
    public GameObject ShowPanel;
    Callback _overCallback;
    List<HuoDong> _needPopLst = new List<HuoDong>();

    public override void Init()
    {
        base.Init();
        HuoDongPopPanel.Init();
        ShowPanel.SetActive(false);
        _overCallback = null;
    }

    /// <summary>
    /// 设置公告
    /// </summary>
    /// <param name="huoDongs"></param>
    public void SetData(List<HuoDong> huoDongs, Callback overCallback = null)
    {
        _overCallback = overCallback;
        _needPopLst.Clear();
        // Type 2 entries pop only if the per-id check for today passes, and the id is saved at
        // once so the same activity is skipped for the rest of that day. Type 3 entries pop every
        // time.
        for (int i = 0; i < huoDongs.Count; i++)
        {
            if (huoDongs[i].PopType == 2 && Common.IsFirstFuckToday(PlayerPrefsEnum.HuoDongPop, huoDongs[i].Id.ToString()))
            {
                _needPopLst.Add(huoDongs[i]);
                Common.SaveLastFinishTimeByFuck(PlayerPrefsEnum.HuoDongPop, huoDongs[i].Id.ToString());
            }
            if (huoDongs[i].PopType == 3)
            {
                _needPopLst.Add(huoDongs[i]);
            }
        }
        if (huoDongs != null && huoDongs.Count > 0)
        {
            HuoDongPopPanel.Pop(_needPopLst, DownLoadFinish, OverCallback);
        }
        else
        {
            DownLoadFinish();
        }
    }


    public void DownLoadFinish()
    {
        CloseGongGaoCallback();
    }

    public void Show()
    {
        // ShowPanel reflects whether the filtered list built by SetData is non-empty.
        if (_needPopLst.Count > 0)
        {
            ShowPanel.SetActive(true);
        }
        else
        {
            ShowPanel.SetActive(false);
        }
    }

    public void CloseGongGaoCallback()
    {
        if (ProxyUser.Instance.RecServerControl.HuoDong.Count > 0)
        {
            Show();
        }
    }

    public void OverCallback()
    {
        if (_overCallback != null)
        {
            _overCallback();
            _overCallback = null;
        }
        HudManager.Instance.CloseHud(HudType, false, null);
        GameRunningData.Instance.JustCanPopGiftBag = true;
        Invoke_Close();
    }

    public void Invoke_OpenNext()
    {
        HuoDongPopPanel.OpenNext();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}

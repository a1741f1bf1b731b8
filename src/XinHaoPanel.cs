/*
 * Shows network latency as a signal icon and a millisecond label. After Init with networking on,
 * Update pings roughly once per second. UpdateUI maps each result: below 99 selects icon 3, below
 * 199 icon 2, and anything else, including negative values, icon 1. Only the icon at that position
 * stays active.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 实时管理网络延迟xinhao
/// </summary>
public class XinHaoPanel : MonoBehaviour {

    public List<GameObject> XinHaos;
    public UILabel XinHaoLbl;
    float _timing = 0;
    int _xinHaoCount;
    bool _netWork = false;

    public void Init(bool netWork)
    {
        _netWork = netWork;
        // Starts from 30, which shows the three-bar icon before the first ping returns.
        UpdateUI(30);
        
    }

    void Update()
    {
        if (_netWork == false)
            return;
        _timing += Time.deltaTime;
        if (_timing > 1)
        {
            UnityPing.GetPing(UpdateUI);
            _timing = 0;
        }
    }

    public void UpdateUI(int time)
    {
        if (time < 0)
        {
            _xinHaoCount = 1;
        }
        else if (time < 99)
        {
            _xinHaoCount = 3;
        }
        else if(time<199)
        {
            _xinHaoCount = 2;
        }
        else
        {
            _xinHaoCount = 1;
        }

        for (int i = 0; i < XinHaos.Count; i++)
        {
            if (i + 1 == _xinHaoCount)
            {
                XinHaos[i].gameObject.SetActive(true);
            }
            else
            {
                XinHaos[i].gameObject.SetActive(false);
            }
        }
        // A negative result, treated as no answer, is shown as 999ms.
        if(time<0)
            XinHaoLbl.text = "999ms";
        else
            XinHaoLbl.text = time + "ms";
    }
}

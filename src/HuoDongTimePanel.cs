/*
 * Writes an activity date range into TimeLbl as month and day for the start and end, prefixed by
 * TitleStr. Convert.ToDateTime throws on text it cannot parse.
 */
using System;
using UnityEngine;

public class HuoDongTimePanel : MonoBehaviour
{
    public UILabel TimeLbl;
    public string TitleStr = "活动时间";

    public void Init(string startTime, string endTime)
    {
        DateTime st = Convert.ToDateTime(startTime);
        DateTime et = Convert.ToDateTime(endTime);
        TimeLbl.text = string.Format(TitleStr + "：{0} - {1}", st.Month + "月" + st.Day + "日", et.Month + "月" + et.Day + "日");
    }
}

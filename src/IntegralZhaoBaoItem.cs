/*
 * Fills one row of the points-match battle report from a record and turns its time into a days-,
 * hours- or minutes-ago label measured from the given now.
 */
using System;
using UnityEngine;

/// <summary>
/// 积分赛战报的一行：对手、胜负、积分变化和距今时间
/// </summary>
public class IntegralZhaoBaoItem : MonoBehaviour
{
    public UILabel NameLbl;
    public UILabel ResultLbl;
    public UILabel PointLbl;
    public UILabel TimeLbl;

    /// <param name="now">当前时间，用来算战报距今多久</param>
    public void Init(HudIntegralZhanBao manager, IntegralZhanBaoData data, DateTime now)
    {
        NameLbl.text = data.name;
        // result为1表示胜利
        ResultLbl.text = data.result == 1 ? "胜利" : "失败";
        // Gains get a plus sign, so 0 shows +0 and 15 shows +15, while losses already carry their
        // minus.
        PointLbl.text = data.dtpoint >= 0 ? "+" + data.dtpoint : data.dtpoint.ToString();

        DateTime time;
        if (DateTime.TryParse(data.time, out time))
        {
            TimeSpan span = now - time;
            if (span.TotalDays >= 1)
            {
                TimeLbl.text = (int)span.TotalDays + "天前";
            }
            else if (span.TotalHours >= 1)
            {
                TimeLbl.text = (int)span.TotalHours + "小时前";
            }
            else
            {
                // Anything under a minute, including future times, reads as 1分钟前.
                TimeLbl.text = Math.Max(1, (int)span.TotalMinutes) + "分钟前";
            }
        }
        else
        {
            // A time that can't be parsed is shown as its raw text.
            TimeLbl.text = data.time;
        }
    }
}

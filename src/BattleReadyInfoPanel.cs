/*
 * Fills a PVP summary panel from the cached PVP record in ProxyUser: tier name and icon, ranking,
 * points, match and win counts, win rate, and days left in the season. Init ignores its manager
 * argument and only calls UpdateUI. UpdateUI does nothing until a PVP record exists, and it ends
 * by calling CalDaysLeft.
 */
using System;
using UnityEngine;

public class BattleReadyInfoPanel : MonoBehaviour
{
    public UILabel level;
    public UILabel rank;
    public UILabel point;
    public UILabel fightnum;
    public UILabel winnum;
    public UILabel WinRate;
    public Transform DuanWeiItemRoot;
	DuanWeiItem _duanWeiItem;
	int _leftDays;

    public UILabel ThisSeasonDaysLeft;

    public void Init(Hud3vs3Ready manager)
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
	    if (ProxyUser.Instance.RecPVPInfo == null)
	    {
		    return;
	    }
		
		// The tier (paragraph) is chosen from the PVP point total, and its data supplies both the
		// tier name and the icon.
		var paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
        level.text = paragraphData.AwardName;
		rank.text = string.Format("第{0}名", ProxyUser.Instance.RecPVPInfo.pvpinfo.rank);
		point.text = string.Format("积分：{0}", ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
		fightnum.text = string.Format("{0}场", ProxyUser.Instance.RecPVPInfo.pvpinfo.total);
		winnum.text = string.Format("{0}场", ProxyUser.Instance.RecPVPInfo.pvpinfo.win);
		// With zero matches played the rate is shown as 0%, which also avoids dividing by zero.
		if (ProxyUser.Instance.RecPVPInfo.pvpinfo.total == 0)
		{
			WinRate.text = string.Format("{0}%", 0);
		}
		else
		{
			// The rate is truncated, not rounded: 7 wins out of 9 gives 77.77…, shown as 77%.
			WinRate.text = string.Format("{0}%", (int)((float)ProxyUser.Instance.RecPVPInfo.pvpinfo.win / ProxyUser.Instance.RecPVPInfo.pvpinfo.total * 100f));
		}
		// The cached icon field is passed by ref, so the helper can assign a new icon into
		// _duanWeiItem.
		Common.CreateDuanWeiIcon(paragraphData, DuanWeiItemRoot, ref _duanWeiItem, false);
		
		CalDaysLeft();
    }

    public void OpenDuanWeiPanel()
    {
        HudManager.Instance.OpenHud(HudType.HudDuanWeiPanel, false);
    }
    
    /// <summary>
    /// 计算赛季倒计时
    /// </summary>
    public void CalDaysLeft()
    {
        DateTime nowTimeDate = ServerTime.Instance.GetTime(true);
        var monthDays = DateTime.DaysInMonth(nowTimeDate.Year, nowTimeDate.Month); // 当月共计多少天
        // The season is the calendar month of server time, and today counts as a day left: on the
        // 30th of a 30-day month this gives 1, and on the 1st of a 31-day month it gives 31.
        _leftDays = monthDays - nowTimeDate.Day + 1; // 当月剩余天数
        if (_leftDays < 0)
        {
            _leftDays = 0;
        }

        ThisSeasonDaysLeft.text = "[BCFFEE]距本赛季结束还有[-][ffef82]" + _leftDays + "[-][BCFFEE]天[-]";
    }

	public void End()
    {
    }
}

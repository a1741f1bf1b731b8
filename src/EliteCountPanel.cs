/*
 * Shows the remaining elite challenge count against the daily limit, and opens a purchase prompt
 * on request. Init draws the label once, and the listener pair ties later redraws to the
 * elite-count refresh broadcast.
 */
using UnityEngine;

public class EliteCountPanel : MonoBehaviour
{
	public UILabel CountLbl;
	public void Init()
	{
		OnRefreshEliteCountSuccess();
	}

	public void AddListener()
	{
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_ELITE_COUNT_SUCCESS.ToString(), OnRefreshEliteCountSuccess);
	}
	public void ReleaseListener()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_ELITE_COUNT_SUCCESS.ToString(), OnRefreshEliteCountSuccess);
	}

	void OnRefreshEliteCountSuccess()
	{
		// The count's color tag depends on the count being zero or below: a count of 0 takes the
		// first tag and a count of 2 takes the second. The limit comes from static data.
		CountLbl.text = string.Format("[BCFFEE]可挑战次数：[-]{0}{1}[-][BCFFEE]/{2}[-]"
		                              , ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= 0 ? "[A12828]" : "[008058]", ProxyUser.Instance.RecLogin.UserInfo.EliteCount
		                              , Common.GetStaticData(StaticDataEnum.ELITE_DAILY_LIMIT));
	}

	public void Invoke_AddCount()
	{
		HudBuyTips tips = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
		tips.SetData(VipRefreshType.EliteDailyCount);
	}
}

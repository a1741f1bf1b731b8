/*
 * Shows stamina against its maximum, a countdown to recovery and the centered stage's stamina
 * cost, and gates stage entry on that cost. The labels refresh on stamina, login and VIP
 * broadcasts, and AddListener also draws them once right away.
 */
using UnityEngine;

public class TiLi_Display : MonoBehaviour
{
	public UILabel TiLiLbl;
	public UILabel RecoveryTimeLbl;
	/// <summary>
	/// Stamina cached at the last panel refresh. Update compares this cached value, not live data,
	/// against the maximum.
	/// </summary>
	int TiLi;
	public UILabel ConsumeTiLiLbl;
	public int ConsumeTiLi;
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiPanel);
        UpdateTiLiPanel();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), UpdateTiLiPanel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), OnUpgradeUserVip);
    }
	void UpdateTiLiPanel()
	{
		TiLi = ProxyUser.Instance.RecLogin.UserInfo.TiLi;
		TiLiLbl.text = "[BCFFEE]"+ Common.GetEasyNumStr(TiLi) + "/" + Common.GetEasyNumStr(Common.GetTiLiMaxValue()) + "[-]";

		// The full-recovery text is set only here. Below the maximum, Update overwrites the label
		// every frame with the countdown.
		if (TiLi >= Common.GetTiLiMaxValue())
		{
			RecoveryTimeLbl.text = "[BCFFEE]体力恢复已满[-]";
		}
	}

	void Update()
	{
		if (TiLi < Common.GetTiLiMaxValue())
		{
			RecoveryTimeLbl.text = "[BCFFEE]恢复时间[-] [fee11b]" + Util.ToTimeMinutes((int)ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime) + "[-]";
		}
	}

	public void UpdateConsumeTiLi(int _ConsumeTiLi)
	{
		ConsumeTiLi = _ConsumeTiLi;
		ConsumeTiLiLbl.text = string.Format("[BCFFEE]每次消耗[-][fee11b]{0}[-][BCFFEE]点[-]", ConsumeTiLi);
	}

	/// <summary>
	/// Returns false and opens the stamina purchase prompt, passing finishCallback through, when
	/// current stamina is below ConsumeTiLi. For example, stamina 5 with a cost of 6 fails and
	/// stamina 6 passes. No stamina is deducted here.
	/// </summary>
	public bool UseTiLi(Callback finishCallback = null)
	{
		if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < ConsumeTiLi)
		{
			HudBuyTips hudbuyTipsHud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
            hudbuyTipsHud.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, finishCallback);
            return false;
		}
        return true;
	}

	public void OnClick()
	{
		HudBuyTips hudbuyTipsHud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
        hudbuyTipsHud.SetData(VipRefreshType.TiLiRefresh);
	}

	public void Invoke_BuyTiLi()
	{
		HudBuyTips hudbuyTipsHud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
		hudbuyTipsHud.SetData(VipRefreshType.TiLiRefresh);
	}

	void OnLoginSuccess()
	{
		UpdateTiLiPanel();
	}

	void OnUpgradeUserVip()
	{
		UpdateTiLiPanel();
	}
}

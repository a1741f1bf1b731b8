/*
 * Bottom strip of the points-match screen: it shows a count label against a daily limit and opens
 * the shop, battle-report and buy-count HUDs. Init stores the owning HUD, which OpenIntegralShop
 * needs. AddListener and ReleaseListener are called by HudIntegralMatch, so a successful purchase
 * refreshes the label while the screen listens.
 */
using UnityEngine;

public class IntegralBottomPanel : MonoBehaviour
{
    public UILabel ChallengeCountLbl;

    private HudIntegralMatch _manager;

    public void Init(HudIntegralMatch manager)
    {
        this._manager = manager;
    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString(), OnBuyJiFenShaiChallengeCount);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString(), OnBuyJiFenShaiChallengeCount);
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info == null)
        {
            return;
        }
        // Label format is count then limit, e.g. a dc of 3 and a static limit of 5 give "3/5".
        ChallengeCountLbl.text = ProxyUser.Instance.RecGetUserIntegralData.info.dc.ToString() + "/" + Common.GetStaticData(StaticDataEnum.JIFENSHAI_DAILY_FIGHT_COUNT);
    }

    public void OpenIntegralShop()
    {
        HudManager.Instance.OpenHud(HudType.HudIntegralShop);
        // Requires Init to have run, since the owner's HudType is read here.
        HudMain.Instance.NestCommonPanel.formerHud = HudManager.Instance.GetHud(_manager.HudType).HudType;
    }

    public void OpenZhanBao()
    {
        // The old report data is cleared and a wait panel shown before the request is sent.
        ProxyUser.Instance.RecIntegralZhanBao = null;
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        ReqIntegralZhanBao reqIntegralZhanBao = new ReqIntegralZhanBao();
        reqIntegralZhanBao.ReqSuccessCallback = ReqIntegralZhanBaoSuccess;
        reqIntegralZhanBao.ReqFailedCallback = ReqIntegralZhanBaoFailed;
        reqIntegralZhanBao.HttpRequest();
    }

    //处理积分赛战报成功
    public void ReqIntegralZhanBaoSuccess()
    {
        // Both callbacks close the wait panel and open the report HUD, so the report HUD opens
        // whether the request succeeds or fails.
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null, false);
        HudManager.Instance.OpenHud(HudType.HudIntegralZhanBao);
    }
    //处理积分赛战报失败
    public void ReqIntegralZhanBaoFailed(int errorResult)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null, false);
        HudManager.Instance.OpenHud(HudType.HudIntegralZhanBao);
    }



    public void Invoke_BuyChallengeCount()
    {
        HudBuyTips btips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips;
        btips.SetData(VipRefreshType.JiFenShaiChallengeCount, string.Empty, null, null, null);
    }

    public void OnBuyJiFenShaiChallengeCount()
    {
        // Refreshes the label after a purchase message; UpdateUI itself returns early without user
        // data.
        UpdateUI();
    }
}

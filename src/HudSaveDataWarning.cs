/*
 * Shows a warning panel whose label copies the request exception text held by ProxyGameStaticData.
 * The label is filled when the panel opens and again on each WEB_NETWORK_ERROR broadcast while the
 * listeners are registered.
 */
using UnityEngine;

public class HudSaveDataWarning : HudBase
{
    public UILabel ErrorMsg;

    public override void Init()
    {
        base.Init();
        UpdateUI();
	}

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.WEB_NETWORK_ERROR.ToString(), OnWebNetWorkError);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WEB_NETWORK_ERROR.ToString(), OnWebNetWorkError);
    }

    public void UpdateUI()
    {
        ErrorMsg.text = ProxyGameStaticData.Instance.ReqException;
    }

    public void OnWebNetWorkError()
    {
        UpdateUI();
    }

    public void QuietGame()
    {
        // Closes this panel first, then asks HudLoading to load the main menu scene.
        HudManager.Instance.CloseHud(HudType.HudSaveDataWarning);
        HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu);
    }
}

/*
 * Runs the system settings HUD. It sets up sound and music toggles, decides which buttons to show
 * from login mode and server switches, and opens numbered second-level panels through
 * SystemSecondPanels. It subscribes to broadcast messages for server control, save list, save
 * load, password change and Tencent login. It then forwards each one to SystemSecondPanels or its
 * AccountManagePanel. Tencent builds also change the logout button and can return to the main menu
 * when no login remains.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PG;
using UnityEngine;

public class HudSystemSetting : HudBase
{
    public PanelEffect ParentRoot;
    public Transform SoundCtrl;
    public Transform MusicCtrl;

    public SystemSecondPanels SystemSecondPanels;
    public PanelEffect SecondPanelRoot;
    public GameObject MainPanel;
    public GameObject PhotonChangeDeviceIdBtn;
    public GameObject SaveButton;
    public GameObject LoginoutBtn;
    public UILabel LoginoutLbl;

    public GameObject BaoCunBtn;
    public GameObject TencentNoBtn;

    public override void Init()
    {
        base.Init();
        CallJavaManager.Instance.ShowBaiduPause();
        SystemSecondPanels.Init(this);
        // A volume above 0.5 counts as on. For example, 0.3 shows OFF, and the click handlers then
        // set it to exactly 1 or 0.
        SoundCtrl.SetChildActive(GameStaticData.Instance.soundVolume > 0.5f ? "ON" : "OFF");
        MusicCtrl.SetChildActive(GameStaticData.Instance.musicVolume > 0.5f ? "ON" : "OFF");
        MainPanel.SetActive(true);
        SystemSecondPanels.gameObject.SetActive(false);
        Root.SetActive(true);
        PhotonChangeDeviceIdBtn.gameObject.SetActive(false);
        // Traditional builds with an active login always show the save button. Otherwise it needs
        // server control data with a positive SaveBtn switch.
        if (ConfigManager.Instance.IsTraditional && Singleton<ProxyTraditionalLogin>.Instance.CurLoginType != TraditionalLoginType.None)
        {
            SaveButton.SetActive(true);
        }
        else
        {
            SaveButton.SetActive(ProxyUser.Instance.RecServerControl != null &&
                                 ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0);
        }

        UpdateTencentDisplay();
        ParentRoot.Do(0f, false);
    }

    /// <summary>
    /// Each AddListener here has a matching ReleaseListener below with the same delegate. Adding a
    /// message means updating both, or the handler stays subscribed after release.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(
            MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(),
            OnServerControlSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString(),
            OnGetSaveListSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(),
            OnLoadUserSaveSuccessLater);
        Broadcast.BroadcastMsg.Instance.AddListener(
            MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString(),
            OnChangeUserPwdSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(
            MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(),
            UpdateTencentDisplay);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(
            MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(),
            OnServerControlSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(
            MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString(),
            OnGetSaveListSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(
            MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(),
            OnLoadUserSaveSuccessLater);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(
            MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString(),
            OnChangeUserPwdSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(
            MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString(),
            UpdateTencentDisplay);
    }

    public void OnMusicClick()
    {
        // Music is both set to zero volume and paused when turned off, while sound only changes
        // volume.
        if (GameStaticData.Instance.musicVolume > 0.5f)
        {
            AudioManager.Instance.UpdateMusicVolume(0f);
            MusicCtrl.SetChildActive("OFF");
            AudioManager.Instance.PauseMusic(true);
        }
        else
        {
            AudioManager.Instance.UpdateMusicVolume(1f);
            MusicCtrl.SetChildActive("ON");
            AudioManager.Instance.PauseMusic(false);
        }
    }

    public void OnSoundClick()
    {
        if (GameStaticData.Instance.soundVolume > 0.5f)
        {
            AudioManager.Instance.UpdateSoundVolum(0f);
            SoundCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateSoundVolum(1f);
            SoundCtrl.SetChildActive("ON");
        }
    }

    public void Invoke_LiBaoDuiHuan()
    {
        // The numbers passed to OpenPanel are matched against each entry's Index field in
        // SystemSecondPanels, not against list position.
        SystemSecondPanels.OpenPanel(0);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
        SecondPanelRoot.Do(0f, false);
    }

    public void Invoke_ContactUs()
    {
        SystemSecondPanels.OpenPanel(1);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
        SecondPanelRoot.Do(0f, false);
    }

    public void Invoke_YouXiGongGao()
    {
        if (ProxyUser.Instance.RecServerControl != null &&
            ProxyUser.Instance.RecServerControl.Announcement != null &&
            !string.IsNullOrEmpty(ProxyUser.Instance.RecServerControl.Announcement.Content))
        {
            // This HUD is closed before the announcement HUD opens, so the settings do not stay
            // underneath it.
            HudManager.Instance.CloseHud(HudType, false);
            var hud =
                HudManager.Instance.OpenHud(HudType.HudGongGao, true, null, true, string.Empty) as HudGongGao;
            hud.SetData(null, GongGaoType.Level, false);
        }
        else
        {
            HudTips.Instance.PlayTip("暂无公告");
        }
    }

    public void Invoke_ExitApp()
    {
        CallJavaManager.Instance.Exit();
    }

    public void Invoke_AccountManage()
    {
        // With no user id (-1) or no name yet, it registers the device instead of opening account
        // management. The settings root is hidden, and the parent effect replays when registration
        // calls back.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                ParentRoot.Do(0f, false);
            });
            Root.gameObject.SetActive(false);
            return;
        }

        SystemSecondPanels.OpenPanel(3);
        MainPanel.SetActive(false);
        SystemSecondPanels.gameObject.SetActive(true);
        SecondPanelRoot.Do(0f, false);
    }

    public void Invoke_PhoneDevice()
    {
        // Builds a time stamp by joining year, month, day, hour and second with no padding or
        // separators, so its length varies.
        string newId = DateTime.Now.Year.ToString() + DateTime.Now.Month + DateTime.Now.Day
                                                  + DateTime.Now.Hour + DateTime.Now.Second;
        // Keeps the real device id except for its last four characters and appends the time stamp.
        newId = Common.GetReallyDeviceId().Remove(Common.GetReallyDeviceId().Length - 4) + newId;
        PGDebug.LogError(newId);

        // All stored preferences are wiped before the new test device id is written, and then the
        // application quits.
        PGPlayerPrefs.DeleteAll();
        PGPlayerPrefs.SetString(PlayerPrefsEnum.PhoneTestDeviceId.ToString(), newId);
        Application.Quit();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }

    private void OnServerControlSuccess()
    {
        SystemSecondPanels.OnServerControlSuccess();
    }

    /// <summary>
    /// These handlers forward broadcasts straight to the account panel, even when a different
    /// second panel is current.
    /// </summary>
    private void OnGetSaveListSuccess()
    {
        SystemSecondPanels.AccountManagePanel.OnGetSaveListSuccess();
    }

    private void OnLoadUserSaveSuccessLater()
    {
        SystemSecondPanels.AccountManagePanel.OnLoadUserSaveSuccess();
    }

    private void OnChangeUserPwdSuccess()
    {
        SystemSecondPanels.AccountManagePanel.UpdateUI();
    }

    /// <summary>
    /// Non-Tencent channels hide the logout and save buttons and stop here.
    /// </summary>
    private void UpdateTencentDisplay()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
        {
            LoginoutBtn.SetActive(false);
            BaoCunBtn.SetActive(false);

            TencentNoBtn.SetActive(true);
            return;
        }

        BaoCunBtn.SetActive(false);

        // On Tencent channels any wait panel is closed, and logout is shown only while the Tencent
        // listener reports a login.
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true);

        LoginoutBtn.SetActive(ConfigManager.Instance.TencentListener.IsLogin);
        TencentNoBtn.SetActive(true);

        LoginoutLbl.text = "退出登录";

        // When neither the Tencent nor the traditional login is active, the main menu scene is
        // loaded. This also runs on the Tencent login notify message.
        if (!ConfigManager.Instance.TencentListener.IsLogin &&
            !Singleton<ProxyTraditionalLogin>.Instance.IsLogin)
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false);
        }
    }

    public void Invoke_TencentLogout()
    {
        // Auto login is switched off before the logout call is made.
        ConfigManager.Instance.NeedAuto_Login = false;
        CallJavaManager.Instance.TencentUserLogout();
    }

    public void Invoke_Save()
    {
        // Same cooldown check as AccountManagePanel.Invoke_Save. For example, duration 10 and
        // timing 9.2 show a 1-second wait.
        if (ProxyUser.Instance.UploadUserSaveTiming < Common.HandUploadUserSaveDuration)
        {
            HudTips.Instance.PlayTip(
                string.Format("操作次数过多,请{0}秒后再试",
                    (int)(Common.HandUploadUserSaveDuration - ProxyUser.Instance.UploadUserSaveTiming + 1f)));
            return;
        }

        ProxyUser.Instance.ReqUploadUserSave();
    }
}

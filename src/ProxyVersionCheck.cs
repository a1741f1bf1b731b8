/*
 * Checks the client build against the server's version info and shows update or maintenance
 * dialogs. It also remembers the highest build code seen at login so an older build can be
 * refused. _OnCheckVersion runs from the VERSION_CHECK broadcast between AddListener and
 * ReleaseListener, and only in the PRD configuration. It compares the current code with the
 * minimum playable and latest codes. Below the minimum, the dialog has only an update button;
 * below the latest, update can be cancelled. Accepting the update opens the URL and quits, and
 * cancelling falls back to the maintenance notice when login is disabled.
 */
using Broadcast;
using PG;
using UnityEngine;

public class ProxyVersionCheck : Singleton<ProxyVersionCheck>
{
    /// <summary>
    /// Set only after an update dialog has been shown, so that dialog appears at most once per
    /// instance.
    /// </summary>
    private bool m_HasChecked = false;
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.VERSION_CHECK.ToString(), _OnCheckVersion);
    }

    public void UpdateMaxLoginCode(RecLogin recLogin)
    {
        int code = ConfigManager.Instance.GetCodeVersion();
        int maxCode = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.LoginMaxCode.ToString(), -1, false, recLogin);
        // Stores the code only when it is higher than the saved one: saved -1 (none) or 120 with
        // current 125 writes 125, while current 118 leaves 120.
        if (maxCode == -1 || code > maxCode)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.LoginMaxCode.ToString(), code);
        }
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.VERSION_CHECK.ToString(), _OnCheckVersion);
    }

    private void _OnCheckVersion()
    {
        if (!ConfigManager.Instance.PRD)
        {
            return;
        }
        if (m_HasChecked)
        {
            return;
        }
        SwitchControl serverControl = ProxyUser.Instance.RecServerControl.SwitchControl;
        VersionCheckInfo versionInfo = serverControl.VersionInfo;
        // Server status 0 shows the maintenance dialog and returns without setting m_HasChecked,
        // so a later broadcast checks again.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.UserTag.ServerStatus == 0)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.Ok, "目前游戏正在维护中，请稍后", null, null, "确定", "取消");
            return;
        }
        if (versionInfo == null)
        {
            return;
        }
        int curCode = ConfigManager.Instance.GetCodeVersion();
        if (curCode == -1)
        {
            Debug.LogError("当前Code号配置错误curCode: " + curCode);
            return;
        }
        // -1 in either server field means the values are unusable, so no dialog is shown.
        if (versionInfo.MinPlayCodeVersion == -1 || versionInfo.LatestCodeVersion == -1)
        {
            Debug.LogError("版本信息配置出错: " + versionInfo.ToString());
            return;
        }

        HudDialogType hdt = HudDialogType.OkCancle;
        string tips = "当前版本不是最新版本\n是否立即更新";
        // With minimum 100 and latest 110: code 95 gets the update-only dialog, 105 gets
        // update/cancel, and 110 or higher shows no update dialog. In that last case, CouldLogin 0
        // shows the maintenance notice instead.
        if (curCode < versionInfo.MinPlayCodeVersion)
        {
            hdt = HudDialogType.Ok;
        }
        else if (versionInfo.MinPlayCodeVersion <= curCode && curCode < versionInfo.LatestCodeVersion)
        {
            hdt = HudDialogType.OkCancle;
        }
        else
        {
            if (serverControl.CouldLogin == 0)
            {
                _ShowServerMaintenance();
            }
            return;
        }
        // The URL is copied into a local before the lambda captures it.
        string tUrl = versionInfo.Url;
        
        HudDialog.Instance.ShowDialog(hdt, tips, () => _OnOkCallback(tUrl), _OnCancelCallback, "立即更新", "取消");
        m_HasChecked = true;
    }

    /// <summary>
    /// Always offers the optional update, with no code comparison; with no version info the URL is
    /// empty, so Ok only quits.
    /// </summary>
    public void ShowVersionUpgrade()
    {
        SwitchControl serverControl = ProxyUser.Instance.RecServerControl.SwitchControl;
        if (serverControl != null)
        {
            VersionCheckInfo versionInfo = serverControl.VersionInfo;
            string tUrl = versionInfo == null ? string.Empty : versionInfo.Url;
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, "当前版本不是最新版本\n是否立即更新", () => _OnOkCallback(tUrl), _OnCancelCallback, "立即更新", "取消");
        }
    }

    private void _OnOkCallback(string url)
    {
        // An empty URL skips opening a page, but the app still quits.
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
        Application.Quit();
    }
    private void _OnCancelCallback()
    {
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CouldLogin == 0)
        {
            _ShowServerMaintenance();
        }
    }

    private void _ShowServerMaintenance()
    {
        HudDialog.Instance.ShowDialog(HudDialogType.Ok, "服务器维护中", null, null, "确定", "取消");
    }

    /// <summary>
    /// Null login data fails and non-PRD passes. Otherwise a saved maximum above the current code
    /// fails: saved 125 with current 120 returns false, while no saved value (-1) passes.
    /// </summary>
    public bool CheckVersion(RecLogin wRecLogin)
    {
        if (wRecLogin == null)
        {
            return false;
        }
        if (!ConfigManager.Instance.PRD)
        {
            return true;
        }
        int loginCode = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.LoginMaxCode.ToString(), -1, false, wRecLogin);
        if (loginCode != -1)
        {
            int code = ConfigManager.Instance.GetCodeVersion();
            if (loginCode > code)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the login data held by WebServerMonitor; outside PRD it returns true before reading it.
    /// </summary>
    public bool CheckVersion()
    {
        if (!ConfigManager.Instance.PRD)
        {
            return true;
        }
        return CheckVersion(WebServerMonitor.Instance.LoginData);
    }
}

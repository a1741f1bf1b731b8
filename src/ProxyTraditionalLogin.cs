/*
 * Tracks the traditional (non-SDK) login mode and keeps the local YouKe account in PlayerPrefs.
 * Each of the three login entry points sets CurLoginType, passes it to the Java SDK bridge, and
 * then starts its own flow. OnTraditionalLoginSuccess later saves that type, and LastLoginType
 * reads it back. The password-change listener rewrites the stored YouKe password, so AddListener
 * and ReleaseListener should be called as a pair.
 */
using UnityEngine;
using PG;
using Broadcast;

public class ProxyTraditionalLogin : Singleton<ProxyTraditionalLogin>
{
    TraditionalLoginType m_CurLoginType = TraditionalLoginType.None;
    TraditionalLoginType m_LastLoginType = TraditionalLoginType.None;

    bool m_isLogin = false;

    public TraditionalLoginType CurLoginType { get { return m_CurLoginType; } set { if (m_CurLoginType != value) { m_CurLoginType = value; } } }

    public TraditionalLoginType LastLoginType
    {
        get
        {
            // The saved value is loaded lazily, with -1 when the key is absent. If the stored type
            // equals None, PlayerPrefs is read again on every access.
            if (m_LastLoginType == TraditionalLoginType.None)
            {
                m_LastLoginType = (TraditionalLoginType)PlayerPrefs.GetInt(PlayerPrefsEnum.TraditionalLoginType.ToString(), -1);
            }
            return m_LastLoginType;
        }
    }

    /// <summary>
    /// Every assignment also writes the new value to the error log.
    /// </summary>
    public bool IsLogin { get { return m_isLogin; } set { m_isLogin = value; Debug.LogError(m_isLogin); } }


    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<string>(MSG_HUD.CHANGE_PWD_SUCCESS.ToString(), _OnChangePWDSucceed);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.CHANGE_PWD_SUCCESS.ToString(), _OnChangePWDSucceed);
    }

    void _OnChangePWDSucceed(string newPWD)
    {
        PlayerPrefs.SetString(PlayerPrefsEnum.YouKePWD.ToString(), newPWD);
    }

    public bool CheckHasYouKeAccount()
    {
        // An empty stored ID is treated as having no YouKe account.
        string result = PlayerPrefs.GetString(PlayerPrefsEnum.YouKeID.ToString(), string.Empty);
        return !string.IsNullOrEmpty(result);
    }

    public string GetYouKeID()
    {
        return PlayerPrefs.GetString(PlayerPrefsEnum.YouKeID.ToString(), string.Empty);
    }

    /// <summary>
    /// Items come back in the order ID, name, password. The name is returned exactly as stored,
    /// without reversing the MemoryTools.bianma step used when saving.
    /// </summary>
    public SimpleTuple<string, string, string> GetYouKeAccount()
    {
        string youKeID = PlayerPrefs.GetString(PlayerPrefsEnum.YouKeID.ToString(), string.Empty);
        string youKeName = PlayerPrefs.GetString(PlayerPrefsEnum.YouKeName.ToString(), string.Empty);
        string youKePWD = PlayerPrefs.GetString(PlayerPrefsEnum.YouKePWD.ToString(), string.Empty);
        return new SimpleTuple<string, string, string>(youKeID, youKeName, youKePWD);
    }

    public void SaveYouKeAccountInfo(string youKeID, string youKeName, string youKePWD)
    {
        PlayerPrefs.SetString(PlayerPrefsEnum.YouKeID.ToString(), youKeID);
        // Only the name goes through MemoryTools.bianma. The ID and password are stored unchanged.
        PlayerPrefs.SetString(PlayerPrefsEnum.YouKeName.ToString(), MemoryTools.bianma(youKeName));
        PlayerPrefs.SetString(PlayerPrefsEnum.YouKePWD.ToString(), youKePWD);
    }


    public void YouKe_Login()
    {
        Singleton<ProxyTraditionalLogin>.Instance.CurLoginType = TraditionalLoginType.YouKe;
        CallJavaManager.Instance.SetSDKLoginType(CurLoginType);
        // Without a stored account, a new one is registered by first requesting the registration
        // server list.
        if (!Singleton<ProxyTraditionalLogin>.Instance.CheckHasYouKeAccount())
        {
            PGDebug.LogError("自动注册游客账号");
            ProxyUser.Instance.ReqGetRegServerList(false, ConfigManager.Instance.TencentListener.GetServerListSuccess, ConfigManager.Instance.TencentListener.GetServerListFailed);
        }
        else
        {
            PGDebug.LogError("直接登陆游客账号");
            // The local save is used only when the stored UserId (default -1) equals the stored
            // YouKe ID. int.Parse throws if that ID is not an integer string.
            if (PGPlayerPrefs.GetInt(PlayerPrefsEnum.UserId.ToString(), -1) == int.Parse(Singleton<ProxyTraditionalLogin>.Instance.GetYouKeID()))
            {
                PGDebug.LogError("使用本地存档");
                // The saved server is restored, falling back to ConfigManager.DefaultServer.
                ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer);
                ProxyUser.Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString());
                ConfigManager.Instance.TencentListener.LoadUserSaveSuccess();
                HudManager.Instance.CloseHud(HudType.HudSwitchAccount);
            }
            else
            {
                PGDebug.LogError("使用服务端存档:ReqUserLogin");
                SimpleTuple<string, string, string> result = Singleton<ProxyTraditionalLogin>.Instance.GetYouKeAccount();
                string youKePWD = result.Item3;
                string youKeName = result.Item2;
                string youKeID = result.Item1;
                // Logs in on the server by UID with the stored credentials. On failure, only the
                // wait panel is closed.
                ProxyUser.Instance.ReqUserLogin(Common.DeviceId(), youKePWD, youKeName, youKeID, LoginType.LoginByUid, ConfigManager.Instance.TencentListener.LoadUserSaveSuccess, errorCode =>
                {
                    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
                });
            }
        }
    }

    public void VIP_Login()
    {
        Singleton<ProxyTraditionalLogin>.Instance.CurLoginType = TraditionalLoginType.VIP;
        CallJavaManager.Instance.SetSDKLoginType(CurLoginType);
        HudManager.Instance.OpenHud(HudType.HudLogin);
    }

    public void FB_Login()
    {
        
        if (!ConfigManager.Instance.IsTencentChannel)
            return;
        Singleton<ProxyTraditionalLogin>.Instance.CurLoginType = TraditionalLoginType.FB;
        CallJavaManager.Instance.SetSDKLoginType(CurLoginType);
        // The wait panel is broadcast only when QQLogin reports that it started.
        if (CallJavaManager.Instance.QQLogin())
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_WAIT_LOAD_PANEL.ToString());
        }
    }

    public void OnTraditionalLoginSuccess()
    {
        if (ConfigManager.Instance.IsTraditional)
        {
            Singleton<ProxyTraditionalLogin>.Instance.IsLogin = true;
            // Stored as an int so that LastLoginType can read it back. The cached m_LastLoginType
            // is not updated here.
            PlayerPrefs.SetInt(PlayerPrefsEnum.TraditionalLoginType.ToString(), (int)Singleton<ProxyTraditionalLogin>.Instance.CurLoginType);
            PGDebug.LogError("存储当前登陆类型 .." + Singleton<ProxyTraditionalLogin>.Instance.CurLoginType.ToString());
        }
    }
}

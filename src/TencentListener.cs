/*
 * Runs the Tencent SDK login flow as a Unity component: it turns login callbacks into a logged-in
 * state, then fetches a registration server list, registers or resolves a bound account, and loads
 * or creates the player's save. The IsLogin setter drives the flow: a false-to-true change on
 * binding channels requests the server list. GetServerListSuccess then takes one of three paths:
 * guest device registration, an account-bind check, or a name registration on a chosen server.
 * Each success path ends in LoadUserSaveSuccess or LoadUserSaveFailed. A save that cannot be found
 * is built from a local template, uploaded, and followed by one more login. Failures funnel into
 * LoginFailed, and most steps broadcast TENCENT_LOGIN_NOTIFY so the HUD can refresh.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using PG;
using Broadcast;
using UnityEngine;

public class TencentListener : MonoBehaviour
{
    /// <summary>
    /// Backing value for IsLogin; writes should go through the property so its transition side
    /// effects run.
    /// </summary>
    private bool _isLogin;

    private bool _loginSuccessToGettingUserSave; //是否在获取存档阶段  防止不通过接口点击绑定链接



    /// <summary>
    /// Maps the current SDK platform to the account-type string sent to the server; four entries,
    /// and a platform missing from the map makes the indexer lookups in this class throw
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<SDKPlatform, string> m_ThirdPlatformAccountTypeDic =
    new Dictionary<SDKPlatform, string>()
    {
        {SDKPlatform.None,  "none"},
        {SDKPlatform.QQ,    "qq"},
        {SDKPlatform.WeiXin,"weixin"},
         {SDKPlatform.YouKe,"youke"},

    };

    public bool IsLogin
    {
        get { return _isLogin; }
        set
        {
            // Only the true-to-false edge uploads the save, and only on binding channels;
            // assigning the same value twice triggers neither branch.
            if (_isLogin && !value)
            {
                PGDebug.LogError("从登录到下线的时候需要保存存档");
                if (ConfigManager.Instance.IsBindingChannels)
                {
                    ProxyUser.Instance.ReqUploadUserSave(null, null);
                }

            }
            // On the false-to-true edge, the flag marks that the save is being fetched and a wait
            // panel is shown. The server-list request then continues in GetServerListSuccess or
            // GetServerListFailed.
            if (!_isLogin && value)
            {
                Debug.LogError("从下线到登录，需要请求注册");

                if (ConfigManager.Instance.IsBindingChannels)
                {
                    LoginSuccessToGettingUserSave = true;

                    HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
                    ProxyUser.Instance.ReqGetRegServerList(false, GetServerListSuccess, GetServerListFailed);

                }
            }
            // The field is written after both edge checks, so those checks compare the old value
            // with the new one.
            _isLogin = value;

            // Mirrors the state into the traditional-login proxy only while the current login type
            // is VIP.
            if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.VIP)
            {
                Singleton<ProxyTraditionalLogin>.Instance.IsLogin = value;
            }
        }
    }

    public bool AutoChangeAccount = false;

    public bool LoginSuccessToGettingUserSave
    {
        get { return _loginSuccessToGettingUserSave; }
        set { _loginSuccessToGettingUserSave = value; }
    }

    private SDKPlatform _tencentPlatform;

    /// <summary>
    /// 获取当前腾讯登录的平台
    /// </summary>
    /// <value>The tencent platform.</value>
    public SDKPlatform TencentPlatform
    {
        get { return _tencentPlatform; }
    }

    /// <summary>
    /// Does nothing outside the Tencent channel. It resets the save-fetch flag, then restores login
    /// state either from the SDK or from the last traditional login type.
    /// </summary>
    public void Init()
    {
        if (!ConfigManager.Instance.IsTencentChannel)
            return;
        LoginSuccessToGettingUserSave = false;

        if (!ConfigManager.Instance.IsTraditional)
        {
            // Asks the SDK which platform is already logged in. Any result other than None counts
            // as logged in, and setting IsLogin true starts the server-list request.
            _tencentPlatform = CallJavaManager.Instance.IsTencentLogin();

            if (_tencentPlatform != SDKPlatform.None)
            {
                IsLogin = true;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
            }
            else
            {
                IsLogin = false;
            }
        }
        else
        {
            TraditionalLoginType lastLoginType = Singleton<ProxyTraditionalLogin>.Instance.LastLoginType;
            // Replays the last traditional login. Guest and FB go back through their login paths.
            // VIP is marked logged in on the proxy directly, without touching this listener's
            // IsLogin, and greets the stored user name after passing it through jiema.
            switch (lastLoginType)
            {
                case TraditionalLoginType.YouKe:
                    PGDebug.LogError("游客自动登陆");
                    Singleton<ProxyTraditionalLogin>.Instance.YouKe_Login();
                    break;
                case TraditionalLoginType.VIP:
                    PGDebug.LogError("会员自动登陆");
                    string userName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty, false, WebServerMonitor.Instance.LoginData);
                    Singleton<ProxyTraditionalLogin>.Instance.IsLogin = true;
                    Singleton<ProxyTraditionalLogin>.Instance.CurLoginType = TraditionalLoginType.VIP;
                    CallJavaManager.Instance.SetSDKLoginType(Singleton<ProxyTraditionalLogin>.Instance.CurLoginType);
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
                    HudTips.Instance.PlayTip("欢迎您，" + MemoryTools.jiema(userName), 1.0f);
                    break;
                case TraditionalLoginType.FB:
                    PGDebug.LogError("FB自动登陆");
                    _tencentPlatform = CallJavaManager.Instance.IsTencentLogin();

                    if (_tencentPlatform != SDKPlatform.None)
                    {
                        IsLogin = true;
                        Singleton<ProxyTraditionalLogin>.Instance.CurLoginType = TraditionalLoginType.FB;
                        CallJavaManager.Instance.SetSDKLoginType(Singleton<ProxyTraditionalLogin>.Instance.CurLoginType);
                        BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
                    }
                    else
                    {
                        IsLogin = false;
                    }
                    break;
                // Unrecognised last-login types are only logged, and no login is attempted.
                default:
                    PGDebug.LogError("上次登陆方式: " + lastLoginType.ToString());
                    break;
            }
            // Broadcast after the switch for every case, so listeners refresh even when no login
            // was made.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
        }
    }

    /// <summary>
    /// SDK callback with the platform number as text; outside the Tencent channel it is ignored.
    /// </summary>
    public void OnLoginNotify(string result)
    {
        if (!ConfigManager.Instance.IsTencentChannel)
            return;
        Debug.LogError("OnLoginNotify : " + result);
        HudManager.Instance.CloseHud(HudType.HudCreateName,false);

        int retInt = -1;
        // int.TryParse writes 0 on failure, so non-numeric text makes retInt 0 and is treated as a
        // login on platform (SDKPlatform)0; only the literal "-1" takes the logged-out branch.
        int.TryParse(result, out retInt);
        _tencentPlatform = SDKPlatform.None;

        if (retInt != -1)
        {
            _tencentPlatform = (SDKPlatform)retInt;

            IsLogin = true;
        }
        else
        {
            IsLogin = false;
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
    }


    /// <summary>
    /// Realname-auth callback; its result is ignored and it only closes the wait panel.
    /// </summary>
    public void OnRealnameAuth(string result)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    public void OnStartFromApp()
    {
        CallJavaManager.Instance.needReLogin();
    }

    /// <summary>
    /// Account switch: auto-login is turned on, the SDK user is logged out and the game returns to
    /// the main menu. AutoChangeAccount tells later code that the switch was automatic.
    /// </summary>
    public void OnChangeAccount()
    {
        PGDebug.Log("OnChangeAccount");
        ConfigManager.Instance.NeedAuto_Login = true;
        CallJavaManager.Instance.TencentUserLogout();

        if (Application.loadedLevelName != SceneName.MainMenu.ToString())
            HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false, true, 0);

        AutoChangeAccount = true;

        // If the init scene is already on the main menu, no scene load will rerun it, so the
        // rebinding login is triggered here directly.
        if (InitScene.Instance != null)
        {
            if (InitScene.Instance.sceneName == SceneName.MainMenu.ToString())
            {
                InitScene.Instance.HandleBindingReLogin();
            }
        }
    }

    /// <summary>
    /// Like OnChangeAccount, but auto-login is turned off and no relogin is triggered.
    /// </summary>
    public void OnExitAccount()
    {
        PGDebug.Log("-----OnExitAccount");
        ConfigManager.Instance.NeedAuto_Login = false;
        CallJavaManager.Instance.TencentUserLogout();

        if (Application.loadedLevelName != SceneName.MainMenu.ToString())
            HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false, true, 0);
    }


    /// <summary>
    /// Sort comparer; the sign of the id difference gives ascending id order, e.g. ids 9 and 5 give
    /// 4, so 5 sorts first.
    /// </summary>
    private int CompareFunc_RegInfo(RegServerInfo lhs, RegServerInfo rhs)
    {
        return (lhs.id - rhs.id);
    }



    private int serverId;
    private string _serverName;
    /// <summary>
    /// Server id picked for registration or for the initial save; every assignment is logged.
    /// </summary>
    private int _serverId
    {
        get
        {
            return serverId;
        }
        set
        {
            serverId = value;
            Debug.LogError("serverId = \t\t" + serverId);
        }
    }
    /// <summary>
    /// Success callback of the account-bind check. If the check result is null, nothing happens.
    /// </summary>
    void checkAccountBindSuccess()
    {
        if (ProxyUser.Instance.RecCheckAccountBind != null)
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
            Debug.LogError("是否已经绑定账号信息\t\t\t" + ProxyUser.Instance.RecCheckAccountBind.IsAccountBind + "\t" + ProxyUser.Instance.RecCheckAccountBind.UID);
            // Bound account: a RecRegName is built from the bind result so the later save steps
            // can use it. int.Parse throws if the UID is not numeric.
            if (ProxyUser.Instance.RecCheckAccountBind.IsAccountBind)//绑定账号的Uid与密码   直接登陆
            {
                Debug.LogError("拉取存档！！！！！直接进入游戏\t\t" + ProxyUser.Instance.ServerId + "\t\t" + ProxyUser.Instance.ServerName + "\t\t" + PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), 0) + "\t\t" + PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, false, null));
                ProxyUser.Instance.RecRegName = new RecRegName();
                ProxyUser.Instance.RecRegName.Key = ProxyUser.Instance.RecCheckAccountBind.UPassword;
                ProxyUser.Instance.RecRegName.Name = ProxyUser.Instance.RecCheckAccountBind.UName;
                ProxyUser.Instance.RecRegName.Uid = ProxyUser.Instance.RecCheckAccountBind.UID;
                ProxyUser.Instance.UserId = int.Parse(ProxyUser.Instance.RecCheckAccountBind.UID);

                // A stored UserId equal to this UID means the device already holds this account's
                // save. The stored server id and name are reused, defaulting to the configured
                // server, and no server login is made.
                if (PGPlayerPrefs.GetInt(PlayerPrefsEnum.UserId.ToString(), -1) == int.Parse(ProxyUser.Instance.RecRegName.Uid))
                {
                    Debug.LogError("使用本地存档");
                    ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer);
                    ProxyUser.Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, true, null);
                    LoadUserSaveSuccess();
                }
                else
                {
                    Debug.LogError("使用服务端存档:ReqUserLogin");
                    ProxyUser.Instance.ReqUserLogin(Common.DeviceId(), ProxyUser.Instance.RecCheckAccountBind.UPassword,ProxyUser.Instance.RecCheckAccountBind.UName, ProxyUser.Instance.RecCheckAccountBind.UID, LoginType.LoginByUid, LoadUserSaveSuccess, LoadUserSaveFailed);
                }
            }
            else//没绑定账号的Uid与密码    如果玩家时第一次登陆的话还是弹大跃层注册界面
            {
                Debug.LogError("弹出注册弹窗！！！！！！！！！！！！显示服务器列表及用户名列表!!!!!!!!!!!!!!!!!!!!!!");
                // Releasing before adding keeps onRegName registered once even if this path runs
                // again. The ReqRegDevice success callback removes it again, and a failure ends in
                // LoginFailed.
                BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                ProxyUser.Instance.ReqRegDevice(() => {
                    BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                }, (errorCode) => {
                    LoginFailed();
                });
            }

        }
    }
    /// <summary>
    /// 通用弹窗界面点击注册回调
    /// </summary>
    /// <param name="_recRegName"></param>
    public void onRegName(RecWebBase _recRegName)
    {
        // A non-zero Result ends the handler silently, leaving the name dialog open.
        RecRegName recRegName = (_recRegName as RecRegName);
        if (recRegName.Result != 0)
            return;
        HudManager.Instance.CloseHud(HudType.HudCreateName, false);
        CallJavaManager.Instance.User_Regist(recRegName.Uid, recRegName.Name);
        Debug.LogError("拉取存档！！！！！！！！！！！！！！！！！！！直接进入游戏" + recRegName.Uid + "\t\t" + ProxyUser.Instance.ServerId + "\t\t" + ProxyUser.Instance.ServerName);
        ProxyUser.Instance.RecRegName = recRegName;
        ProxyUser.Instance.UserId = int.Parse(recRegName.Uid);
        ProxyUser.Instance.NetworkKey = recRegName.Key;

        // Persists the new account locally: user id, encoded name, the name-registered flag and
        // the chosen server. On a later login, the UserId comparison then picks the local save.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), ProxyUser.Instance.UserId);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(recRegName.Name), true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE", false);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ServerId.ToString(), ProxyUser.Instance.ServerId);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.SName.ToString(), ProxyUser.Instance.ServerName, false);

        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);

        // Both callbacks copy the proxy's server id and name into this class before continuing,
        // because LoadUserSaveFailed stamps those values into a new save.
        ProxyUser.Instance.ReqUserLogin(Common.DeviceId(), recRegName.Key, recRegName.Name, recRegName.Uid, LoginType.LoginByUid, () =>
        {
            _serverId = ProxyUser.Instance.ServerId;
            _serverName = ProxyUser.Instance.ServerName;
            LoadUserSaveSuccess();
        }, (int _result) =>
        {
            _serverId = ProxyUser.Instance.ServerId;
            _serverName = ProxyUser.Instance.ServerName;
            LoadUserSaveFailed(_result);
        });
    }
    /// <summary>
    /// Any failure of the bind check is treated as a failed login.
    /// </summary>
    void checkAccountBindFail(int result)
    {
        Debug.LogError("校验失败");
        LoginFailed();
    }

    /// <summary>
    /// 获取第三方账号的相关账号信息，昵称，账号类型
    /// </summary>
    /// <returns></returns>
    public KeyValuePair<string, string> GetThirdPlatformAccountInfo()
    {
        string account;
        if (Application.isEditor)
        {
            account = ConfigManager.Instance.OnlineSDKName;
        }
        else
        {
            account = CallJavaManager.Instance.GetTencentOpenId();
        }

        string acounttype;
        if (ConfigManager.Instance.IsBindingChannels && !Common.IsJPQQLikeChannel())
        {
            acounttype = CallJavaManager.Instance.GetTDAppChannel();
        }
        else
        {
            acounttype = m_ThirdPlatformAccountTypeDic[_tencentPlatform];
        }
        return new KeyValuePair<string, string>(account, acounttype);
    }

    /// <summary>
    /// Continues the login after the server list arrives; which of three requests is sent depends
    /// on the channel and login type.
    /// </summary>
    public void GetServerListSuccess()
    {
        if (ConfigManager.Instance.IsBindingChannels && !Common.IsJPQQLikeChannel())
        {
            // Guest logins register the device instead of checking a binding. They use the same
            // single-listener registration as checkAccountBindSuccess.
            if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.YouKe)
            {
                BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                ProxyUser.Instance.ReqRegDevice(() => {
                    BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_REG_NAME.ToString(), onRegName);
                }, (errorCode) => {
                    LoginFailed();
                });
            }
            else
            {
                // Other binding-channel logins ask the server whether this third-party account is
                // already bound to a game account. The reply goes to checkAccountBindSuccess or
                // checkAccountBindFail.
                ReqCheckAccountBind reqCheckAccountBind = new ReqCheckAccountBind();
                var platformAccountInfo = GetThirdPlatformAccountInfo();

                reqCheckAccountBind.DeviceId = Common.DeviceId();
                reqCheckAccountBind.ThirdPlatformAccount = platformAccountInfo.Key;
                reqCheckAccountBind.ThirdPlatformAccountType = platformAccountInfo.Value;
                reqCheckAccountBind.Channel = CallJavaManager.Instance.GetTDAppChannel();
                reqCheckAccountBind.ClientVersion = ConfigManager.Instance.GlobalVersion;
                reqCheckAccountBind.ReqSuccessCallback = checkAccountBindSuccess;
                reqCheckAccountBind.ReqFailedCallback = checkAccountBindFail;
                reqCheckAccountBind.HttpRequest();
            }
        }
        else
        {
            // Outside binding channels, the account is registered by name on a server chosen from
            // the list. A missing open name is replaced with a random player name.
            ReqRegName regname = new ReqRegName();
            var platformAccountInfo = GetThirdPlatformAccountInfo();

            regname.DeviceId = Common.DeviceId();
            if (Application.isEditor)
            {
                regname.Name = ConfigManager.Instance.OnlineSDKName;
            }
            else
            {
                regname.Name = CallJavaManager.Instance.GetTencentOpenName();
            }
            regname.ThirdPlatformAccount = platformAccountInfo.Key;
            regname.ThirdPlatformAccountType = platformAccountInfo.Value;

            if (string.IsNullOrEmpty(regname.Name))
            {
                regname.Name = DataManager.RandomPlayerName();
            }
            regname.ThirdPlatformAccountType = m_ThirdPlatformAccountTypeDic[_tencentPlatform];

            List<RegServerInfo> tmpServerList1 = new List<RegServerInfo>();
            List<RegServerInfo> tmpServerList2 = new List<RegServerInfo>();
            // Splits servers by index parity, keeping only entries with non-zero status: even
            // indexes go to list 1, odd indexes to list 2.
            for (int i = 0; i < ProxyUser.Instance.RecServerList.serverlist.Count; i++)
            {
                RegServerInfo servertmp = ProxyUser.Instance.RecServerList.serverlist[i];

                if (i % 2 == 0)//QQ服
                {
                    if (ProxyUser.Instance.RecServerList.serverlist[i].status != 0)
                        tmpServerList1.Add(ProxyUser.Instance.RecServerList.serverlist[i]);
                }
                else//微信服
                {
                    if (ProxyUser.Instance.RecServerList.serverlist[i].status != 0)
                        tmpServerList2.Add(ProxyUser.Instance.RecServerList.serverlist[i]);
                }
            }
            RegServerInfo choosedServerInfo = null;
            // QQ takes the highest id in list 2, others the highest in list 1. Example: ids
            // [3,5,7,9], all open, give list 1 {3,7} and list 2 {5,9}, so QQ picks 9 and others
            // pick 7.
            if (_tencentPlatform == SDKPlatform.QQ)
            {
                //如果是QQ  应进第二个服务器
                tmpServerList2.Sort(CompareFunc_RegInfo);
                if (tmpServerList2.Count > 0)
                {
                    choosedServerInfo = tmpServerList2[tmpServerList2.Count - 1];
                }
            }
            else
            {
                //否则应进第一个服务器
                tmpServerList1.Sort(CompareFunc_RegInfo);
                if (tmpServerList1.Count > 0)
                {
                    choosedServerInfo = tmpServerList1[tmpServerList1.Count - 1];
                }
            }

            // If the filtered list is empty, the first server of the full list is used, whatever
            // its status.
            if (choosedServerInfo == null && ProxyUser.Instance.RecServerList.serverlist.Count > 0)
            {
                choosedServerInfo = ProxyUser.Instance.RecServerList.serverlist[0];
            }

            // With an empty server list, _serverId and _serverName keep their earlier values.
            if (ProxyUser.Instance.RecServerList.serverlist.Count > 0 && choosedServerInfo != null)
            {
                _serverId = choosedServerInfo.id;
                _serverName = choosedServerInfo.name;
            }

            //设置渠道信息
            regname.Channel = CallJavaManager.Instance.GetTDAppChannel();
            regname.ClientVersion = ConfigManager.Instance.GlobalVersion;
            regname.ReqSuccessCallback = BindingSuccess;
            regname.ReqFailedCallback = BindingFailed;
            // The proxy's server id is set before the request, so the registration and later login
            // use the chosen server.
            ProxyUser.Instance.ServerId = _serverId;
            regname.HttpRequest();
        }

    }
    /// <summary>
    /// A result of 0 skips the log, but the login still fails.
    /// </summary>
    public void GetServerListFailed(int result)
    {
        if (result != 0)
        {
            Debug.LogError("获取服务器列表失败!!   :   " + result);
        }

        LoginFailed();
    }

    /// <summary>
    /// Exceptions are caught and logged, so a bad UID parse only ends this step. If RecRegName is
    /// null, only the broadcast happens.
    /// </summary>
    private void BindingSuccess()
    {
        try
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());

            if (ProxyUser.Instance.RecRegName != null)
            {
                Debug.LogError("获取账号成功,开始从服务器获取存档(如果本地存档有了就使用本地存档) : " + ProxyUser.Instance.RecRegName.Name + "\t\t" + ProxyUser.Instance.RecRegName.Uid);

                ProxyUser.Instance.UserId = int.Parse(ProxyUser.Instance.RecRegName.Uid);

                // Same local-or-server save choice as in checkAccountBindSuccess, keyed on the
                // stored UserId.
                if (PGPlayerPrefs.GetInt(PlayerPrefsEnum.UserId.ToString(), -1) == int.Parse(ProxyUser.Instance.RecRegName.Uid))
                {
                    Debug.LogError("使用本地存档");
                    ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer);
                    ProxyUser.Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, true, null);
                    LoadUserSaveSuccess();
                }
                else
                {
                    Debug.LogError("使用服务端存档:ReqUserLogin");
                    ProxyUser.Instance.ReqUserLogin(Common.DeviceId(), ProxyUser.Instance.RecRegName.Key, ProxyUser.Instance.RecRegName.Name, ProxyUser.Instance.RecRegName.Uid, LoginType.LoginByUid, LoadUserSaveSuccess, LoadUserSaveFailed);
                }
            }
        }catch(Exception e)
        {
            PGDebug.Log("异常处理" + e);
        }
    }
    /// <summary>
    /// Registration failure logs the user out via LoginFailed.
    /// </summary>
    private void BindingFailed(int result)
    {
        LoginFailed();

        Debug.LogError("绑定失败 : ");
    }

    /// <summary>
    /// Final step of every successful path: it tells the traditional-login proxy, saves the display
    /// name, clears the save-fetch flag and greets the player.
    /// </summary>
    public void LoadUserSaveSuccess()
    {
        Debug.LogError("LoadUserSaveSuccess");

        Singleton<ProxyTraditionalLogin>.Instance.OnTraditionalLoginSuccess();

        string userName = string.Empty;

        // Guests take their name from the stored guest account after jiema; other types read
        // RecRegName.Name.
        if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.YouKe)
        {
            userName = MemoryTools.jiema(Singleton<ProxyTraditionalLogin>.Instance.GetYouKeAccount().Item2);
        }
        else
        {
            userName = ProxyUser.Instance.RecRegName.Name;
        }

        // The name is persisted, passed through bianma, only when a registration record exists.
        if (ProxyUser.Instance.RecRegName != null)
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(userName), true);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE", false);
        }

        LoginSuccessToGettingUserSave = false;
        HudTips.Instance.PlayTip("欢迎您，" + userName, 1.0f);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());

        // The flag is only set by SaveInitUserSaveSuccess, so the default mail is requested once
        // after a new initial save. The mail is sent only if the server switch allows it, and the
        // flag is cleared either way.
        if (_needSendDefaultMail)
        {
            if (ProxyUser.Instance.RecServerControl.SwitchControl.GenDefaultMail != 0)
            {
                ReqDefaultMail regDefaultMail = new ReqDefaultMail();
                regDefaultMail.HasCopyRight = ConfigManager.Instance.GetHasCopyRight();
                regDefaultMail.HttpRequest();
            }
            _needSendDefaultMail = false;
        }
        ProxyUser.Instance.ReqServerControl();

        // Traditional builds also close the account-switch panel here.
        if (ConfigManager.Instance.IsTraditional)
        {
            HudManager.Instance.CloseHud(HudType.HudSwitchAccount, false);
        }
    }

    private bool _needSendDefaultMail = false;     //服务端没有找到存档，我们提拼存档发了的时候需要发送一个普通的邮件
    /// <summary>
    /// A non-zero result means no server save was found, and an initial one is created; a result of
    /// 0 ends the login via LoginFailed.
    /// </summary>
    private void LoadUserSaveFailed(int result)
    {
        Debug.LogError("LoadUserSaveFailed   " + result);

        // The mail flag is cleared first, so a failure after an initial upload does not send the
        // mail.
        _needSendDefaultMail = false;
        if (result != 0)
        {
            Debug.LogError("没有找到存档,需要创建一份初始存档，然后保存到服务器");
            ProxyUser.Instance.ServerId = _serverId;
            ReqLogin tmp = new ReqLogin();

            // Builds the initial save from the local JSON template for the login message, then
            // stamps the registered name and UID on it.
            string data = WebServerMonitor.Instance.GetLocalJsonData(tmp.WebMsgType, true);

            WebServerMonitor.Instance.LoginData = tmp.DeserializeObject(tmp.WebMsgType, data) as RecLogin;

            WebServerMonitor.Instance.LoginData.UserInfo.Name = MemoryTools.bianma(ProxyUser.Instance.RecRegName.Name);
            WebServerMonitor.Instance.LoginData.UserInfo.Uid = ProxyUser.Instance.RecRegName.Uid;
            // The server id and name are stored as player tags, added or overwritten, so the
            // uploaded save records its server.
            if (WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags == null)
            {
                WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
            }
            if (!WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.ServerId.ToString()))
            {
                WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags.Add(PlayerPrefsEnum.ServerId.ToString(), _serverId.ToString());

            }
            else
            {
                WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.ServerId.ToString()] = _serverId.ToString();
            }
            if (!WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.SName.ToString()))
            {
                WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags.Add(PlayerPrefsEnum.SName.ToString(), _serverName);

            }
            else
            {
                WebServerMonitor.Instance.LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.SName.ToString()] = _serverName;
            }

            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
            // Uploading goes to SaveInitUserSaveSuccess, which logs in again. If that login fails
            // once more, this method runs again.
            ProxyUser.Instance.ReqUploadUserSave(SaveInitUserSaveSuccess, SaveInitUserSaveFailed);

            // Sends an analytics event only when the template save already holds stage data.
            if (WebServerMonitor.Instance.LoginData.UserInfo.StageDic != null && WebServerMonitor.Instance.LoginData.UserInfo.StageDic.Count > 0)
            {
                Dictionary<string, object> tmpDic = new Dictionary<string, object>();
                tmpDic.Add("Name", WebServerMonitor.Instance.LoginData.UserInfo.Name);
                tmpDic.Add("Uid", WebServerMonitor.Instance.LoginData.UserInfo.Uid);
                tmpDic.Add("_serverId", _serverId.ToString());
                tmpDic.Add("_serverName", _serverName);
                TalkingDataGA.OnEvent("LoadUserSaveFailed", tmpDic);
            }
        }
        else
        {
            LoginFailed();
        }
    }

    /// <summary>
    /// After the initial save is stored, the default mail is armed and the login is repeated so
    /// LoadUserSaveSuccess can load the new save.
    /// </summary>
    void SaveInitUserSaveSuccess()
    {
        Debug.LogError("保存初始存档成功!!   :   ");
        _needSendDefaultMail = true;
        ProxyUser.Instance.ReqUserLogin(Common.DeviceId(), ProxyUser.Instance.RecRegName.Key, ProxyUser.Instance.RecRegName.Name, ProxyUser.Instance.RecRegName.Uid, LoginType.LoginByUid, LoadUserSaveSuccess, LoadUserSaveFailed);

    }
    void SaveInitUserSaveFailed(int result)
    {
        if (result != 0)
        {
            Debug.LogError("保存初始存档失败!!   :   " + result);
        }
        LoginFailed();
    }

    /// <summary>
    /// Logs the SDK user out only if we were logged in on the Tencent channel. Setting IsLogin
    /// false after being logged in also uploads the save on binding channels.
    /// </summary>
    public void LoginFailed()
    {
        if (IsLogin && ConfigManager.Instance.IsTencentChannel)
        {
            CallJavaManager.Instance.TencentUserLogout();
        }

        IsLogin = false;

        LoginSuccessToGettingUserSave = false;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.TENCENT_LOGIN_NOTIFY.ToString());
    }
}

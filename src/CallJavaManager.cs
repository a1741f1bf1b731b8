/*
 * Bridges the game to the Android activity through Unity's Java interop. One lazily created
 * instance looks up the current activity once, and most methods forward a call by name to that
 * object, converting its result. When the activity could not be obtained, Content is null and each
 * method returns a local answer instead, usually from ConfigManager or a fixed default. Most calls
 * also catch Java exceptions and fall back the same way, though several let them reach the caller.
 * Some answers are cached in fields after the first non-empty result, and two flags stop repeated
 * calls.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Newtonsoft.Json;
using PG;

public class CallJavaManager
{
    #region --本地方法调用--

    private static CallJavaManager m_pIns = null;

    /// <summary>
    /// Cached channel string; empty means not fetched yet, so an empty answer from Java is fetched
    /// again on the next call.
    /// </summary>
    string TDAppChannel;
    /// <summary>
    /// Cached version strings, filled by their getters only when the lookup returns a non-empty
    /// value; otherwise each call retries.
    /// </summary>
    string Version;
    string UIVersion;
    string ConfigVersion;

    /// <summary>
    /// -1 means not fetched yet; any other value is returned as is by GetPhoneUseMobileType.
    /// </summary>
    int MobileType = -1;

    private AndroidJavaClass _agent;
    private AndroidJavaObject _content;

    /// <summary>
    /// Signature hash from the last IsCorrect lookup; it starts at 0, so the first IsCorrect call
    /// always queries the package manager.
    /// </summary>
    private int hashCode;

    /// <summary>
    /// Set by replenishPay after its first call so later calls return at once for the life of this
    /// instance.
    /// </summary>
    private bool _replenishPay = false;
    /// <summary>
    /// Guards User_Login so it reaches Java once; only TencentUserLogout clears it.
    /// </summary>
    public bool isUser_Login = false;

    // Cache the point here if is abroad.
    private string point = "{\"9\":{\"price\":\"NT$8.00\",\"currencyCode\":\"\"},\"10\":{\"price\":\"NT$15.00\",\"currencyCode\":\"\"},\"11\":{\"price\":\"NT$23.00\",\"currencyCode\":\"\"},\"12\":{\"price\":\"NT$39.90\",\"currencyCode\":\"\"},\"37\":{\"price\":\"NT$78.00\",\"currencyCode\":\"\"},\"38\":{\"price\":\"NT$238.00\",\"currencyCode\":\"\"},\"39\":{\"price\":\"NT$389.00\",\"currencyCode\":\"\"},\"10006\":{\"price\":\"NT$788.00\",\"currencyCode\":\"\"},\"46\":{\"price\":\"NT$8.00\",\"currencyCode\":\"\"},\"47\":{\"price\":\"NT$29.90\",\"currencyCode\":\"\"},\"36\":{\"price\":\"NT$29.90\",\"currencyCode\":\"\"},\"currencyCode\":\"3\"}";

    /// <summary>
    /// Looks up UnityPlayer.currentActivity once. If that throws, the exception is swallowed and
    /// _content stays null, which makes every method below take its local fallback branch.
    /// </summary>
    public CallJavaManager()
    {
        TDAppChannel = string.Empty;

        MobileType = -1;

        try
        {
            _agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _content = _agent.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception e)
        {

        }
    }

    public AndroidJavaClass Agent { get { return _agent; } }
    public AndroidJavaObject Content { get { return _content; } }

    /// <summary>
    /// Creates the instance on first access and returns the same one afterwards, so the activity
    /// lookup in the constructor runs only once.
    /// </summary>
    public static CallJavaManager Instance
    {
        get
        {
            if (null == m_pIns && null == m_pIns)
            {
                m_pIns = new CallJavaManager();
            }

            return m_pIns;
        }
    }

    /// <summary>
    /// 支付是否在第三方SDK中审核
    /// </summary>
    public bool IsChannelPayVerified()
    {
        // A missing Java method or any other call failure is logged and reported as false, the
        // same as having no activity.
        try
        {
            if (null != Content)
            {
                return Content.Call<bool>("IsChannelPayVerified");
            }
            return false;
        }
        catch
        {
            PGDebug.LogError(" no IsChannelPayVerified");
        }
        return false;
    }

    /// <summary>
    /// 是否为需要不需要点击登录按钮自动登录
    /// </summary>
    public bool IsNeedLogin()
    {
        try
        {
            if (null != Content)
            {
                return Content.Call<bool>("IsNeedLogin");
            }
            return false;
        }
        catch
        {
            PGDebug.LogError(" no IsNeedLogin Method");
        }
        return false;
    }

    /// <summary>
    /// 判断SDK是否登录成功
    /// </summary>
    public bool IsLogin()
    {
        try
        {
            if (null != Content)
            {
                return Content.Call<bool>("IsLogin");
            }
            return false;
        }
        catch
        {
            PGDebug.LogError(" no IsLogin Method");
        }
        return false;
    }

    /// <summary>
    /// 调用第三方SDK的登录验证等
    /// </summary>
    public void SDKLogin()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("SDKLogin");
            }
        }
        catch
        {
            PGDebug.LogError(" no SDKLogin Method");
        }
    }

    /// <summary>
    /// 向android传入订单信息
    /// </summary>
    public void PreBuy(string _gameInfoStr)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("PreBuy", _gameInfoStr);
            }
        }
        catch
        {
            PGDebug.LogError("no PreBuy");
        }
    }

    /// <summary>
    /// Builds userId_price_name_timestamp_env, with the timestamp as local time in yyyyMMddHHmmss
    /// and env "prd" or "dev" from ConfigManager.PRD. For user 1001 buying an item named Gold
    /// priced 6 in production, the result is 1001_6_Gold_, then the 14-digit timestamp, then _prd.
    /// </summary>
    string getOrderNum(BuyData _payItem)
    {
        string env = "prd";
        if (ConfigManager.Instance.PRD)
        {
            env = "prd";
        }
        else
        {
            env = "dev";
        }

        return ProxyUser.Instance.UserId + "_" + _payItem.Price + "_" + _payItem.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + env;
    }

    /// <summary>
    /// 向android传入购买信息
    /// </summary>
    public void Buy(BuyData _payItem, string _receiverName, string _receiveMethod, float discount = 1f)
    {
        // Sends the item's PayCode with the name and method strings and the discount, which
        // defaults to 1. There is no try here, so a Java exception reaches the caller.
        if (Content != null)
        {
            Content.Call("Billing", _payItem.PayCode, _receiverName, _receiveMethod, discount);
        }
    }

    /// <summary>
    /// Builds a query fragment that starts with '&amp;', so it appends after existing parameters.
    /// Values are concatenated without encoding. It reads ProxyUser.Instance.RecLogin.UserInfo, so
    /// it needs login data to be loaded first, or it throws.
    /// </summary>
    string gotoPaymentStatistics()
    {
        string webParam = string.Empty;

        string clientTime = PGCollectClient.Instance.DependData.Ticks.ToString();
        string idg = Constant.IDG;
        string serverId = PGCollectClient.Instance.DependData.ServerID.ToString();
        string deviceId = PGCollectClient.Instance.DependData.DeviceID.ToString();
        string roleLv = ProxyUser.Instance.RecLogin.UserInfo.Lv.ToString();
        string playerId = ProxyUser.Instance.RecLogin.UserInfo.PlayerId.ToString();
        string vipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv.ToString();

        webParam = "&IDG=" + idg + "&ServerId=" + serverId + "&DeviceId=" + deviceId + "&RoleLv=" + roleLv + "&VipLv=" + vipLv + "&PlayerId=" + playerId + "&ClientTime=" + clientTime;
        Debug.LogError("=============statistics=>" + webParam);
        return webParam;
    }

    /// <summary>
    /// Unlike most methods here this has no try, so a failing Java call throws to the caller.
    /// </summary>
    public void PaySuccessByUserId(string userId, string deviceId)
    {
        if (Content != null)
        {
            Content.Call("PaySuccessByUserId", userId, deviceId);

        }
    }

    public void Restore()
    {

    }

    /// <summary>
    /// Any Java failure is swallowed, so callers get no signal that registration did not reach the
    /// activity.
    /// </summary>
    public void RegisterUserInfo(string userID, string deviceID, string userName, int serverID)
    {
        if (Content != null)
        {
            try
            {
                Content.Call("RegisterUserInfo", userID, deviceID, userName, serverID);
            }
            catch (Exception e)
            {
            }

        }
    }

    /// <summary>
    /// No try block; an exception from the Java call reaches the caller.
    /// </summary>
    public void Exit()
    {
        if (Content != null)
        {
            Content.Call("Exit");
        }
    }

    public int isMusicOn()
    {
        return -1;
    }

    public void More()
    {
        if (Content != null)
        {
            Content.Call("More");
        }
        else
        {
        }
    }

    /// <summary>
    /// Returns the cached channel once set. With no activity it uses "EditorTest". The Java call
    /// has no try, so a failure throws and leaves the cache empty.
    /// </summary>
    public string GetTDAppChannel()
    {
        if (!string.IsNullOrEmpty(TDAppChannel))
        {
            return TDAppChannel;
        }

        if (null != Content)
        {
            TDAppChannel = Content.Call<string>("GetTDAppChannel");
        }
        else
        {
            TDAppChannel = "EditorTest";
        }

        return TDAppChannel;
    }

    /// <summary>
    /// Takes index 4 of the pieces Util produces from GetVersion() and '.', so a five-part version
    /// like a.b.c.d.7 gives 7. Fewer than five pieces, including an empty version, give 1. A
    /// non-numeric fifth piece makes int.Parse throw.
    /// </summary>
    public int GetChannelID()
    {
        string[] stringArray = Util.GetStringArrayFromString(GetVersion(), '.');

        if (stringArray.Length >= 5)
        {
            return int.Parse(stringArray[4]);
        }
        return 1;
    }

    /// <summary>
    /// An empty or failed lookup stores an empty string, which the check above treats as not
    /// cached, so the Java call is retried every time.
    /// </summary>
    public string GetVersion()
    {
        if (!string.IsNullOrEmpty(Version))
        {
            return Version;
        }

        try
        {
            if (null != Content)
            {
                Version = Content.Call<string>("getVersionCode");
            }
            else
            {
                Version = string.Empty;
            }
        }
        catch
        {
            Version = string.Empty;
        }

        return Version;
    }

    public string GetUIVersion()
    {
        if (!string.IsNullOrEmpty(UIVersion))
        {
            return UIVersion;
        }

        try
        {
            if (null != Content)
            {
                UIVersion = Content.Call<string>("getUIVersionCode");
            }
            else
            {
                UIVersion = string.Empty;
            }
        }
        catch
        {
            UIVersion = string.Empty;
        }

        return UIVersion;
    }

    /// <summary>
    /// Same caching as GetVersion, except that an empty Java answer or a missing activity falls
    /// back to ConfigManager's ConfigVersion before returning.
    /// </summary>
    public string GetConfigVersion()
    {
        if (!string.IsNullOrEmpty(ConfigVersion))
        {
            return ConfigVersion;
        }

        try
        {
            if (null != Content)
            {
                ConfigVersion = Content.Call<string>("getConfigVersionCode");
            }
            else
            {
                ConfigVersion = string.Empty;
            }
        }
        catch
        {
            ConfigVersion = string.Empty;
        }

        // A non-empty value from ConfigManager is cached here too, so later calls skip the Java
        // lookup.
        if (string.IsNullOrEmpty(ConfigVersion))
        {
            ConfigVersion = ConfigManager.Instance.ConfigVersion;
        }

        return ConfigVersion;
    }

    /// <summary>
    /// With an activity, Java decides. With no activity or a failed call, the answer comes from the
    /// channel string: false for one specific channel value and true for every other.
    /// </summary>
    public bool hasSmallPointPay()
    {
        bool hasSmallPointPay = false;
        try
        {
            if (null != Content)
            {
                hasSmallPointPay = Content.Call<bool>("hasSmallPointPay");
            }
            else
            {

                string channelID = Instance.GetTDAppChannel();
                if (channelID == "4399")//4399
                {
                    hasSmallPointPay = false;
                }
                else
                {
                    hasSmallPointPay = true;
                }
            }
        }
        catch
        {
            // With an activity present, GetTDAppChannel calls Java again here and has no try, so a
            // second failure can escape this catch.
            string channelID = Instance.GetTDAppChannel();
            if (channelID == "4399")//4399
            {
                hasSmallPointPay = false;
            }
            else
            {
                hasSmallPointPay = true;
            }
        }
        return hasSmallPointPay;
    }


    /// <summary>
    /// Java decides when reachable; otherwise, and on any failure, ConfigManager's IsTencentChannel
    /// flag is used.
    /// </summary>
    public bool isTencentChannel()
    {
        bool isTecentChannel = false;
        try
        {
            if (null != Content)
            {
                isTecentChannel = Content.Call<bool>("isTencentChannel");
            }
            else
            {
                isTecentChannel = ConfigManager.Instance.IsTencentChannel;
            }
        }
        catch
        {
            isTecentChannel = ConfigManager.Instance.IsTencentChannel;
        }
        return isTecentChannel;
    }

    public bool hasIPLogo()
    {
        bool haveIp = false;
        try
        {
            if (null != Content)
            {
                haveIp = Content.Call<bool>("hasIPLogo");
            }
            else
            {
                haveIp = ConfigManager.Instance.HaveIp;
            }
        }
        catch
        {
            haveIp = ConfigManager.Instance.HaveIp;
        }
        return haveIp;
    }

    /// <summary>
    /// The Java method is IsAutoLogin and returns an int that is cast straight to SDKPlatform, so
    /// the Java side's numbers must match the enum values. None covers no activity and failures.
    /// </summary>
    public SDKPlatform IsTencentLogin()
    {
        SDKPlatform isLogin = SDKPlatform.None;
        try
        {
            if (null != Content)
            {
                isLogin = (SDKPlatform)Content.Call<int>("IsAutoLogin");
            }
            else
            {
                isLogin = SDKPlatform.None;
            }
        }
        catch
        {
            isLogin = SDKPlatform.None;
        }
        return isLogin;
    }

    /// <summary>
    /// The ConfigManager value is both the starting default and the fallback; only a successful
    /// Java call replaces it.
    /// </summary>
    public bool IsAutoInvokeLoginBtn()
    {
        bool isAuto_Login = ConfigManager.Instance.NeedAuto_Login;
        try
        {
            if (null != Content)
            {
                isAuto_Login = Content.Call<bool>("IsAutoInvokeLoginBtn");

            }
            else
            {
                isAuto_Login = ConfigManager.Instance.NeedAuto_Login;
            }
        }
        catch
        {
            isAuto_Login = ConfigManager.Instance.NeedAuto_Login;
        }
        return isAuto_Login;
    }

    /// <summary>
    /// True only means the call reached Java without throwing; the login result itself is not
    /// returned here.
    /// </summary>
    public bool QQLogin()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("QQLogin");
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    public bool WXLogin()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("WXLogin");
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    public bool YKLogin()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("YKLogin");
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Clears isUser_Login before calling Java, so User_Login can run again even when this call
    /// fails or there is no activity.
    /// </summary>
    public bool TencentUserLogout()
    {
        isUser_Login = false;
        try
        {
            if (null != Content)
            {
                Content.Call("letUserLogout");
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
    }

    public void onPauseShowAD()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("onPauseShowAD");

            }
            else
            {
            }
        }
        catch
        {

        }
    }

    public void onLoadingShowAD()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("onLoadingShowAD");

            }
            else
            {
            }
        }
        catch
        {

        }
    }

    public void hidePauseAD()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("hidePauseAD");

            }
            else
            {
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Both the no-activity case and a failed call yield an empty string, so callers cannot tell
    /// them apart.
    /// </summary>
    public string GetTencentOpenId()
    {
        try
        {
            if (null != Content)
            {
                return Content.Call<string>("getUserId");
            }
            else
            {
                return string.Empty;
            }
        }
        catch
        {
            return string.Empty;
        }
    }

    public string GetTencentOpenName()
    {
        try
        {
            if (null != Content)
            {
                return Content.Call<string>("getUserName");
            }
            else
            {
                return string.Empty;
            }
        }
        catch
        {
            return string.Empty;
        }
    }

    public void needReLogin()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("needReLogin");
            }
            else
            {
                return;
            }
        }
        catch
        {
            return;
        }

        return;
    }

    public void hideFloatingAdView()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("hideFloatingAdView");

            }
            else
            {
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Defaults to true, so with no activity or a failed call the caller acts as if a pay loading
    /// step exists.
    /// </summary>
    public bool hasPayLoading()
    {
        bool hasPayLoading = true;
        try
        {
            if (null != Content)
            {
                hasPayLoading = Content.Call<bool>("hasPayLoading");
            }
            else
            {
                hasPayLoading = true;
            }
        }
        catch
        {
            hasPayLoading = true;
        }

        return hasPayLoading;
    }

    /// <summary>
    /// Cached after the first lookup unless Java returns -1, which is indistinguishable from not
    /// fetched and causes a fresh call. With no activity it becomes 1. The Java call has no try, so
    /// a failure throws.
    /// </summary>
    public int GetPhoneUseMobileType()
    {
        if (MobileType != -1)
        {
            return MobileType;
        }

        if (null != Content)
        {
            MobileType = Content.Call<int>("GetPhoneUseMobileType");
        }
        else
        {
            MobileType = 1;
        }

        return MobileType;
    }

    public void ShowBaiduPause()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("ShowBaiduPause");
            }
        }
        catch (Exception e)
        {
            PGDebug.Log(null != e ? e.Message : "<null>");
        }
    }

    /// <summary>
    /// 向android发起登录
    /// </summary>
    public void Login(string _receiverName, string _receiveMethod)
    {
        // With no activity, or when the call throws, it reports "SUCCESS" to PGIAPManager straight
        // away, so the login flow continues without the native side.
        try
        {
            if (Content != null)
            {
                Content.Call("Login", _receiverName, _receiveMethod);
            }
            else
            {
                PGIAPManager.sharedInstance.LoginResult("SUCCESS");
            }

        }
        catch (Exception e)
        {
            PGDebug.Log(null != e ? e.Message : "<null>");
            PGIAPManager.sharedInstance.LoginResult("SUCCESS");
        }
    }


    /// <summary>
    /// Returns false for the channel "PingCe", true when there is no activity, and otherwise
    /// compares the app's signing signature hash with the accepted values in check.
    /// </summary>
    public bool IsCorrect()
    {
        if (GetTDAppChannel().Equals("PingCe"))
        {
            return false;
        }

        if (Content != null)
        {
            // Skips the package manager lookup once a matching hash is stored; a non-matching hash
            // is looked up again on every call.
            if (check(hashCode))
            {
                // 如果有值了：
                return true;
            }
            // These calls are not wrapped in try, so a failure in any package manager step throws
            // to the caller.
            AndroidJavaObject packageManager = Content.Call<AndroidJavaObject>("getPackageManager");
            string packageName = Content.Call<string>("getPackageName");
            int flag = packageManager.GetStatic<int>("GET_SIGNATURES");
            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flag);
            AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
            // Only the first signature is hashed; no signatures at all count as not correct.
            if (signatures != null && signatures.Length > 0)
            {
                hashCode = signatures[0].Call<int>("hashCode");
                PGDebug.Log("获取到的hashCode：" + hashCode);
                return check(hashCode);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Linear search of a fixed list of two values; true only on an exact match.
    /// </summary>
    private bool check(int hashCode)
    {
        int[] legalHashCodes = new int[] { -1897326800, -2020137424 };
        foreach (int legalCode in legalHashCodes)
        {
            if (legalCode == hashCode)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// receive message
    /// </summary>
    public void registCallback(MonoBehaviour _receiver, string _receiveMethod)
    {
        // The Java side receives only the receiver's GameObject name and the method name as
        // strings, so the name the object has at call time is what is sent.
        try
        {
            if (Content != null)
            {
                Content.Call("InitWebView", _receiver.gameObject.name, _receiveMethod);
            }
        }
        catch (Exception e)
        {
            PGDebug.Log(null != e ? e.Message : "<null>");
        }
    }

    public void openUrl(string _url)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("OpenURL", _url);
            }
        }
        catch (Exception e)
        {
            PGDebug.Log(null != e ? e.Message : "<null>");
        }
    }

    /// <summary>
    /// No try block; an exception from the Java call reaches the caller.
    /// </summary>
    public void MoreGame()
    {
        if (Content != null)
        {
            Content.Call("moreGame");
        }
    }

    public void finishReleaseItem()
    {
        try
        {
            if (Content != null)
            {
                Content.Call("finishReleaseItem");
            }
        }
        catch
        {

        }
    }

    // 自动续费
    public void replenishPay(string receiverName, string receiveMethod)
    {
        // 调用游戏需要进行判断，如果已经调用过的话就不要再次调用，appweb会通知SDK在进入游戏前应调用一次就足够了。
        if (_replenishPay)
        {
            return;
        }

        try
        {
            if (Content != null)
            {
                Content.Call("replenishPay", receiverName, receiveMethod);
            }
        }
        catch
        {

        }

        _replenishPay = true;
    }

    // 给续费页面的按钮事件
    public void replenishPayForBtn(string receiverName, string receiveMethod)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("replenishPay", receiverName, receiveMethod);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// The argument is forwarded to the Java method named "VerifySwith" unchanged.
    /// </summary>
    public void SetSwitch(string replenishPay)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("VerifySwith", replenishPay);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Asks Java whether each listed package is installed, in list order, and stops at the first
    /// one found after requesting its app name. Any failure ends the scan silently.
    /// </summary>
    public void CheckHasPoJie()
    {
        try
        {
            if (Content != null)
            {
                List<string> packageNameList = new List<string>()
                {
                   "com.thirdmoney.crack",
                   "com.paojiao.youxia",
                   "com.saitesoft.gamecheater",
                   "org.sbtools.master",
                   "org.sbtools.gamehack",
                   "idv.aqua.bulldog",
                   "com.zhangkongapp.joke.bamenshenqi",
                   "com.xiongmaoxia.gameassistant",
                   "com.uucun113393.android.cms",
                   "com.paojiao.backupmanager",
                   "com.muzhiwan.gamehelper.memorymanager",
                   "com.lizimodifier",
                   "com.joke.bamenzhushou",
                   "com.huluxia.gametools",
                   "com.guangsu.browser",
                   "com.cih.gamecih2",
                   "com.android.xxx",
                   "cn.mc1.sq",
                   "catch_.me_.if_.you_.can_",
                   "com.xxAssistant",
                   "com.huang.hl",
                   "com.huati",
                   "com.cyjh.gundam",
                   "com.huati",
                   "com.igamecool",
                   "com.iplay.assistant",
                   "com.oozhushou",
                   "com.touch18.tools",
                   "com.work.kyo.fuzhu",
                   "com.youxi.market2"
                };

                for (int i = 0; i < packageNameList.Count; i++)
                {
                    bool hasApk = Content.Call<bool>("HasApk", packageNameList[i]);

                    if (hasApk)
                    {
                        string appName = Content.Call<string>("GetAppName", packageNameList[i]);
                        return;
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The Java side receives a full path under Application.persistentDataPath, so picName must be
    /// a file name relative to that folder.
    /// </summary>
    public void Share(string picName)
    {
        try
        {
            if (Content != null)
            {
                Content.Call("share", Application.persistentDataPath + "/" + picName);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// MG是否已经登录
    /// </summary>
    public bool CheckMGIsLogin()
    {
        // Unlike most checks here, a failed Java call counts as logged in (true), while a missing
        // activity counts as not logged in.
        bool IsLogin = false;
        if (Content != null)
        {
            try
            {
                IsLogin = Content.Call<bool>("MgIsLogin");
            }
            catch (System.Exception e)
            {
                IsLogin = true;
            }

        }
        else
        {
            IsLogin = false;
        }

        return IsLogin;

    }

    /// <summary>
    /// 返回计费点是否为海外计费点
    /// </summary>
    public bool BillingPointIsAbroad()
    {
        // Java decides when reachable; otherwise ConfigManager's BillingPointIsAbroad is used.
        bool BillingPointIsAbroad = false;
        try
        {
            if (Content != null)
            {
                BillingPointIsAbroad = Content.Call<bool>("BillingPointIsAbroad");
            }
            else
            {
                BillingPointIsAbroad = ConfigManager.Instance.BillingPointIsAbroad;
            }
        }
        catch
        {
            BillingPointIsAbroad = ConfigManager.Instance.BillingPointIsAbroad;
        }
        return BillingPointIsAbroad;
    }

    public bool IsAutoRepay()
    {
        bool isAutoRepay = false;
        try
        {
            if (Content != null)
            {
                isAutoRepay = Content.Call<bool>("IsAutoRepay");
            }
            else
            {
                isAutoRepay = ConfigManager.Instance.IsAutoRepay;
            }
        }
        catch
        {
            isAutoRepay = ConfigManager.Instance.IsAutoRepay;
        }

        return isAutoRepay;
    }

    public bool IsNeedAccumulate()
    {
        // Defaults to true; only a successful Java call can make it false.
        bool IsNeedAccumulate = true;
        try
        {
            if (Content != null)
            {
                IsNeedAccumulate = Content.Call<bool>("IsNeedAccumulate");
            }
            else
            {
                IsNeedAccumulate = true;
            }
        }
        catch
        {
            IsNeedAccumulate = true;
        }

        return IsNeedAccumulate;
    }

    /// <summary>
    /// Overwrites the cached point field on every call, replacing it with an empty string when
    /// there is no activity or the call fails.
    /// </summary>
    public string getAbroadBillingPoint()
    {
        try
        {
            if (Content != null)
            {
                point = Content.Call<string>("getAbroadBillingPoint");
            }
            else
            {
                point = string.Empty;
            }
        }
        catch
        {
            point = string.Empty;
        }

        return point;
    }

    /// <summary>
    /// Returns the input text unchanged when there is no activity or the Java call fails, so
    /// callers always get a usable string.
    /// </summary>
    public string S2t(string text)
    {
        string getText = string.Empty;

        try
        {
            if (Content != null)
            {
                getText = Content.Call<string>("s2t", text);
            }
            else
            {
                getText = text;
            }
        }
        catch
        {
            getText = text;
        }
        return getText;
    }

    /// <summary>
    /// Returns the input text unchanged when there is no activity or the Java call fails.
    /// </summary>
    public string T2s(string text)
    {
        string getText = string.Empty;
        try
        {
            if (Content != null)
            {
                getText = Content.Call<string>("t2s", text);
            }
            else
            {
                getText = text;
            }
        }
        catch
        {
            getText = text;
        }
        return getText;
    }

    public bool IsBindingChannels()
    {
        bool IsBindingChannels = false;
        try
        {
            if (null != Content)
            {
                IsBindingChannels = Content.Call<bool>("IsBindingChannels");
            }
            else
            {
                IsBindingChannels = ConfigManager.Instance.IsBindingChannels;
            }
        }
        catch
        {
            IsBindingChannels = ConfigManager.Instance.IsBindingChannels;
        }
        return IsBindingChannels;
    }

    /// <summary>
    /// Serializes the CharInfo snapshot to JSON and sends it with the enum member name, for example
    /// "levelUp". Exceptions, including those from CreateCharInfo when user data is missing, are
    /// swallowed, and nothing is sent.
    /// </summary>
    public void DoSdkGetUserInfoByCP(UploadCharInfoType type)
    {
        if (null != Content)
        {
            try
            {
                CharInfo _charInfo = this.CreateCharInfo();
                Content.Call("doSdkGetUserInfoByCP", type.ToString(), JsonConvert.SerializeObject(_charInfo));
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Snapshot of the current user for the SDK. Profession, gender and balance id are fixed, and
    /// the fighting capacity is cast to int, so any fractional part is dropped. It needs
    /// ProxyUser.Instance.RecLogin.UserInfo to be loaded.
    /// </summary>
    public CharInfo CreateCharInfo()
    {
        return new CharInfo()
        {
            zoneid = ProxyUser.Instance.ServerId,
            zonename = ProxyUser.Instance.ServerName,
            rolename = ProxyUser.Instance.NickName,
            roleid = ProxyUser.Instance.UserId,
            professionid = "0",
            profession = "0",
            gender = "0",
            rolelevel = ProxyUser.Instance.RecLogin.UserInfo.Lv,
            power = (int)Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack, ProxyUser.Instance.RecLogin.UserInfo.Defence, ProxyUser.Instance.RecLogin.UserInfo.Health),
            vip = ProxyUser.Instance.RecLogin.UserInfo.VipLv,
            balanceid = 1,
            balancename = "金砖",
            balancenum = ProxyUser.Instance.RecLogin.UserInfo.Gold
        };
    }


    /// <summary>
    /// Field names become the JSON keys sent by DoSdkGetUserInfoByCP, so renaming a field changes
    /// what the Java side receives.
    /// </summary>
    public class CharInfo
    {
        public int zoneid;
        public string zonename;
        public int roleid;
        public string rolename;
        public string professionid;
        public string profession;
        public string gender;
        public int rolelevel;
        public int power;
        public int vip;
        public int balanceid;
        public string balancename;
        public int balancenum;
    }

    public class Balance
    {
        public int balanceid;
        public string balancename;
        public int balancenum;
    }

    /// <summary>
    /// Members are sent by name through ToString, so renaming one changes the string passed to
    /// Java.
    /// </summary>
    public enum UploadCharInfoType
    {
        enterServer,
        levelUp,
        createRole,
        exitServer,
    }

    public bool IsGamePRD()
    {
        // True is the starting value, but with no activity or a failed call ConfigManager.PRD
        // decides.
        bool IsGamePRD = true;
        try
        {
            if (null != Content)
            {
                IsGamePRD = Content.Call<bool>("IsGamePRD");
            }
            else
            {
                IsGamePRD = ConfigManager.Instance.PRD;
            }
        }
        catch
        {
            IsGamePRD = ConfigManager.Instance.PRD;
        }
        return IsGamePRD;
    }

    public bool IsCollectPRD()
    {
        // With no activity the collect config asset is loaded from Resources. A missing asset
        // makes Load return null, the field access throws, and the catch turns that into false,
        // unlike IsGamePRD's ConfigManager fallback.
        bool IsPRD = true;
        try
        {
            if (null != Content)
            {
                IsPRD = Content.Call<bool>("IsCollectPRD");
            }
            else
            {
                PGCollectConfig collectconfig = Resources.Load<PGCollectConfig>("Config/PGCollectConfig");
                IsPRD = collectconfig._pgCollectEnv == PG_COLLECT_ENV.PRD;
            }
        }
        catch
        {
            IsPRD = false;
        }
        return IsPRD;
    }


    /// <summary>
    /// Filled by Newtonsoft deserialization, so JSON keys map to these field names and missing keys
    /// keep the default false or null.
    /// </summary>
    public class AndroidBuildConfig
    {
        public bool IsPRD;
        public bool GuideOpen;
        public bool SystemAllOpen;
        public bool UnlockAllLevel;
        public bool LogEnabled;
        public bool FakeBilling;
        public bool HaveIP;
        public bool IsTencentChannel;
        public bool LogWebInfo;
        public string GameName;
        public string ConfigVersion;
        public string NoIPLogoName;
        public string SpecialPlatform;
        public string TDKey;
        public string TDWebProtocol;
        public bool IsCollectPRD;
        public bool IsAutoRepay;
    }

    /// <summary>
    /// Returns null when there is no activity or the call or parsing fails, so callers must handle
    /// a null config.
    /// </summary>
    public AndroidBuildConfig GetAndroidBuildConfig()
    {
        AndroidBuildConfig androidBuildConfig = null;
        if (null != Content)
        {
            try
            {
                string json = Content.Call<string>("GetAndroidBuildConfig");
                androidBuildConfig = JsonConvert.DeserializeObject<AndroidBuildConfig>(json);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        return androidBuildConfig;
    }

    /// <summary>
    /// The enum is sent as its int value, so the Java side depends on TraditionalLoginType's
    /// numbering.
    /// </summary>
    public void SetSDKLoginType(TraditionalLoginType loginType)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("SetSDKLoginType", (int)loginType);
            }
        }
        catch
        {
            Debug.LogError("no such method SetSDKLoginType");
        }
    }

    public void User_Start()
    {
        try
        {
            if (null != Content)
            {
                Content.Call("User_Start");
            }
        }
        catch
        {
        }
    }

    public void User_Regist(string uid, string uname)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("User_Regist", uid, uname);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The flag is set before the call, so a failed or skipped Java call still blocks later
    /// attempts until TencentUserLogout resets it.
    /// </summary>
    public void User_Login(string uid, string uname)
    {
        if (isUser_Login)
        {
            return;
        }
        isUser_Login = true;
        try
        {
            if (null != Content)
            {
                Content.Call("User_Login", uid, uname);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// False when there is no activity or the call fails; otherwise whatever Java returns.
    /// </summary>
    public bool FacebookShare()
    {
        bool flag = false;
        try
        {
            if (null != Content)
            {
                flag = Content.Call<bool>("FacebookShare");
            }
        }
        catch
        {
            flag = false;
        }
        return flag;
    }

    public void BillingPointOperation(int type, string BuyName, string Price)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("BillingPointOperation", type, BuyName, Price);
            }
        }
        catch { }
    }

    public void Player_Level(int UserLv)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("Player_Level", UserLv);
            }
        }
        catch
        {
        }
    }

    public void Level_FirstComp(string LevelID, string levelSystemType)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("Level_FirstComp", LevelID, levelSystemType);
            }
        }
        catch { }
    }

    public void Level_Failed(string LevelID, string levelSystemType)
    {
        try
        {
            if (null != Content)
            {
                Content.Call("Level_Failed", LevelID, levelSystemType);
            }
        }
        catch { }
    }

    /// <summary>
    /// Sends the current user's id as a string and nickname; the LevelID argument is not passed on.
    /// </summary>
    public void Guide_Finish(string LevelID)
    {
        try
        {
            if (null != Content)
            {
                //1:userId 2:userName
                Content.Call("Guide_Finish", ProxyUser.Instance.UserId.ToString(), ProxyUser.Instance.NickName);
            }
        }
        catch { }
    }

    /// <summary>
    /// Adds the current user's id and nickname to the two amounts; failures are swallowed.
    /// </summary>
    public void TotalPayEvent(int consumption, int curPrice)
    {
        try
        {
            if (null != Content)
            {
                //1 累计充值 2 当前充值 3:userId 4:userName
                Content.Call("TotalPayEvent", consumption, curPrice, ProxyUser.Instance.UserId.ToString(), ProxyUser.Instance.NickName);
            }
        }
        catch
        {

        }
    }


    #endregion
}

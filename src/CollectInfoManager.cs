/*
 * Collects game analytics and forwards them to the TalkingData SDK. A lazily created singleton
 * that survives scene loads starts an SDK session and binds the device ID as an anonymous account.
 * It listens to the IAP manager's billing start and finish events to report charge requests and
 * successes, and it offers static helpers for item, mission, currency and custom events. Every
 * custom event starts from the base attributes built by GetDefaultParam. Most SDK calls are gated
 * by CheckPlatformIsOK, so nothing reaches the SDK unless reporting is enabled and the game runs
 * on Android.
 */
using PG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectInfoManager : MonoBehaviour
{
 private static CollectInfoManager m_pIns = null;

 public static CollectInfoManager instance
 {
 get {
 // On first access with no instance, this creates a new GameObject carrying this component. Awake
 // runs inside AddComponent and sets m_pIns itself, so the assignment stores the same object.
 if (null == m_pIns)
 {
 GameObject go =new GameObject("CollectInfoManager");
 m_pIns = go.AddComponent<CollectInfoManager>();
 }
 return m_pIns;
 }
 }


 //下面是日志、TalkingData相关变量
 public bool enableLog;
 /// <summary>
 /// Master switch read by CheckPlatformIsOK. While it is false, every gated SDK call is skipped and
 /// OnGUI shows a warning box.
 /// </summary>
 public bool enableTalkingData = true;
 /// <summary>
 /// Stays null until InitTalkingData succeeds. SetAccountName, SetLevel and SetGameServer drop
 /// their values while it is null.
 /// </summary>
 private TDGAAccount _account;
 private bool _start;
 bool TipBar_Show = true;
 int TipBar_YPos = 20;
 int TipBar_YDelta = 30;
 /// <summary>
 /// Seconds the tip bar has been shown, accumulated by OnGUI.
 /// </summary>
 float currentShowTime; 
 /// <summary>
 /// BuyStart sets this and BuyFinished reuses it, so a finish reports the order ID of the most
 /// recent start.
 /// </summary>
 public string OrderID = string.Empty; //订单号

 void Awake()
 {
 // Only one instance is kept: any later copy destroys its own GameObject, and the first copy is
 // kept across scene loads.
 if (m_pIns != null)
 {
 if (m_pIns != this)
 {
 Destroy(gameObject);
 }
 return;
 }

 m_pIns = this;
 DontDestroyOnLoad(this);
 }

 void OnEnable()
 {
 // The handlers are attached only while the component is enabled. OnDisable removes the same
 // handlers, so re-enabling does not add duplicate reports.
 PGIAPManager.OnBillingStart += BuyStart;
 PGIAPManager.OnBillingFinished += BuyFinished;
 }

 void OnDisable()
 {
 PGIAPManager.OnBillingStart -= BuyStart;
 PGIAPManager.OnBillingFinished -= BuyFinished;
 }

 // Use this for initialization
 void Start()
 {
 InitTalkingData();
 }

 // Update is called once per frame
 void Update()
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 }

 void OnGUI()
 {
 if (!TipBar_Show)
 {
 return;
 }

 //TalkingData是否可用的内容30秒后自动消失
 currentShowTime += Time.deltaTime;
 // After more than 30 accumulated seconds the bar is hidden, and nothing in this class sets
 // TipBar_Show back to true.
 if (currentShowTime > 30.0f)
 {
 TipBar_Show = false;
 currentShowTime = 0.0f;
 return;
 }

 //现在只有TalkingData统计关闭时，需要提示
 if (!instance.enableTalkingData)
 {
 // Drawn at x 10, y 20 + 30 = 50, with a size of 200 by 25.
 GUI.Box(new Rect(10, TipBar_YPos + TipBar_YDelta, 200, 25), "TalkingData is Close!!!");
 }
 }

 /// <summary>
 /// Starts an SDK session with the configured key and channel and binds the account to the real
 /// device ID. It then copies the nickname onto the account, and after login also the level and the
 /// server name. Any exception is logged and swallowed, which can leave _account null or only
 /// partly set. Resuming from pause calls this method again.
 /// </summary>
 public void InitTalkingData()
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 string tdGameSiteCode = string.Empty;
 tdGameSiteCode = ConfigManager.Instance.TalkingDataKey;
 try
 {
 PGDebug.LogError("TalkingData Init");
			TalkingDataGA.OnStart(tdGameSiteCode, CallJavaManager.Instance.GetTDAppChannel());
 _account = TDGAAccount.SetAccount(Common.GetReallyDeviceId());
 SetAccountName();
 if (ProxyUser.Instance.RecLogin != null)
 {
 SetLevel(ProxyUser.Instance.RecLogin.UserInfo.Lv);
 if (!string.IsNullOrEmpty(ProxyUser.Instance.ServerName))
 {
 SetGameServer(ProxyUser.Instance.ServerName);
 }
 }

 _account.SetAccountType(AccountType.ANONYMOUS);
 PGDebug.LogError("TalkingData Init Over");
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex != null ? ex.Message : "<null>");
 }
 }

 /// <summary>
 /// Applies only after the account is bound and the user has logged in. Otherwise the value is
 /// dropped, not queued, which is the same rule SetLevel and SetGameServer follow.
 /// </summary>
 public void SetAccountName()
 {
 if (_account != null && ProxyUser.Instance.RecLogin != null)
 {
 _account.SetAccountName(ProxyUser.Instance.NickName);
 }
 }

 public void SetLevel(int level)
 {
 if (_account != null && ProxyUser.Instance.RecLogin != null)
 {
 _account.SetLevel(level);
 }
 }

 /// <summary>
 /// Set GameServer for TalkData Game Analytic 
 /// </summary>
 /// <param name="gameServer">server name</param>
 public void SetGameServer(string gameServer)
 {
 if (_account != null && ProxyUser.Instance.RecLogin != null)
 {
 _account.SetGameServer(gameServer);
 }
 }

 void OnApplicationPause(bool pause)
 {
 // Before login a pause neither ends nor restarts the session. After login, going to background
 // ends the SDK session and resuming rebuilds it through InitTalkingData.
 if (ProxyUser.Instance.RecLogin == null)
 {
 return;
 }
 if (!CheckPlatformIsOK())
 {
 return;
 }
 if (pause)
 {
 TalkingDataGA.OnEnd();
 }
 else
 {
 InitTalkingData();
 }
 }

 void OnApplicationQuit()
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 TalkingDataGA.OnEnd();
 }

 /// <summary>
 /// 把string[]转成;分隔的string
 /// </summary>
 /// <param name="strs"></param>
 /// <returns></returns>
 public static string StringArray2String(string[] strs)
 {
 // Joins the elements with ';', so {"a","b"} gives "a;b". A null array gives an empty string.
 string ret = string.Empty;
 if (null != strs)
 {
 ret += string.Join(";", strs);
 }
 return ret;
 }

 public static void Log(string logInfo)
 {
 // Reading instance here can create the manager object on the first call.
 if (instance.enableLog)
 {
 PGDebug.Log("CollectInfoManager>>>" + logInfo);
 }
 }

 private static bool CheckPlatAndStr(string[] strs, int Length = 0)
 {
 // True when strs is non-null and has at least Length elements. The default Length 0 accepts any
 // non-null array, including an empty one.
 if (strs == null || strs.Length < Length)
 {
 return false;
 }

 return true;
 }

 #region IAP相关

 public void BuyStart(BuyData _item)
 {
 Log("BuyStart:" + _item.ToString());
 // The price is scaled on the object returned by Clone rather than on the argument, so 600 is
 // reported as 6.
 _item = _item.Clone();
 _item.Price = _item.Price * 0.01F;
 // The click event and the new order ID come before the platform check. OrderID is therefore
 // refreshed on every platform, while the SDK charge request is sent only on Android and outside
 // IAP debug mode.
 TalkingDataEvent(global::TalkingDataEvent.RMB_Click, _item.Name, _item.Price.ToString(), string.Empty);
 OrderID = CreateOrderID(); //生成订单号

 if (!CheckPlatformIsOK())
 {
 return;
 }
 if (!PGIAPManager.sharedInstance.debugMode)
 {
 TDGAVirtualCurrency.OnChargeRequest(OrderID, _item.Name, _item.Price, "CNY", 0, CallJavaManager.Instance.GetTDAppChannel());
 }
 }

 //獲取交易單號
 public string CreateOrderID()
 {
 // Builds fourteen digits of local time (yyyyMMddHHmmss), an underscore and a random integer from
 // 100 to 999999, because the integer Range excludes its upper bound.
 return string.Empty + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100, 1000000);
 }

 //购买失败时上报失败的返回代码
 public void BuyFailed(BuyData _item, string ret)
 {
 // TD 充值的名字和金额
 TalkingDataEvent(global::TalkingDataEvent.RMB_Failed, CallJavaManager.Instance.GetTDAppChannel() + "_" + _item.Name, CallJavaManager.Instance.GetTDAppChannel() + "_" + (_item.Price / 100.0F).ToString(), ret);
 }

 //购买完成，不管成功或者失败，返回IAPType，是否购买成功, 购买返回码
 public void BuyFinished(BuyData _item, bool success, string code)
 {
 if (!success)
 {
 // Failures go only to BuyFailed, which prefixes the channel to the name and price and divides the
 // price by 100 itself.
 BuyFailed(_item, code);
 return;
 }

 // The raw, unscaled price is kept for the IAPSuccess report below.
 float price = _item.Price;
 _item = _item.Clone();
 _item.Price = _item.Price * 0.01F;

 TalkingDataEvent(global::TalkingDataEvent.User_Paying, _item.Name, _item.Price.ToString(), string.Empty);
 TalkingDataEvent(global::TalkingDataEvent.RMB_Finish, _item.Name, _item.Price.ToString(), string.Empty);
 // A stored flag keyed TD_BuyRMB_<item name> records an earlier purchase of that item, so
 // RMB_Finish_NoRepeat fires only for the first successful purchase of each item name while the
 // flag persists.
 bool buySameRmbBefore = PGPlayerPrefs.GetInt(PlayerPrefsEnum.TD_BuyRMB.ToString() + "_" + _item.Name, 0) > 0 ? true : false;
 if (!buySameRmbBefore)
 {
 TalkingDataEvent(global::TalkingDataEvent.RMB_Finish_NoRepeat, _item.Name, _item.Price.ToString(), string.Empty);
 PGPlayerPrefs.SetInt(PlayerPrefsEnum.TD_BuyRMB.ToString()+"_"+_item.Name, 1);
 }

 if (!CallJavaManager.Instance.IsChannelPayVerified())
  {
      // Sent only when the channel does not verify payment itself, before the platform check. It
      // uses the OrderID from the last BuyStart and the unscaled price.
      PGCollectClient.Instance.IAPSuccess(ProxyUser.Instance.RecLogin.UserInfo, OrderID, price);  
  }

 if (!CheckPlatformIsOK())
 {
 return;
 }
 if (!PGIAPManager.sharedInstance.debugMode)
 {
 TDGAVirtualCurrency.OnChargeSuccess(OrderID);
 }
 }
 #endregion //IAP相关

 #region TalkingData
 public static void OnReward(double virtualCurrencyAmount, string reason)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 // The static SDK wrappers below share one pattern: they return unless CheckPlatformIsOK passes,
 // then call the SDK inside try/catch so an SDK exception is only logged. Reward reporting is also
 // skipped in IAP debug mode.
 if (!PGIAPManager.sharedInstance.debugMode)
 {
 try
 {
 TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }

 }

 /// <summary>
 /// 统计虚拟币购买行为
 /// </summary>
 /// <param name="item">Item.</param>
 /// <param name="itemNumber">Item number.</param>
 /// <param name="priceInVirtualCurrency">Price in virtual currency.</param>
 public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 try
 {
 TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }
 public static void OnUse(string item, int itemNumber)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 // Counts of zero or below are ignored.
 if (itemNumber <= 0)
 {
 return;
 }
 try
 {
 TDGAItem.OnUse(item, itemNumber);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }

 public static void OnBegin(string missonId)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 try
 {
 TDGAMission.OnBegin(missonId);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }

 public static void OnCompleted(string missonId)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 try
 {
 TDGAMission.OnCompleted(missonId);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }

 public static void OnFailed(string missonId, string failedCause)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 try
 {
 TDGAMission.OnFailed(missonId, failedCause);
 }
 catch (Exception ex)
 {
 PGDebug.LogError(ex.ToString());
 }
 }

 /// <summary>
 /// DataManager supplies per-event config: the attribute names the three positional values are
 /// stored under, and whether the event is reported only once. A configured name that is empty
 /// drops its value. The platform check happens inside onEvent, so the once-only flag is set even
 /// when nothing is sent.
 /// </summary>
 public static void TalkingDataEvent(TalkingDataEvent talkingEvent, string param1 = "", string param2 = "", string param3 = "")
 {
 Dictionary<string, string> paramMap = GetDefaultParam();

 TalkingData talkingDataInfo = DataManager.GetTalkingData(talkingEvent);
 if (talkingDataInfo == null)
 {
 PGDebug.LogError("talkingData = null!!!");
 return;
 }
 // Concatenating the enum gives its name, so this key matches the one written with ToString below.
 if (talkingDataInfo.OnlyReportOnce!=0 && PlayerPrefsUtil.GetInt(PlayerPrefsEnum.TalkingDataEvent_.ToString()+ talkingEvent, 0) != 0)
 {
 return;
 }

 // Dictionary.Add throws if a configured name equals a default key such as DeviceModel or repeats
 // another Param name.
 if (!string.IsNullOrEmpty(talkingDataInfo.Param1)) paramMap.Add(talkingDataInfo.Param1, param1);
 if (!string.IsNullOrEmpty(talkingDataInfo.Param2)) paramMap.Add(talkingDataInfo.Param2, param2);
 if (!string.IsNullOrEmpty(talkingDataInfo.Param3)) paramMap.Add(talkingDataInfo.Param3, param3);
 onEvent(talkingEvent.ToString(), paramMap);
 if (talkingDataInfo.OnlyReportOnce != 0)
 {
 PlayerPrefsUtil.SetInt(PlayerPrefsEnum.TalkingDataEvent_.ToString() + talkingEvent.ToString(), 1);
 }
 }

 public static void OnLevelRewardGet(TalkingDataEvent talkingEvent, IDictionary<string, int> _paramMap)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 Dictionary<string, string> paramMap = GetDefaultParam();
 // Each count is stored as a string. The event goes straight to the SDK, bypassing the editor
 // logging in onEvent.
 foreach (KeyValuePair<string, int> item in _paramMap)
 {
 paramMap.Add(item.Key, item.Value.ToString());
 }
 TalkingDataGA.OnEvent(talkingEvent.ToString(), paramMap);
 }

 public static void OnShopPurchase(TalkingDataEvent talkingEvent, string _itemName, int _itemNum)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 Dictionary<string, string> paramMap = GetDefaultParam();
 // The item name becomes the attribute key, with the count as its value.
 paramMap.Add(_itemName, _itemNum.ToString());
 TalkingDataGA.OnEvent(talkingEvent.ToString(), paramMap);
 }

 /// <summary>
 /// 所有涉及到获得和消耗金币以及银币的事件统计
 /// </summary>
 /// <param name="talkingEvent"></param>
 /// <param name="_sourceFlow">获得或消耗 方式</param>
 /// <param name="_sourceCount">n个金币或银币</param>
 public static void OnSourcesOutputConsumpt(TalkingDataEvent talkingEvent, string _sourceFlow, int _sourceCount)
 {
 #region 统计日常任务产出
 //金币
 if (talkingEvent == global::TalkingDataEvent.Gold_Get)
 {
 // Gold and silver flows reach the collect client before the platform check, so they are sent on
 // every platform. Gains are mapped with SourceGetChineseType and uses with SourceUseChineseType.
 // Use counts are negated, so spending 50 gold sends -50, and other event types skip this block.
 PGCollectClient.Instance.SourceOutputConsumpt(ProxyUser.Instance.RecLogin.UserInfo, ItemType.Gold, (int)_sourceFlow.Convert2EnumType<SourceGetChineseType>(), _sourceCount);
 }
 //金币消耗
 else if (talkingEvent == global::TalkingDataEvent.Gold_Use)
 {
 PGCollectClient.Instance.SourceOutputConsumpt(ProxyUser.Instance.RecLogin.UserInfo, ItemType.Gold, (int)_sourceFlow.Convert2EnumType<SourceUseChineseType>(), -_sourceCount);
 }
 //银币
 else if (talkingEvent == global::TalkingDataEvent.Silver_Get)
 {
 PGCollectClient.Instance.SourceOutputConsumpt(ProxyUser.Instance.RecLogin.UserInfo, ItemType.Silver, (int)_sourceFlow.Convert2EnumType<SourceGetChineseType>(), _sourceCount);
 }
 //银币消耗
 else if (talkingEvent == global::TalkingDataEvent.Silver_Use)
 {
 PGCollectClient.Instance.SourceOutputConsumpt(ProxyUser.Instance.RecLogin.UserInfo, ItemType.Silver, (int)_sourceFlow.Convert2EnumType<SourceUseChineseType>(), -_sourceCount);
 }
 #endregion

 if (!CheckPlatformIsOK())
 {
 return;
 }
 Dictionary<string, string> paramMap = GetDefaultParam();
 // The flow string becomes the attribute key, with the count as its value.
 paramMap.Add(_sourceFlow, _sourceCount.ToString());
 TalkingDataGA.OnEvent(talkingEvent.ToString(), paramMap);
 PGDebug.LogError(talkingEvent + "\t" + _sourceFlow + "\t" + _sourceCount);
 }

 public static void OnVipLevel(int _vipLevel, int _vipExp)
 {
 if (!CheckPlatformIsOK())
 {
 return;
 }
 Dictionary<string, string> paramMap = GetDefaultParam();
 paramMap.Add("VipLevel", _vipLevel.ToString());
 paramMap.Add("VipExp", _vipExp.ToString());
 TalkingDataGA.OnEvent(global::TalkingDataEvent.Vip_Level.ToString(), paramMap);
 PGDebug.LogError(global::TalkingDataEvent.Vip_Level.ToString() + "\t" + _vipLevel + "\t" + _vipExp);
 }

 static Dictionary<string, string> GetDefaultParam()
 {
 Dictionary<string, string> paramMap = new Dictionary<string, string>();
 // Prepending string.Empty turns a null value into an empty string.
 paramMap.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
 paramMap.Add("DeviceID", string.Empty+ TalkingDataGA.GetDeviceId());
 if (ProxyUser.Instance.RecLogin != null)
 {
 // Added only after login, as "<userId>_<nickname>".
 paramMap.Add("UserId0", string.Empty + ProxyUser.Instance.UserId.ToString()+"_"+ProxyUser.Instance.NickName);
 }

 return paramMap;
 }

 private static void onEvent(string eventId, Dictionary<string, string> attributes)
 {
 // Events with an empty id or a null map are dropped. In the editor with LogTD set, the event and
 // its non-device attributes are printed before the platform check, so logging works even though
 // nothing is sent off Android.
 if (string.IsNullOrEmpty(eventId) || null == attributes)
 {
 return;
 }
 if (Application.isEditor && ConfigManager.Instance.LogTD)
 {
 PGDebug.Log("TD -> EventName : " + eventId);
 if (attributes != null)
 {
 foreach (var item in attributes)
 {
 if (item.Key == "DeviceType" || item.Key == "DeviceModel" || item.Key == "DeviceID")
 {
 continue;
 }
 PGDebug.Log("Param\t" + item.Key + "\t : " + item.Value);
 }
 }
 }
 if (!CheckPlatformIsOK())
 {
 return;
 }
 TalkingDataGA.OnEvent(eventId, attributes);
 }

 public static bool CheckPlatformIsOK()
 {
 // True only when enableTalkingData is set and the runtime platform is Android, so the editor and
 // every other platform get false. Reading instance can create the manager.
 if (!instance.enableTalkingData)
 {
 return false;
 }
 if (Application.platform == RuntimePlatform.Android)
 {
 return true;
 }

 return false;
 }
 #endregion
}

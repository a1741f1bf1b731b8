using System;
using PG;
using UnityEngine;

/// <summary>
/// 支付管理: starts real-money purchases through the channel SDK (CallJavaManager.Buy) and reports
/// how they end: paid when the SDK answers "SUCCESS", else failed with the answer as the fail code.
/// </summary>
public class PGIAPManager : MonoBehaviour
{
    /// <summary>
    /// Carrier of the phone, as CallJavaManager.GetPhoneUseMobileType numbers it.
    /// </summary>
    public enum Mobile_Type
    {
        DX = 3,
        IOS = 4,
    }

    private static PGIAPManager _sharedInstance;

    public static PGIAPManager sharedInstance
    {
        get
        {
            if (_sharedInstance == null)
            {
                _sharedInstance = FindObjectOfType<PGIAPManager>();
                if (_sharedInstance == null)
                {
                    _sharedInstance = new GameObject("PGIAPManager").AddComponent<PGIAPManager>();
                }
            }
            return _sharedInstance;
        }
    }

    public static event EventResultWithPayItem OnBillingStart;
    public static event EventResultWithPayItemResult OnBillingFinished;

    /// <summary>
    /// Test billing of the build config (FakeBilling); purchases still go through the SDK.
    /// </summary>
    public bool debugMode;

    /// <summary>
    /// 1 switches the buy buttons to the "get" wording (GlobalText).
    /// </summary>
    public int Declaration;

    public bool PopAwardPanel;

    /// <summary>
    /// Method the SDK calls on this object with its payment answer.
    /// </summary>
    public string smsCallResultMethodName = "SmsCallResult";

    private PayStateInfo _payState;
    private EventResultWithPayStateInfo _successCallback;
    private EventResultWithPayStateInfo _failedCallback;
    private Action<bool> _overCallback;

    public Mobile_Type MobileType
    {
        get { return (Mobile_Type)CallJavaManager.Instance.GetPhoneUseMobileType(); }
    }

    void Awake()
    {
        if (_sharedInstance != null && _sharedInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        _sharedInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Starts paying for the BuyData row buyDataId. successCallback or failCallback, then
    /// overCallback(paid), run when it ends.
    /// </summary>
    public void BuyItemTrigger(int buyDataId, EventResultWithPayStateInfo successCallback, EventResultWithPayStateInfo failCallback, Action<bool> overCallback = null)
    {
        BuyData buyData = DataManager.GetBuyDataByID(buyDataId);
        if (buyData == null || _payState != null)
        {
            PGDebug.LogError(buyData == null ? "BuyData not found: " + buyDataId : "a purchase is already in progress");
            PayStateInfo info = new PayStateInfo(buyData);
            info.IsProcess = false;
            if (failCallback != null)
            {
                failCallback(info);
            }
            if (overCallback != null)
            {
                overCallback(false);
            }
            return;
        }

        _payState = new PayStateInfo(buyData);
        _successCallback = successCallback;
        _failedCallback = failCallback;
        _overCallback = overCallback;

        if (OnBillingStart != null)
        {
            OnBillingStart(buyData);
        }

        if (CallJavaManager.Instance.Content == null)
        {
            _finish("NO_PAY_CHANNEL");
            return;
        }
        try
        {
            CallJavaManager.Instance.Buy(buyData, gameObject.name, smsCallResultMethodName, ProxyUser.Instance.RmbDiscount);
        }
        catch (Exception e)
        {
            PGDebug.LogError("Buy: " + e.Message);
            _finish("PAY_CALL_FAILED");
        }
    }

    /// <summary>
    /// The SDK's payment answer ("SUCCESS" when paid); it ends the order in progress.
    /// </summary>
    public void SmsCallResult(string result)
    {
        PGDebug.Log("SmsCallResult: " + result);
        if (_payState == null)
        {
            return;
        }
        _finish(result == "SUCCESS" ? null : string.IsNullOrEmpty(result) ? "UNPAID" : result);
    }

    // failCode null: paid
    private void _finish(string failCode)
    {
        PayStateInfo info = _payState;
        bool paid = failCode == null;
        EventResultWithPayStateInfo done = paid ? _successCallback : _failedCallback;
        Action<bool> over = _overCallback;
        _payState = null;
        _successCallback = null;
        _failedCallback = null;
        _overCallback = null;

        info.IsProcess = false;
        if (OnBillingFinished != null)
        {
            OnBillingFinished(info.PayItem, paid, failCode);
        }
        if (done != null)
        {
            done(info);
        }
        if (over != null)
        {
            over(paid);
        }
    }

    /// <summary>
    /// The SDK login answer ("SUCCESS" when signed in).
    /// </summary>
    public void LoginResult(string result)
    {
        PGDebug.Log("LoginResult: " + result);
    }

    /// <summary>
    /// Opens an event page in the SDK's web view; hudType is the panel it was opened from.
    /// </summary>
    public void OpenWebView(string url, HudType hudType)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        PGDebug.Log("OpenWebView " + url + " from " + hudType);
        CallJavaManager.Instance.openUrl(url);
    }

    /// <summary>
    /// Whether the BuyData row is sold in the gold shop (a BuyGold / BuyGoldVIP gift bag).
    /// </summary>
    public bool IsBuyShopGoldItem(int buyDataId)
    {
        foreach (GiftBagData data in DataManager.GiftBagData)
        {
            if (data.BuyId == buyDataId && (data.GiftBagType == GiftBagType.BuyGold || data.GiftBagType == GiftBagType.BuyGoldVIP))
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Produces display prices and currency conversions for purchasable items. When the config marks
 * billing points as abroad, prices and a currency code come from a JSON string returned by the
 * Java bridge; that JSON is parsed once and cached in m_PriceJsonData. Otherwise prices come from
 * BuyData.Price in hundredths and are formatted with the yuan sign. GetCurrencyType recomputes the
 * currency and stores it in CurrencyType on every call, and Init calls it once. The conversion
 * methods truncate their results to int.
 */
using System;
using System.Text.RegularExpressions;
using LitJson;

/// <summary>
/// 本地支付价格
/// </summary>
public class ProxyLocalPay : Singleton<ProxyLocalPay>
{
    /// <summary>
    /// All three rates are 1, so both conversion methods return the truncated input for each listed
    /// currency.
    /// </summary>
    public const float RMB2DOLLAR = 1f;
    public const float RMB2NTDOLLAR = 1f;
    public const float RMB2HKDOLLAR = 1f;

    public CurrencyType CurrencyType;

    /// <summary>
    /// Filled by the first call that receives a non-empty billing string and reused afterward. The
    /// code reads item ids as keys holding a price field, plus a top-level currencyCode.
    /// </summary>
    private JsonData m_PriceJsonData;

    public ProxyLocalPay()
    {

    }

    public override void Init()
    {
        base.Init();
        GetCurrencyType();
    }

    /// <summary>
    /// 获取显示用的价格
    /// </summary>
    /// <param name="buyData"></param>
    /// <returns></returns>
    public string GetPriceUI(BuyData buyData)
    {
        string price = string.Empty;
        if (buyData == null)
        {
            return price;
        }

        if (ConfigManager.Instance.BillingPointIsAbroad)
        {
            string billingPoint = CallJavaManager.Instance.getAbroadBillingPoint();
            if (!string.IsNullOrEmpty(billingPoint))
            {
                if (m_PriceJsonData == null)
                {
                    m_PriceJsonData = JsonMapper.ToObject(billingPoint);
                }

                if (m_PriceJsonData == null)
                {
                    UnityEngine.Debug.LogError("getAbroadBillingPoint 返回内容错误: " + billingPoint);
                }

                if (m_PriceJsonData != null)
                {
                    // An id missing from the JSON yields an empty string rather than a local
                    // price.
                    if (!StringExtension.ContainsKey(m_PriceJsonData, buyData.Id.ToString()))
                    {
                        return string.Empty;
                    }

                    // The abroad price is returned as the JSON text; GetPrice can strip it back to
                    // a number.
                    string itemPrice = m_PriceJsonData[buyData.Id.ToString()]["price"].ToString();
                    price = itemPrice;
                }
            }
        }
        else
        {
            // Price is stored in hundredths: 1280 becomes 12.80 and shows as ￥12.80.
            price = FormatPriceUI(buyData.Price / 100f, "￥");
        }

        return price;
    }

    /// <summary>
    /// 从价格字符串中取出数值
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public float GetPrice(string str)
    {
        float price = 0f;
        if (str != null && str != string.Empty)
        {
            // Keeps only digits and dots, so "￥12.80" becomes "12.80".
            str = Regex.Replace(str, "[^\\d.\\d]", string.Empty);
            // Text with two dots, such as "1.2.3", fails this check and the result stays 0.
            if (Regex.IsMatch(str, "^[+-]?\\d*[.]?\\d*$"))
            {
                price = float.Parse(str);
            }
        }
        return price;
    }

    /// <summary>
    /// 获取当前货币类型
    /// </summary>
    /// <returns></returns>
    public CurrencyType GetCurrencyType()
    {
        CurrencyType type = global::CurrencyType.RMB;
        if (ConfigManager.Instance.BillingPointIsAbroad)
        {
            string billingPoint = CallJavaManager.Instance.getAbroadBillingPoint();
            if (!string.IsNullOrEmpty(billingPoint))
            {
                if (m_PriceJsonData == null)
                {
                    m_PriceJsonData = JsonMapper.ToObject(billingPoint);
                }

                if (m_PriceJsonData == null)
                {
                    UnityEngine.Debug.LogError("getAbroadBillingPoint 返回内容错误: " + billingPoint);
                }

                if (m_PriceJsonData != null)
                {
                    // currencyCode is parsed as an integer and cast straight to CurrencyType.
                    string currencyCode = m_PriceJsonData["currencyCode"].ToString();
                    type = (CurrencyType)int.Parse(currencyCode);
                }
            }
        }
        else
        {
            type = global::CurrencyType.RMB;
        }

        this.CurrencyType = type;
        return this.CurrencyType;
    }

    public string GetPriceUI(int buyDataID)
    {
        BuyData buyData = DataManager.GetBuyDataByID(buyDataID);
        return GetPriceUI(buyData);
    }

    public int GetActurePriceByCurrencyType(BuyData buyData)
    {
        // Round trip from display text to RMB: ￥12.80 is stripped to 12.8, converted, and
        // truncated to 12.
        float price = ProxyLocalPay.Instance.GetPrice(ProxyLocalPay.Instance.GetPriceUI(buyData));
        return Convert2RMB(price);
    }

    /// <summary>
    /// 转换为人民币
    /// </summary>
    /// <param name="_money"></param>
    /// <returns></returns>
    public int Convert2RMB(float _money)
    {
        // Calls GetCurrencyType each time, which also refreshes the CurrencyType field.
        CurrencyType type = GetCurrencyType();
        float money = 0f;
        switch (type)
        {
            case global::CurrencyType.RMB:
                money = _money;
                break;
            case global::CurrencyType.Dollar:
                money = _money / RMB2DOLLAR;
                break;
            case global::CurrencyType.HKDollar:
                money = _money / RMB2HKDOLLAR;
                break;
            case global::CurrencyType.NTC:
                money = _money / RMB2NTDOLLAR;
                break;
            // A currency outside the listed cases leaves money at 0, so the result is 0.
            default:
                break;
        }
        return GetInt(money);
    }

    /// <summary>
    /// 转换为当前货币
    /// </summary>
    /// <param name="_money"></param>
    /// <returns></returns>
    public int Convert2CurMoney(float _money)
    {
        CurrencyType type = GetCurrencyType();
        float money = 0f;
        switch (type)
        {
            case global::CurrencyType.RMB:
                money = _money;
                break;
            case global::CurrencyType.Dollar:
                money = _money * RMB2DOLLAR;
                break;
            case global::CurrencyType.HKDollar:
                money = _money * RMB2HKDOLLAR;
                break;
            case global::CurrencyType.NTC:
                money = _money * RMB2NTDOLLAR;
                break;
            default:
                break;
        }
        return GetInt(money);
    }

    /// <summary>
    /// 转换为当前货币并加上货币符号
    /// </summary>
    /// <param name="_money"></param>
    /// <returns></returns>
    public string Convert2CurMoneyAddUnit(float _money)
    {
        CurrencyType type = GetCurrencyType();
        float money = 0f;
        string result = string.Empty;
        switch (type)
        {
            case global::CurrencyType.RMB:
                money = _money;
                // GetInt truncates before formatting, so the shown value always ends in .00; for
                // example 12.8 shows as ￥12.00.
                result = FormatPriceUI(GetInt(money), "￥");
                break;
            case global::CurrencyType.Dollar:
                money = _money * RMB2DOLLAR;
                result = FormatPriceUI(GetInt(money), "NT$");
                break;
            case global::CurrencyType.HKDollar:
                money = _money * RMB2HKDOLLAR;
                result = FormatPriceUI(GetInt(money), "NT$");
                break;
            case global::CurrencyType.NTC:
                money = _money * RMB2NTDOLLAR;
                result = FormatPriceUI(GetInt(money), "NT$");
                break;
            // A currency outside the listed cases returns an empty string.
            default:
                break;
        }
        return result;
    }

    public string FormatPriceUI(float priceValue, string prefixSymbol = "￥")
    {
        // The f2 format always shows two decimals.
        return string.Format("{0}{1}", prefixSymbol, priceValue.ToString("f2"));
    }

    public int GetInt(float _process)
    {
        // The cast truncates toward zero: 12.99 gives 12 and -1.5 gives -1.
        return (int)_process;
    }
}

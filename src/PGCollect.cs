/*
 * Reports game telemetry events by building one key-value parameter set per event, signing it with
 * an MD5 hash and posting it as serialized data to a configured URL. Every public reporting method
 * fills a SortedList and hands it to sendRequest, which sends it through sendPostRequest and
 * stores the serialized body in the cache under the event code and a tick value. When a send
 * succeeds, that cache entry is cleared and any cached data is resubmitted through
 * summitCachedData as one batch. Init must run first, because every method reads the five
 * collaborators it stores.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// 数跑SDK数据统计
/// </summary>
public class PGCollect
{
    /// <summary>
    /// Created on the first read of Instance, with no lock around the null check; the private
    /// constructor leaves Instance as the only way to get an object.
    /// </summary>
    private static PGCollect instance;

    /// <summary>
    /// Supplies the per-device and per-account values (ticks, channel, server, device, user, secret
    /// key) that every request reads; it is null until Init runs.
    /// </summary>
    protected IPGCollectDependData pgCollectDependData;

    /// <summary>
    /// Supplies the URL that both live requests and cached-data submissions are posted to.
    /// </summary>
    protected IPGCollectConfig pgCollectConfig;

    /// <summary>
    /// Performs the actual network call for a prepared WWW and invokes the success or failure
    /// callback.
    /// </summary>
    protected IRequest request;

    /// <summary>
    /// Turns the parameter collections into the string that becomes the POST body.
    /// </summary>
    protected ISerialize serialize;

    /// <summary>
    /// Stores request bodies keyed by event code and ticks until a success clears them, and hands
    /// cached data back for batch submission.
    /// </summary>
    protected IPGCollectCache collectCache;

    private PGCollect()
    {
    }

    public static PGCollect Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PGCollect();
            }

            return instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_pgCollectDependData"></param>
    /// <param name="_pgCollectConfig"></param>
    /// <param name="_request"></param>
    /// <param name="_serialize"></param>
    /// <param name="_collectCache"></param>
    public void Init(IPGCollectDependData _pgCollectDependData, IPGCollectConfig _pgCollectConfig, IRequest _request, ISerialize _serialize, IPGCollectCache _collectCache)
    {
        // All five collaborators are stored before any call into them. Calling a reporting method
        // before this runs throws a NullReferenceException on the first field access.
        pgCollectDependData = _pgCollectDependData;
        pgCollectConfig = _pgCollectConfig;
        request = _request;
        serialize = _serialize;
        collectCache = _collectCache;

        // Gives the cache the method that posts stored data, so anything left from earlier sends
        // is submitted right at startup.
        collectCache.SummitCachedData(summitCachedData);
    }

    /// <summary>
    /// 注册设备
    /// </summary>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void RegistDevice(Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Keys in a SortedList are kept in sorted order, and that order fixes the order in which
        // values are joined for the hash in sendPostRequest. Adding a key twice throws an
        // ArgumentException.
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // The numeric code goes into the body as text, while the PG_COLLECT_OPC value below is
        // used only as the cache key.
        sendParams.Add("opc", 10.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("deviceid", pgCollectDependData.DeviceID.ToString());
        // SortedList accepts a null value here, and a null value adds nothing to the hashed
        // string.
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);

        sendRequest(PG_COLLECT_OPC.OPC_REGIST_DEVICE, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 启动设备
    /// </summary>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void DeviceLogin(Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Same fields as RegistDevice; only the code and the enum value differ.
        sendParams.Add("opc", 11.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("deviceid", pgCollectDependData.DeviceID.ToString());
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);
        sendRequest(PG_COLLECT_OPC.OPC_LOGIN_DEVICE, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 角色创建登录
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void PlayerLogin(UserInfo _userInfo, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        // Extends the device fields with the device model, the user id and the role's VIP level,
        // level and player id taken from _userInfo, which must not be null.
        SortedList<string, string> sendParams = new SortedList<string, string>();
        sendParams.Add("opc", 100.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);
        sendParams.Add("deviceid", pgCollectDependData.DeviceID.ToString());
        sendParams.Add("devicemodel", pgCollectDependData.DeviceModel);
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        // Every method that reads _userInfo dereferences it, so a null _userInfo throws before
        // anything is sent.
        sendParams.Add("viplv", _userInfo.VipLv.ToString());
        sendParams.Add("rolelv", _userInfo.Lv.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        sendRequest(PG_COLLECT_OPC.OPC_PLAYER_LOGIN, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 充值正常完成
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_orderId"></param>
    /// <param name="_price"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void IAP(UserInfo _userInfo, string _orderId, float _price, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Purchase event: adds an idg value from the dependency data, the order id and the charged
        // amount.
        sendParams.Add("opc", 200.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);
        sendParams.Add("deviceid", pgCollectDependData.DeviceID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("viplv", _userInfo.VipLv.ToString());
        sendParams.Add("rolelv", _userInfo.Lv.ToString());
        sendParams.Add("idg", pgCollectDependData.IDG);
        sendParams.Add("orderid", _orderId);
        // A float's ToString uses the current culture, so the decimal separator in chargemoney
        // depends on the device locale.
        sendParams.Add("chargemoney", _price.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        sendRequest(PG_COLLECT_OPC.OPC_IAP, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 玩家信息更新
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_cp"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void UpdateData(UserInfo _userInfo, int _cp, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Sends a full snapshot of the player's progress and currencies along with the
        // caller-supplied cp value.
        sendParams.Add("opc", 300.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("exp", _userInfo.Exp.ToString());
        sendParams.Add("lv", _userInfo.Lv.ToString());
        sendParams.Add("vipexp", _userInfo.VipExp.ToString());
        sendParams.Add("viplv", _userInfo.VipLv.ToString());
        sendParams.Add("gold", _userInfo.Gold.ToString());
        sendParams.Add("silver", _userInfo.Silver.ToString());
        // The value sent under the key vit is read from _userInfo.TiLi.
        sendParams.Add("vit", _userInfo.TiLi.ToString());
        sendParams.Add("cp", _cp.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());
        sendParams.Add("name", _userInfo.NameShow);

        sendRequest(PG_COLLECT_OPC.OPC_UPDATE_DATA, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 角色创建完成登录
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void RegistPlayer(UserInfo _userInfo, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Carries the device model under the key device, where PlayerLogin uses devicemodel, and
        // also adds the OS string.
        sendParams.Add("opc", 150.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("thirdpartyaccount", pgCollectDependData.ThirdPartyAccount);
        sendParams.Add("deviceid", pgCollectDependData.DeviceID.ToString());
        sendParams.Add("device", pgCollectDependData.DeviceModel);
        sendParams.Add("os", pgCollectDependData.OS);
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("name", _userInfo.NameShow);

        sendRequest(PG_COLLECT_OPC.OPC_REGIST_PLAYER, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 资源消耗统计
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_itemType"></param>
    /// <param name="_sourceFlow"></param>
    /// <param name="_sourceCount"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void SourceOutputConsumpt(UserInfo _userInfo, ItemType _itemType, int _sourceFlow, int _sourceCount, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Resource change event: srctype is the integer value of the ItemType, moduleid takes
        // _sourceFlow and deltavalue takes _sourceCount unchanged.
        sendParams.Add("opc", 1050.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("viplv", _userInfo.VipLv.ToString());
        sendParams.Add("rolelv", _userInfo.Lv.ToString());
        // The enum is cast to int, so the numeric value of the member goes on the wire, not its
        // name.
        sendParams.Add("srctype", ((int)_itemType).ToString());
        sendParams.Add("moduleid", _sourceFlow.ToString());
        sendParams.Add("deltavalue", _sourceCount.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        sendRequest(PG_COLLECT_OPC.OPC_SOURCE_OUTPUT_CONSUMPT, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 玩家关卡进度
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_chapterid"></param>
    /// <param name="_nodeId"></param>
    /// <param name="_star"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void FirstPassLevel(UserInfo _userInfo, int _chapterid, int _nodeId, int _star, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Sends chapter, node and star count for the level exactly as given; nothing here checks
        // that this is the first clear.
        sendParams.Add("opc", 1100.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("chapterid", _chapterid.ToString());
        sendParams.Add("nodeid", _nodeId.ToString());
        sendParams.Add("star", _star.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        sendRequest(PG_COLLECT_OPC.OPC_LEVEL_PROGRESS, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 玩家抽卡数据统计
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_lotteryType"></param>
    /// <param name="_lotteryNumber"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void DrawLottery(UserInfo _userInfo, LotteryType _lotteryType, int _lotteryNumber, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // The lottery type is cast to int; the count goes under the key _lotterynumber, with its
        // leading underscore, exactly as written.
        sendParams.Add("opc", 1200.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());
        sendParams.Add("lotterytype", ((int)_lotteryType).ToString());
        sendParams.Add("_lotterynumber", _lotteryNumber.ToString());
        sendParams.Add("username", _userInfo.NameShow);

        sendRequest(PG_COLLECT_OPC.OPC_DRAW_LOTTERY, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 玩家累计充值奖励数据统计
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="_chargePrice"></param>
    /// <param name="_rewards"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void GetAccumulateChargeRewards(UserInfo _userInfo, float _chargePrice, string _rewards, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // chargeprice is formatted with the current culture like chargemoney in IAP, and rewards
        // is sent as the caller's string.
        sendParams.Add("opc", 1201.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());
        sendParams.Add("chargeprice", _chargePrice.ToString());
        // ToString on a null _rewards throws a NullReferenceException, so callers must pass a
        // non-null string.
        sendParams.Add("rewards", _rewards.ToString());
        sendParams.Add("username", _userInfo.NameShow);

        sendRequest(PG_COLLECT_OPC.OPC_GET_ACCUMULATE_REWARDS, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 通用兑换活动容器数据统计
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="deductItems"></param>
    /// <param name="gainItems"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void GetExchangeActRewards(UserInfo _userInfo, string deductItems, string gainItems, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Sends caller-formatted strings for deducted and gained items; both must be non-null
        // because ToString is called on them.
        sendParams.Add("opc", 1202.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        sendParams.Add("deductitems", deductItems.ToString());
        sendParams.Add("gainitems", gainItems.ToString());

        sendParams.Add("username", _userInfo.NameShow);

        sendRequest(PG_COLLECT_OPC.OPC_GET_EXCHANGE_ITEMS, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 商店购买商品
    /// </summary>
    /// <param name="_userInfo"></param>
    /// <param name="shopName"></param>
    /// <param name="shopItemHoleID"></param>
    /// <param name="buyCount"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    public void BuyShopItemInfo(UserInfo _userInfo, string shopName, int shopItemHoleID, int buyCount, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {
        SortedList<string, string> sendParams = new SortedList<string, string>();
        // Posts under code 1050 and OPC_SOURCE_OUTPUT_CONSUMPT, the same pair SourceOutputConsumpt
        // uses, so both share a code and a cache category.
        sendParams.Add("opc", 1050.ToString());
        sendParams.Add("clienttime", pgCollectDependData.Ticks.ToString());
        sendParams.Add("partnerid", pgCollectDependData.ChannelID.ToString());
        sendParams.Add("serverid", pgCollectDependData.ServerID.ToString());
        sendParams.Add("userid", pgCollectDependData.UserID.ToString());
        sendParams.Add("playerid", _userInfo.PlayerId.ToString());

        // shopName must be non-null, as ToString is called on it.
        sendParams.Add("shopname", shopName.ToString());
        sendParams.Add("shopitemid", shopItemHoleID.ToString());
        sendParams.Add("buycount", buyCount.ToString());

        sendParams.Add("username", _userInfo.NameShow);
        sendRequest(PG_COLLECT_OPC.OPC_SOURCE_OUTPUT_CONSUMPT, sendParams, _successCallBack, _failCallBack);
    }

    /// <summary>
    /// 统一发送请求
    /// </summary>
    /// <param name="_opc">opc编码</param>
    /// <param name="_paramMap">请求参数</param>
    /// <param name="_successCallBack">请求成功回调</param>
    /// <param name="_failCallBack">请求失败回调</param>
    protected void sendRequest(PG_COLLECT_OPC _opc, SortedList<string, string> _paramMap, Action<string> _successCallBack, Action<string> _failCallBack)
    {
        // Ticks is read again here, apart from the clienttime value already in the map, and this
        // reading becomes the cache key for the request.
        long tTicks = pgCollectDependData.Ticks;
        // Delegate combination keeps the caller's callback first and this cleanup second. If the
        // caller passed null, the combined delegate is just this lambda, so cleanup still runs.
        _successCallBack += (_param) =>
        {
            // Removes the stored copy of this exact request, found by its code and the tick value
            // captured above.
            collectCache.ClearRequest(_opc, tTicks);
            // After each successful send, the cache is asked to submit whatever it still holds.
            collectCache.SummitCachedData(summitCachedData);
            return;
        };

        // The failure callback is passed on unchanged, so a failed send leaves its cache entry in
        // place for a later batch submission.
        string tPostData = sendPostRequest(_paramMap, _successCallBack, _failCallBack);

        // The serialized body, including the hash, is cached under the same code and ticks the
        // success callback clears.
        collectCache.CacheRequest(_opc, tTicks, tPostData);
    }

    /// <summary>
    /// 发送post请求
    /// </summary>
    /// <param name="_paramMap"></param>
    /// <param name="_successCallBack"></param>
    /// <param name="_failCallBack"></param>
    /// <returns></returns>
    protected string sendPostRequest(SortedList<string, string> _paramMap, Action<string> _successCallBack, Action<string> _failCallBack)
    {
        // Builds the string to hash from the parameter values only; keys are not included.
        StringBuilder tParamStrBuilder = new StringBuilder();

        // Enumerates in sorted key order. Example: clienttime "5" and opc "10" sort as clienttime
        // then opc, giving "510" before the secret key is appended.
        foreach (KeyValuePair<string, string> paramEntry in _paramMap)
        {
            tParamStrBuilder.Append(paramEntry.Value);
        }

        // The secret key is appended last, so the server can check the hash only if it knows the
        // same key and the same value order.
        tParamStrBuilder.Append(pgCollectDependData.SecretKey);

        string hash = StringExtension.Md5Hash(tParamStrBuilder.ToString());
        // The hash is added after it is computed, so it does not cover itself. The map is modified
        // in place, and passing a map that already holds hash throws on this Add.
        _paramMap.Add("hash", hash);

        // The hash entry sits inside the serialized body alongside the other parameters.
        string postData = serialize.SerializeObject(_paramMap);
        
        // Supplying a byte body makes WWW send a POST. The body is the UTF-8 encoding of the
        // serialized map.
        WWW tWWW = new WWW(pgCollectConfig.Url, Encoding.UTF8.GetBytes(postData));
        request.RequestServer(tWWW, _successCallBack, _failCallBack);

        return postData;
    }

    /// <summary>
    /// 提交缓存数据
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_summitSuccessCallback"></param>
    /// <param name="_summitFailCallback"></param>
    protected void summitCachedData(string _data, Action<string> _summitSuccessCallback, Action<string> _summitFailCallback)
    {
        Dictionary<string, string> sendParams = new Dictionary<string, string>();
        // The cached string is URL-escaped before it is wrapped, so it travels as one escaped
        // value inside the serialized body.
        sendParams.Add("cacheddata", WWW.EscapeURL(_data));
        // Batch submissions carry only this code and the data: no hash, secret key, ticks or
        // device fields are added.
        sendParams.Add("opc", 1000.ToString());

        // The body is posted to the same URL as live events, and the cache's own callbacks are
        // passed to the request layer so the cache learns the batch result.
        WWW tWWW = new WWW(pgCollectConfig.Url, Encoding.UTF8.GetBytes(serialize.SerializeObject(sendParams)));
        request.RequestServer(tWWW, _summitSuccessCallback, _summitFailCallback);
    }
}

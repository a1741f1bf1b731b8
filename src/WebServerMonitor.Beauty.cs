/*
 * Handles the local beauty requests: ShuangXiu, gifts, happiness awards, TiLi claims, and adding
 * to or resetting the ShuangXiu count. Each handler changes LoginData.UserInfo, fills a reply
 * obtained from GetRecWebLocalData, and passes request and reply to _broadcast. Checks run in a
 * fixed order; the first failing check writes a negative Result code and an ErrMsg, and
 * SaveLoginMsgPerFrame is set only after a successful change. Rewards go through the _addItem
 * overloads, which resolve random and bundled ids, apply them to currencies, bag and other stores,
 * and return a map of new totals keyed by id. Small helpers write timestamps under PlayerPrefsEnum
 * keys via _setNetWorkPlayerTags and read them with PlayerPrefsUtil.GetString;
 * _refreshShuangXiuCnt uses one of these timestamps to regain counts over time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Broadcast;

public partial class WebServerMonitor : MonoBehaviour
{
    /// <summary>
    /// Stores the server time minus DeltaSeconds as the ShuangXiu recovery start, so seconds
    /// already earned toward the next count carry over; a DeltaSeconds of 0 starts recovery now.
    /// The format is one that DateTime.TryParse in _getShuangXiuCntNotMaxTime can read back.
    /// </summary>
    private void _setShuangXiuCntNotMaxTime(int DeltaSeconds)
    {
        DateTime time = ServerTime.Instance.GetTime();
        time = time.AddSeconds(-DeltaSeconds);
        _setNetWorkPlayerTags(PlayerPrefsEnum.SXTime.ToString(), time.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// Returns false, with result set to DateTime.MinValue, when the SXTime tag is empty or is not
    /// a parseable date.
    /// </summary>
    private bool _getShuangXiuCntNotMaxTime(out DateTime result)
    {
        string tmp = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SXTime.ToString(), string.Empty, false, LoginData);
        return DateTime.TryParse(tmp, out result);
    }

    /// <summary>
    /// Writes a new StageRefreshInfo whose StageCountResetFlag holds only the current standard
    /// date-time string, serialized to JSON under the StageRefreshInfo key that
    /// _getStageRefreshFlag reads.
    /// </summary>
    private void _setInitStageFlag()
    {
        StageRefreshInfo refreshInfo = new StageRefreshInfo();
        refreshInfo.StageCountResetFlag.Add(Common.GetStandardCurDateTimeStr());
        _setNetWorkPlayerTags(PlayerPrefsEnum.StageRefreshInfo.ToString(), JsonConvert.SerializeObject(refreshInfo));
    }

    /// <summary>
    /// Seeds the weekly reward time at 05:00:00 two days before the current server date. For
    /// example, a server time of the 10th at 14:00 stores the 8th at 05:00:00.
    /// </summary>
    private void _initWeekLoginRewardTime()
    {
        DateTime time = ServerTime.Instance.GetTime();
        time = time.AddDays(-2);
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekRT.ToString(), time.ToString("yyyy-MM-dd") + " 05:00:00");
    }

    /// <summary>
    /// Overwrites WeekRT with the current standard date-time string from Common. The getter below
    /// returns the stored text and passes string.Empty as its default.
    /// </summary>
    private void _setWeekLoginRewardTime()
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekRT.ToString(), Common.GetStandardCurDateTimeStr());
    }

    private string _getWeekLoginRewardTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.WeekRT.ToString()
                                    , string.Empty
                                    , false
                                    , LoginData);
    }

    /// <summary>
    /// Seeds WeekNoLoopRT the same way as _initWeekLoginRewardTime, but under its own key, so the
    /// two timers are stored separately.
    /// </summary>
    private void _initWeekNoLoopLoginRewardTime()
    {
        DateTime time = ServerTime.Instance.GetTime();
        time = time.AddDays(-2);
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekNoLoopRT.ToString(), time.ToString("yyyy-MM-dd") + " 05:00:00");
    }

    private void _setWeekNoLoopLoginRewardTime()
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.WeekNoLoopRT.ToString(), Common.GetStandardCurDateTimeStr());
    }

    private string _getWeekNoLoopLoginRewardTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.WeekNoLoopRT.ToString()
                                    , string.Empty
                                    , false
                                    , LoginData);
    }

    /// <summary>
    /// Unlike the other setters, calls GetStandardCurDateTimeStr with false. The daily task getter
    /// below returns the stored string unchanged.
    /// </summary>
    private void _setDdilyTaksRefreshTime()
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.DTaskT.ToString(), Common.GetStandardCurDateTimeStr(false));
    }

    private string _getDailyTaskRefreshTime()   //获取上次每日任务刷新时间
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.DTaskT.ToString()
                                    , string.Empty
                                    , false
                                    , LoginData);
    }

    /// <summary>
    /// The shake tree and lottery pool times follow the same pattern as the others: set the key to
    /// now, then read it back as a string, each under its own key.
    /// </summary>
    private void _setShakeTreeRefreshTime()
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.DSHAKETREET.ToString(), Common.GetStandardCurDateTimeStr());
    }

    private string _getShakeTreeRefreshTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.DSHAKETREET.ToString()
                                    , string.Empty
                                    , false
                                    , LoginData);
    }

    private void _setLotteryPoolRefreshTime()
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.LotteryPoolRefreshTime.ToString(), Common.GetStandardCurDateTimeStr());
    }

    private string _getLotteryPoolRefreshTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.LotteryPoolRefreshTime.ToString(), string.Empty, false, LoginData);
    }

    /// <summary>
    /// Stamps the current time for the refresh type of every VipRefreshData row. Rows that share a
    /// refresh type write the same key, so that key ends up holding the same value.
    /// </summary>
    private void _setInitResetNum()
    {
        IList<VipRefreshData> dataList = DataManager.VipRefreshData;
        for (int i = 0; i < dataList.Count; i++)
        {
            _setTodayFixedRefreshTime((int)dataList[i].VipRefreshType, dataList[i].VipLv);
        }
    }

    /// <summary>
    /// Reads the last refresh time for one refresh type, keyed by VIPResetRefreshInfo plus the type
    /// number (type 3 reads VIPResetRefreshInfo3). An empty value becomes Common.LongLongTime. If
    /// the text then does not parse as a date, its first 10 characters are kept and " 05:00:00" is
    /// appended.
    /// </summary>
    private string _getLastRefreshTime(int VipRefreshType)
    {
        string time = PlayerPrefsUtil.GetString(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + VipRefreshType
                                       , Common.LongLongTime
                                       , false
                                       , LoginData);
        if (string.IsNullOrEmpty(time))
        {
            time = Common.LongLongTime;
        }
        DateTime result = new DateTime();
        if (DateTime.TryParse(time, out result) == false)
        {
            time = time.Substring(0, 10) + " 05:00:00";
        }
        return time;
    }

    /// <summary>
    /// Writes the current standard time under the same per-type key that _getLastRefreshTime reads.
    /// </summary>
    private void _setTodayFixedRefreshTime(int VipRefreshType, int viptype)
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.VIPResetRefreshInfo.ToString() + VipRefreshType, Common.GetStandardCurDateTimeStr());
    }

    /// <summary>
    /// Scans for the first row that matches both refresh type and VIP level and returns its
    /// AddCount, or 0 when no row matches.
    /// </summary>
    private int _getRefreshMaxNum(int VipRefreshType, int vipLv)
    {
        IList<VipRefreshData> dataList = DataManager.VipRefreshData;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (VipRefreshType == (int)dataList[i].VipRefreshType && vipLv == dataList[i].VipLv)
                return dataList[i].AddCount;
        }
        return 0;
    }

    /// <summary>
    /// These day-time getters return the stored strings as they are, with string.Empty as the
    /// default.
    /// </summary>
    private string _getLimitItemRefreshTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.LimitItemRefreshDayTime.ToString(), string.Empty, false, LoginData);
    }

    private string _getRoyalDuelRefreshTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.RoyalDuelRefreshDayTime.ToString(), string.Empty, false, LoginData);
    }

    private string _getWeaponShopRefreshTime()
    {
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.WeaponShopRefreshDayTime.ToString(), string.Empty, false, LoginData);
    }

    private string _getBeautyRefreshTime()
    {   
        return PlayerPrefsUtil.GetString(PlayerPrefsEnum.LoveT.ToString(), string.Empty, false, LoginData);
    }


    /// <summary>
    /// Deserializes the JSON written by _setInitStageFlag or _setStageRefreshFlag. Each call builds
    /// a new object, so any change to it must be stored again through _setStageRefreshFlag.
    /// </summary>
    private StageRefreshInfo _getStageRefreshFlag()
    {
        StageRefreshInfo stageRefreshInfo = JsonConvert.DeserializeObject<StageRefreshInfo>(PlayerPrefsUtil.GetString(PlayerPrefsEnum.StageRefreshInfo.ToString(), string.Empty, false, LoginData));

        return stageRefreshInfo;
    }

    private void _setStageRefreshFlag(StageRefreshInfo info)
    {
        _setNetWorkPlayerTags(PlayerPrefsEnum.StageRefreshInfo.ToString(), JsonConvert.SerializeObject(info));
    }

    /// <summary>
    /// TiLiT holds DateTime ticks as a decimal string. The default "0" gives DateTime.MinValue, and
    /// long.Parse throws on non-numeric text.
    /// </summary>
    private DateTime _getTiLiNotMaxTime()       //获取当前体力不满开始时间
    {

        long ticks = long.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.TiLiT.ToString(), "0", false, LoginData));
        return new DateTime(ticks);
    }

    /// <summary>
    /// Inserts or replaces a value in the user's NetWorkPlayerTags and creates the dictionary on
    /// first use. Every setter in this file writes through here, so a later write replaces the
    /// earlier value for that key.
    /// </summary>
    private void _setNetWorkPlayerTags(string Key, string Value)
    {   
        if (LoginData.UserInfo.NetWorkPlayerTags == null)
        {
            LoginData.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }
        if (LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(Key))
        {
            LoginData.UserInfo.NetWorkPlayerTags[Key] = Value;
        }
        else
        {
            LoginData.UserInfo.NetWorkPlayerTags.Add(Key, Value);
        }
    }
   
    /// <summary>
    /// Performs ShuangXiu request.Count times with one owned beauty. It spends counts and/or
    /// SanShengShi, raises Happiness, grants the scaled rewards and broadcasts the reply.
    /// </summary>
    private void OnShuangXiu(ReqWebBase msg)
    {
        ReqBeautyShuangxiu request = msg as ReqBeautyShuangxiu;
        // GetRecWebLocalData supplies the reply object. The error branches set Result and ErrMsg
        // on it, and every path ends in _broadcast.
        RecBeautyShuangxiu rec = GetRecWebLocalData(request) as RecBeautyShuangxiu;

        RecLogin login = LoginData;

        if (login.UserInfo.BeautyInfo.ContainsKey(request.BeautyId))
        {
            if (request.Count > 0)
            {
                // The count before spending is kept so the code can detect the count dropping
                // below the daily maximum.
                int OriginSXCount = login.UserInfo.ShuangXiuCnt;

                LoveData babyData = DataManager.LoveData.GetObject(request.BeautyId);
                // Counts are spent when the beauty's ReduceMajorCount is positive or when the
                // server switch SpecialDoubleMajor is 0. The SanShengShi charge further down
                // depends only on SpecialDoubleMajor being positive, so both, either or neither
                // cost can apply.
                if ((babyData != null && babyData.ReduceMajorCount > 0) || (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0))
                {
                    login.UserInfo.ShuangXiuCnt -= request.Count;
                }
                

                // Happiness rises by AddHappinessWhenMajor for each ShuangXiu; for example, 3
                // ShuangXiu at 10 each add 30.
                login.UserInfo.BeautyInfo[request.BeautyId].Happiness += request.Count * DataManager.LoveData.GetObject(request.BeautyId).AddHappinessWhenMajor;

                // When spending takes the count from at or above MAJOR_COUNT_EVERY_DAY to below
                // it, the recovery clock starts now. With a maximum of 5, going from 5 to 3 stamps
                // the time, while going from 4 to 2 keeps the clock that is already running.
                if (OriginSXCount >= (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY) && login.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
                {
                    _setShuangXiuCntNotMaxTime(0);
                }

                // Base rewards come from the beauty's RewardsWhenMajor string and are multiplied
                // by Count below; for example, 100 silver per ShuangXiu with a Count of 3 gives
                // 300.
                string itemRewards = babyData.RewardsWhenMajor;
                Dictionary<int, int> itemYC = ChangeToDictionary(Common.GetRewardItemsByStr(itemRewards));

                // The keys are copied to a list so the values can be reassigned without writing to
                // itemYC while a foreach is enumerating it.
                List<int> deletedItemID = new List<int>();
                foreach (KeyValuePair<int, int> item in itemYC)
                {
                    deletedItemID.Add(item.Key);
                }
                //奖励翻倍
                for (int i = 0; i < deletedItemID.Count; i++)
                {
                    itemYC[deletedItemID[i]] = itemYC[deletedItemID[i]] * request.Count;
                }

                // Extra rewards from Common.GetMajorReward are merged by adding amounts for ids
                // that appear in both maps. A null result adds nothing.
                Dictionary<int, int> itemMR = Common.GetMajorReward(request.BeautyId, request.Count);
                if(itemMR != null)
                {
                    foreach (KeyValuePair<int, int> item in itemMR)
                    {
                        if (!itemYC.ContainsKey(item.Key))
                        {
                            itemYC.Add(item.Key, item.Value);
                        }
                        else
                        {
                            itemYC[item.Key] += item.Value;
                        }
                    }
                }

                // Silver and gold are logged from the merged amounts before _addItem runs, because
                // _addItem replaces itemYC with the resolved item list.
                if (itemYC.ContainsKey((int)IdSpecialType.银两))
                {
                    
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.双修.ToString(), itemYC[(int)IdSpecialType.银两]);
                }
                if (itemYC.ContainsKey((int)IdSpecialType.人民币))
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.双修.ToString(), itemYC[(int)IdSpecialType.人民币]);
                }

                // Attach is replaced by _addItem's map of new totals; the SanShengShi entry is
                // added to it afterwards.
                rec.Attach = _addItem(ref itemYC);

                //添加三生石消耗
                int totalCost = babyData.SanShengShiCost * request.Count;
                // The stone cost is SanShengShiCost times Count (2 per ShuangXiu with a Count of 3
                // gives 6). It is charged only when positive and when SpecialDoubleMajor is above
                // 0.
                if (totalCost > 0 && ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor > 0)
                {
                    LoginData.UserInfo.SanShengShi -= totalCost;
                    rec.Attach.Add((int)IdSpecialType.三生石, LoginData.UserInfo.SanShengShi);
                }

                // Marks the login data for saving. The error branches below leave this flag unset.
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                rec.Result = -1401;
                rec.ErrMsg = "NotValidCount";
            }
        }
        else
        {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(request, rec);
    }


    /// <summary>
    /// Gives a gift to an owned beauty, paid either in Silver (request.Coin) or with one bag item
    /// (request.SpecialCost). Coin is checked first, so a request with both values positive pays
    /// only in silver.
    /// </summary>
    private void OnBeautyGiven(ReqWebBase msg)
    {
        ReqBeautyGive request = msg as ReqBeautyGive;
        RecBeautyGive rec = GetRecWebLocalData(request) as RecBeautyGive;

        RecLogin login = LoginData;

        if (login.UserInfo.BeautyInfo.ContainsKey(request.BeautyId))
        {
            if (request.Coin > 0)
            {

                // The silver branch needs enough Silver and a positive Liking before anything
                // changes. A failed Liking check returns -1404 without spending any silver.
                if (login.UserInfo.Silver >= request.Coin)
                {
                    if (request.Liking > 0)
                    {
                        login.UserInfo.Silver -= request.Coin;
                        rec.Attach.Add((int)IdSpecialType.银两, login.UserInfo.Silver);
                        login.UserInfo.BeautyInfo[request.BeautyId].Liking += request.Liking;
                        SaveLoginMsgPerFrame = true;
                    }
                    else
                    {
                        rec.Result = -1404;
                        rec.ErrMsg = "NotValidLiking";
                    }
                }
                else
                {
                    rec.Result = -1403;
                    rec.ErrMsg = "NotEnoughCoin";
                }
            }
            else if (request.SpecialCost > 0)
            {
                // The item branch spends exactly one of the SpecialCost item and adds
                // request.Liking as sent. A missing or empty stack returns -1404, the same code
                // used for an invalid Liking.
                if (login.UserInfo.Bag.ContainsKey(request.SpecialCost) && login.UserInfo.Bag[request.SpecialCost] > 0)
                {
                    login.UserInfo.Bag[request.SpecialCost] -= 1;
                    rec.Attach.Add(request.SpecialCost, login.UserInfo.Bag[request.SpecialCost]);
                    login.UserInfo.BeautyInfo[request.BeautyId].Liking += request.Liking;
                    SaveLoginMsgPerFrame = true;
                }
                else
                {
                    rec.Result = -1404;
                    rec.ErrMsg = "NotValidLiking";
                }
            }
            else
            {
                // Returns -1402 when neither Coin nor SpecialCost is positive.
                rec.Result = -1402;
                rec.ErrMsg = "NotValidCoinNumber";
            }
        }
        else
        {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(request, rec);
    }


    /// <summary>
    /// Grants each HappinessData award once per beauty: the award is granted only if AwardId is not
    /// yet in that beauty's ReceivedRewards, and a repeat request gets -1406.
    /// </summary>
    private void OnBeautyReceiveAward(ReqWebBase msg)
    {
        ReqBeautyReceiveHappinessAward request = msg as ReqBeautyReceiveHappinessAward;
        RecBeautyReceiveHappinessAward rec = GetRecWebLocalData(request) as RecBeautyReceiveHappinessAward;

        RecLogin login = LoginData;

        if (login.UserInfo.BeautyInfo.ContainsKey(request.BeautyId))
        {

            if (!login.UserInfo.BeautyInfo[request.BeautyId].ReceivedRewards.Contains(request.AwardId))
            {
                string itemStr = DataManager.HappinessData.GetObject(request.AwardId).Rewards;
                Dictionary<int, int> item = ChangeToDictionary(Common.GetRewardItemsByStr(itemStr));

                if (item.ContainsKey((int)IdSpecialType.银两))
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.双修达到愉悦值.ToString(), item[(int)IdSpecialType.银两]);
                }
                if (item.ContainsKey((int)IdSpecialType.人民币))
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.双修达到愉悦值.ToString(), item[(int)IdSpecialType.人民币]);
                }

                // The AwardId is recorded only after the rewards are applied, so an exception
                // inside _addItem leaves it unrecorded.
                rec.Attach = _addItem(ref item);
                login.UserInfo.BeautyInfo[request.BeautyId].ReceivedRewards.Add(request.AwardId);

                SaveLoginMsgPerFrame = true;
            }
            else
            {
                rec.Result = -1406;
                rec.ErrMsg = "AlreadyReceiveHappinessAward";
            }
        }
        else
        {
            rec.Result = -1400;
            rec.ErrMsg = "NotValidBeautyId";
        }
        _broadcast(request, rec);
    }

    /// <summary>
    /// Claims TiLi for a slot Index at a gold price. The checks run in this order: TiLi is
    /// positive, Gold is not negative, the user has enough Gold, and Index is not yet in
    /// BeautyReceivedTiLi. A Gold of 0 makes the claim free.
    /// </summary>
    private void OnBeautyReceiveTiLi(ReqWebBase msg)
    {
        ReqBeautyReciiveTiLi request = msg as ReqBeautyReciiveTiLi;
        RecBeautyReciiveTiLi rec = GetRecWebLocalData(request) as RecBeautyReciiveTiLi;

        RecLogin login = LoginData;
        if (request.TiLi > 0)
        {
            if (request.Gold >= 0)
            {
                if (login.UserInfo.Gold >= request.Gold)
                {
                    if (!login.UserInfo.BeautyReceivedTiLi.Contains(request.Index))
                    {
                        // The new Gold and TiLi totals both go into Attach, and the Index is
                        // recorded so the same slot cannot be claimed twice.
                        login.UserInfo.Gold -= request.Gold;
                        rec.Attach.Add((int)IdSpecialType.人民币, login.UserInfo.Gold);
                        login.UserInfo.TiLi += request.TiLi;
                        rec.Attach.Add((int)IdSpecialType.体力, login.UserInfo.TiLi);
                        login.UserInfo.BeautyReceivedTiLi.Add(request.Index);
                        SaveLoginMsgPerFrame = true;
                    }
                    else
                    {
                        rec.Result = -1405;
                        rec.ErrMsg = "AlreadyReceiveTiLi";
                    }
                }
                else
                {
                    rec.Result = -200;
                    rec.ErrMsg = "NotEnoughGold";
                }
            }
            else
            {
                rec.Result = -201;
                rec.ErrMsg = "CostGoldNotValid";
            }
        }
        else
        {
            rec.Result = -108;
            rec.ErrMsg = "NotValidTiLi";
        }
        _broadcast(request, rec);
    }
    /// <summary>
    /// Raises the ShuangXiu count by AddNumber only while the result stays within
    /// MAJOR_COUNT_EVERY_DAY. With a maximum of 5 and a count of 3, adding 2 succeeds and adding 3
    /// gives -1410.
    /// </summary>
    private void OnAddShuangXiuCnt(ReqWebBase msg)
    {
        ReqBeautyAddShuangXiuCnt request = msg as ReqBeautyAddShuangXiuCnt;
        RecBeautyAddShuangXiuCnt rec = GetRecWebLocalData(request) as RecBeautyAddShuangXiuCnt;

        if (request.AddNumber > 0)
        {
            RecLogin login = LoginData;
            if (login.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
            {
                if ((login.UserInfo.ShuangXiuCnt + request.AddNumber) <= (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
                {
                    login.UserInfo.ShuangXiuCnt += request.AddNumber;
                    SaveLoginMsgPerFrame = true;
                }
                else
                {
                    rec.Result = -1410;
                    rec.ErrMsg = "AddNumberCauseOverFlow";
                }
            }
            else
            {
                rec.Result = -1409;
                rec.ErrMsg = "AlreadyMaxShuangXiuCnt";
            }
        }
        else
        {
            rec.Result = -1408;
            rec.ErrMsg = "NotValidShuangXiuCnt";
        }
    }

    /// <summary>
    /// Refills the ShuangXiu count to MAJOR_COUNT_EVERY_DAY for CostGold gold. A CostGold of 0
    /// refills for free, and a negative cost gives -201.
    /// </summary>
    private void OnResetShuangXiuCnt(ReqWebBase msg)
    {
        ReqResetShuangXiuCnt request = msg as ReqResetShuangXiuCnt;
        RecResetShuangXiuCnt rec = GetRecWebLocalData(request) as RecResetShuangXiuCnt;

        if (request.CostGold >= 0)
        {
            RecLogin login = LoginData;
            if (login.UserInfo.Gold >= request.CostGold)
            {
                login.UserInfo.Gold -= request.CostGold;

                login.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);

                rec.Attach.Add((int)IdSpecialType.人民币, login.UserInfo.Gold);
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }
        _broadcast(request, rec);
    }

    /// <summary>
    /// Adds the counts regained since the stored recovery start, one per MAJOR_COUNT_RECOVERY_TIME
    /// seconds. It does nothing when the count is already at or above the maximum.
    /// </summary>
    private void _refreshShuangXiuCnt()
    {
        if (LoginData.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
        {
            DateTime time = ServerTime.Instance.GetTime();
            DateTime shuangxiuTime = new DateTime();
            _getShuangXiuCntNotMaxTime(out shuangxiuTime);
            // With a recovery time of 600 seconds, 1500 elapsed seconds give an addnumber of 2 and
            // a remainTime of 300.
            TimeSpan ts = time - shuangxiuTime;
            int deltaSeconds = (int)ts.TotalSeconds;
            int addnumber = deltaSeconds / (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME);
            int remainTime = deltaSeconds % (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME);

            LoginData.UserInfo.ShuangXiuCnt += addnumber;
            // If the count is still below the maximum, the start time is moved back by remainTime
            // so those 300 seconds count toward the next regain, and ShuangXiuRecoveryTime holds
            // them. Otherwise the count is clamped to the maximum and -1 marks that no recovery is
            // running.
            if (LoginData.UserInfo.ShuangXiuCnt < (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY))
            {
                _setShuangXiuCntNotMaxTime(remainTime);
                LoginData.UserInfo.ShuangXiuRecoveryTime = remainTime;
            }
            else
            {
                LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
                LoginData.UserInfo.ShuangXiuRecoveryTime = -1f;
            }
        }
    }


    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="items">限时物品列表，id为键，限时物品信息为值</param>
    /// <returns>添加后对应物品的限时物品列表，id为键</returns>
    private Dictionary<int, List<LimitedGoods>> _addItem(ref Dictionary<int, List<LimitedGoods>> items)
    {
        // Overload for time-limited goods. Each entry is added through Common.AddLimitItem with
        // its own Num and time window, and then the id's full LimitedBag list is attached.
        Dictionary<int, List<LimitedGoods>> attach = new Dictionary<int, List<LimitedGoods>>();
        List<LimitedGoods> unuse = new List<LimitedGoods>();

        // Attach always starts with a -1 placeholder entry, so a null items map still returns a
        // non-empty dictionary.
        unuse.Add(new LimitedGoods(-1, string.Empty, string.Empty, 0));
        attach.Add(-1, unuse);

        if (items != null)
        {
            foreach (KeyValuePair<int, List<LimitedGoods>> item in items)
            {
                for (int i = 0, length = item.Value.Count; i < length; i++)
                {
                    Common.AddLimitItem(LoginData.UserInfo, item.Key, item.Value[i].Num, item.Value[i].StartTime, item.Value[i].EndTime);
                }
				
				// LimitedBag is read after the adds, so the reported list also contains entries
				// the user already held before this call.
				attach.Add(item.Key, LoginData.UserInfo.LimitedBag[item.Key]);
            }
        }
        return attach;
    }


    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="items">物品列表，id为键，数量为值</param>
    /// <returns>添加对应物品的最新数量，反回列表，id为键，最新数量为值</returns>
    private Dictionary<int, int> _addItem(ref Dictionary<int, int> items)
    {
        // Uses the same -1 placeholder as the limited-goods overload.
        Dictionary<int, int> attach = new Dictionary<int, int> { { -1, 0 } };
        //区分道具和特殊id
        Dictionary<int, int> result = new Dictionary<int, int>();
        // Phase one builds result: negative ids are rolled through Common.RandomItem. Item ids
        // that have a RewrdDataID and a type outside dontUseRewrdType are opened once per unit.
        // Every other id passes through unchanged. Amounts for repeated ids are added together.
        foreach (KeyValuePair<int, int> item in items)
        {
            if (item.Key < 0)
            {
                Dictionary<int, int> newItem = Common.RandomItem((ItemIdSpecialType)item.Key, item.Value);
                //根据概率转换好后，将新增加的物品合并到result里面
                foreach (var newItemInItem in newItem)
                {
                    if (!result.ContainsKey(newItemInItem.Key))
                    {
                        result.Add(newItemInItem.Key, 0);
                    }
                    result[newItemInItem.Key] += newItemInItem.Value;
                }
            }
            else
            {
                NewItemData newItemData = DataManager.NewItemData.GetObject(item.Key);
                if (newItemData != null && newItemData.RewrdDataID != 0 && !dontUseRewrdType.Contains(newItemData.ItemType))
                {
                    // Each unit rolls GetRewardsByID separately, so an amount of 3 draws three
                    // reward sets; rolls that give id 5 twice and then once leave result[5] at 3.
                    for (int i = 0, length = item.Value; i < length; i++)
                    {
                        List<NewItemStruct> rewardItemSS = Common.GetRewardsByID(newItemData.RewrdDataID, true);
                        foreach (NewItemStruct newItem in rewardItemSS)
                        {
                            if (!result.ContainsKey((int)newItem.id))
                            {
                                result.Add((int)newItem.id, 0);
                            }
                            result[(int)newItem.id] += newItem.num;
                        }
                    }
                }
                else
                {
                    if (!result.ContainsKey(item.Key))
                    {
                        result.Add(item.Key, 0);
                    }
                    result[item.Key] += item.Value;
                }
            }
        }
        // The caller's map is replaced with the resolved items. This is why OnShuangXiu logs
        // currencies before it calls this method.
        items = result;
        //加物品
        foreach (KeyValuePair<int, int> item in result)
        {
            switch (item.Key)
            {
                case (int)IdSpecialType.人民币:
                    LoginData.UserInfo.Gold += item.Value;
                    attach.Add((int)IdSpecialType.人民币, LoginData.UserInfo.Gold);
                    break;
                case (int)IdSpecialType.银两:
                    LoginData.UserInfo.Silver += item.Value;
                    attach.Add((int)IdSpecialType.银两, LoginData.UserInfo.Silver);
                    break;
                case (int)IdSpecialType.体力:
                    LoginData.UserInfo.TiLi += item.Value;
                    attach.Add((int)IdSpecialType.体力, LoginData.UserInfo.TiLi);
                    break;
                case (int)IdSpecialType.经验:
                    LoginData.UserInfo.Exp += item.Value;
                    attach.Add((int)IdSpecialType.经验, LoginData.UserInfo.Exp);
                    break;
                case (int)IdSpecialType.VIP经验:
                    // The level before adding is kept both locally and in
                    // ProxyVip.VipLvBeforeAddExp. If VipLv reads higher afterwards, every level
                    // crossed is reported; going from 2 to 4 reports 3 and then 4.
                    int oldVipLv = LoginData.UserInfo.VipLv;
                    ProxyVip.Instance.VipLvBeforeAddExp = LoginData.UserInfo.VipLv;
                    LoginData.UserInfo.VipExp += item.Value;
                    attach.Add((int)IdSpecialType.VIP经验, LoginData.UserInfo.VipExp);
                    if (LoginData.UserInfo.VipLv > oldVipLv)
                    {
                        for (int vipLv = oldVipLv + 1; vipLv <= LoginData.UserInfo.VipLv; vipLv++)
                        {
                            CollectInfoManager.OnVipLevel(vipLv, LoginData.UserInfo.VipExp);
                        }
                    }
                    break;
                // Id 24 is passed to Common.TriggerAward and its amount to ReqAddConsumption;
                // nothing is attached for it.
                case 24:
                    Common.TriggerAward(item.Key, item.Value);
                    ProxyUser.Instance.ReqAddConsumption(item.Value);
                    break;

                case (int)IdSpecialType.活跃值:  //活跃值
                    LoginData.UserInfo.ActiveValue += item.Value;
                    attach.Add(item.Key, LoginData.UserInfo.ActiveValue);
                    break;
                case (int)IdSpecialType.月卡:  //月卡
                    // Adds Common.MONTH_CARD_DAY once for each resolved entry, whatever its
                    // amount.
                    LoginData.UserInfo.MonthCardRemindTime += Common.MONTH_CARD_DAY;
                    attach.Add(item.Key, LoginData.UserInfo.MonthCardRemindTime);
                    break;
                case (int)IdSpecialType.圣器币:  //圣器币
                    LoginData.UserInfo.WeaponCoin += item.Value;
                    attach.Add(item.Key, LoginData.UserInfo.WeaponCoin);
                    break;
                case (int)IdSpecialType.仙器币:  //皮肤币 
                    LoginData.UserInfo.SkinCoin += item.Value;
                    attach.Add(item.Key, LoginData.UserInfo.SkinCoin);
                    break;
                case (int)IdSpecialType.飞仙币:  //飞仙币 
                    LoginData.UserInfo.CaveRushInfo.MopCoinNum += item.Value;
                    // MopCoinNum is cast to int for the attach map.
                    attach.Add(item.Key, (int)LoginData.UserInfo.CaveRushInfo.MopCoinNum);
                    break;
                case (int)IdSpecialType.三生石:  //三生石 
                    LoginData.UserInfo.SanShengShi += item.Value;
                    attach.Add(item.Key, LoginData.UserInfo.SanShengShi);
                    break;
                case (int)IdSpecialType.武魂币:
                    LoginData.UserInfo.WuMuCoin += item.Value;
                    attach.Add(item.Key, LoginData.UserInfo.WuMuCoin);
                    break;
                default:
                    // Other ids are handled by their NewItemData type. The special types below set
                    // specialCase, which makes the code leave the outer switch after the inner one
                    // finishes.
                    NewItemData itemData = DataManager.NewItemData.GetObject(item.Key);
                    if (itemData != null)
                    {
                        bool specialCase = false;
                        switch ((ItemType)itemData.ItemType)
                        {
                            case ItemType.RechargePackage:
                                //增加累计充值金额
                                specialCase = true;
                                ProxyUser.Instance.addConsumptionDirectly = true;
                                BuyData rechargeBtyData = DataManager.GetBuyDataByID(itemData.ItemValue);
                                if (rechargeBtyData == null)
                                {
                                    UnityEngine.Debug.LogError(string.Format("BuyData表中不存在id为{0}的配置", itemData.ItemValue));
                                    // This break leaves only the inner switch. Because specialCase
                                    // is already true, the outer break still skips the bag
                                    // handling.
                                    break;
                                }
                                PayStateInfo infoRec = new PayStateInfo(rechargeBtyData);
                                ProxyUser.Instance.BuyByRmbSuccess(infoRec);
                                break;
                            case ItemType.FundPackage:
                                specialCase = true;
                                ProxyUser.Instance.addConsumptionDirectly = true;
                                BroadcastMsg.Instance.Broadcast(MSG_HUD.FUND_ACTIVITY_USE_FUND_PACKAGE_ITEM.ToString(), itemData);
                                break;
                            case ItemType.FundItem:
                                specialCase = true;
                                BroadcastMsg.Instance.Broadcast(MSG_HUD.FUND_ACTIVITY_ON_GET_FUND_ITEM.ToString(), itemData);
                                break;
                            case ItemType.ProgressPackage: //进度礼包
                                {
                                    specialCase = true;
                                    BuyData buyData = DataManager.GetBuyDataByID(itemData.ItemValue);
                                    if (buyData == null)
                                    {
                                        UnityEngine.Debug.LogError(string.Format("BuyData表中不存在id为{0}的配置", itemData.ItemValue));
                                        break;
                                    }
                                    Common.TriggerAward(item.Key, item.Value);
                                    Singleton<HuoDongSingleChargeManager>.Instance.SaveSingleChargeInfo(buyData);
                                    ProxyUser.Instance.ReqAddConsumption(buyData);
                                }
                                break;
                            case ItemType.TreasureBox:
                            case ItemType.RandomBox:
                                {
                                    specialCase = true;
                                    attach.Add(item.Key, item.Value);
                                    break;
                                }
                            case ItemType.WeekCard:
                                {
                                    // The week card adds 7 days to WeekCardRemindTime on both
                                    // LoginData and ProxyUser.Instance.RecLogin, and reports 1
                                    // rather than a total.
                                    LoginData.UserInfo.WeekCardRemindTime += 7;
                                    ProxyUser.Instance.RecLogin.UserInfo.WeekCardRemindTime += 7;
                                    attach.Add(item.Key, 1);
                                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.WeekCardReward, ProxyUser.Instance.RecLogin.UserInfo.WeekCardRemindTime);
                                    HudCongratulate.Instance.PlayTips(string.Format("恭喜您获得周卡(剩余{0}天)", ProxyUser.Instance.RecLogin.UserInfo.WeekCardRemindTime));
                                    specialCase = true;
                                    break;
                                }
                            case ItemType.SupremeCard:
                                {
                                    LoginData.UserInfo.HasSupremeCard = true;
                                    ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard = true;
                                    attach.Add(item.Key, 1);
                                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.SupremeCardReward, 1);
                                    HudCongratulate.Instance.PlayTips("恭喜您获得至尊卡");
                                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SUPREMECARD.ToString());
                                    specialCase = true;
                                    break;
                                }
                            case ItemType.FullHero:
                                {
                                    specialCase = true;
                                    // A full hero becomes fragments in Bag under the card id. An
                                    // owned card gets ChangeFragment per copy; an unowned card
                                    // gets CardFragmentNumArr[0] for the first copy plus
                                    // ChangeFragment for each extra copy. With 50 and 20, three
                                    // copies of an unowned card give 50 + 40 = 90.
                                    CardData cardData = DataManager.CardData.GetObjectByItemId(item.Key);
                                    int cardId =  cardData.Id;
                                    int fragNum = 0;
                                    if (LoginData.UserInfo.Cards.ContainsKey(cardId))
                                    {
                                        fragNum = cardData.ChangeFragment * item.Value;
                                    }
                                    else
                                    {
                                        fragNum = cardData.CardFragmentNumArr[0] + cardData.ChangeFragment * (item.Value - 1);
                                    }
                                    if (LoginData.UserInfo.Bag.ContainsKey(cardId))
                                    {
                                        LoginData.UserInfo.Bag[cardId] += fragNum;

                                    }
                                    else
                                    {
                                        LoginData.UserInfo.Bag.Add(cardId, fragNum);
                                    }

                                    attach.Add(item.Key, item.Value);
                                    break;
                                }
                            default:
                                break;
                        }

                        if (specialCase)
                        {
                            break;
                        }
                    }

                    // Types 1000, Avater and Accessory_Weared only report the granted amount.
                    // Refine stones and accessory fragments go to their own counters in
                    // AccessorySummaryData, and refine stones are keyed by the item id cast to
                    // RefineType.
                    if (itemData.ItemType == 1000) //光环解锁
                    {
                        attach.Add(item.Key, item.Value);
                        break;
                    }
                    else if (itemData.ItemType == (int)ItemType.RefineStone)//炼器石
                    {
                        if (LoginData.UserInfo.AccessorySummaryData.RefineStoneDic.ContainsKey((RefineType)item.Key))
                        {
                            LoginData.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)item.Key] += item.Value;
                        }
                        else
                        {
                            LoginData.UserInfo.AccessorySummaryData.RefineStoneDic.Add((RefineType)item.Key, item.Value);
                        }
                        attach.Add(item.Key, LoginData.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)item.Key]);
                        break;
                    }
                    else if (itemData.ItemType == (int)ItemType.AccessoryFragment)//饰品碎片
                    {
                        if (LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(item.Key))
                        {
                            LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[item.Key] += item.Value;
                        }
                        else
                        {
                            LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.Add(item.Key, item.Value);
                        }
                        attach.Add(item.Key, LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[item.Key]);
                        break;
                    }
                    else if (itemData.ItemType == (int)ItemType.Avater || itemData.ItemType == (int)ItemType.Accessory_Weared)//饰品: 客户端按数量新建
                    {
                        attach.Add(item.Key, item.Value);
                        break;
                    }
                    else
                    {
                        // Every remaining id is added to its Bag stack, and the new stack size is
                        // attached.
                        if (LoginData.UserInfo.Bag.ContainsKey(item.Key))
                        {
                            LoginData.UserInfo.Bag[item.Key] += item.Value;
                        }
                        else
                        {
                            LoginData.UserInfo.Bag.Add(item.Key, item.Value);
                        }
                        attach.Add(item.Key, (int)LoginData.UserInfo.Bag[item.Key]);
                        break;
                    }

            }

        }
        return attach;
    }
}

/*
 * Sends the player's counter-changing HTTP requests (recharge totals, VIP refresh counts, elite
 * stage resets, ShuangXiu counts, JiFenShai challenge counts, gift bag records and resets, praise,
 * week login rewards, login) and applies their results to RecLogin.UserInfo. Each Req method
 * stores what it asks for in private fields before calling HttpRequest. The matching On handler
 * skips a response whose Result is nonzero, then reads those fields back to update local user data
 * and broadcast a MSG_HUD event. Because each pending value sits in a single field, a second
 * request of the same kind sent before the first answer arrives overwrites what the first handler
 * will apply. The VIP refresh helpers parse '|'-separated "min;max;base" range strings, with
 * matching per-range increments, to price and count refreshes.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Broadcast;
using PG;
public partial class ProxyUser : ProxyBase
{
    //重置抽将次数
    public void OnResetDrawedGifts(RecWebBase msg)
    {
        // A nonzero Result means the server refused the request; a null msg does not return here
        // and is handled like a success, as in the other handlers below.
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // Matching keys are collected first and removed in a second loop, because removing from a
        // dictionary inside its own foreach throws InvalidOperationException; since keys are
        // unique, at most one entry matches _resetDGLotteryId.
        List<int> keys = new List<int>();
        foreach(var heroGift in RecLogin.UserInfo.DrawedGifts)
        {
            if (_resetDGLotteryId == heroGift.Key)
            {
                keys.Add(heroGift.Key);
            }
        }

        for(int i=0;i<keys.Count;i++)
        {
            RecLogin.UserInfo.DrawedGifts.Remove(keys[i]);
        }

        //清空抽将次数成功
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString());
    }

    #region 增加充值的额度
    //充值 
    public void ReqAddConsumption(BuyData payItem)
    {
        var req = new ReqAddConsumption();
        // _payItem is kept so OnAddConsumption can check whether this purchase is in
        // fundBuyDataIDList.
        _payItem = payItem;
        _reqingCostMoney = (int)payItem.Price;
        // The cast happens before the division, so this is integer division that truncates: a
        // Price of 650 gives progress 6.
        _addProgress = (int)payItem.Price / 100;
        req.Consumption = _reqingCostMoney;
        req.HttpRequest();
    }
    /// <summary>
    /// 其他渠道共用请求
    /// </summary>
    /// <param name="price"></param>
    public void ReqAddConsumption(float price)
    {
        // This overload leaves _payItem as it was and uses the full price as progress, not price /
        // 100; OnAddConsumption still checks whatever _payItem holds.
        var req = new ReqAddConsumption();
        _reqingCostMoney = (int)(price);
        _addProgress = (int)(price);
        req.Consumption = _reqingCostMoney;
        req.HttpRequest();
    }
    public void OnAddConsumption(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // The total grows by the amount stored when the request was sent, not by a value read from
        // the response.
        int newCons = RecLogin.UserInfo.Consumption + _reqingCostMoney;
        RecAddConsumption rec = msg as RecAddConsumption;
        RecLogin.UserInfo.Consumption = newCons;
        // Recharge statistics are added only when no BuyData item is pending or the item is not a
        // fund item.
        if(_payItem==null || !fundBuyDataIDList.Contains(_payItem.Id))
        {
            // ChongZhi progress is added three times, tagged "0", "1" and "2" in the last
            // argument.
            for (int i = 0, len = 3; i < len; i++)
            {
                Instance.UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, _addProgress, 0, TaskAchieveType.ChongZhi, false, null, i.ToString());
            }
            Instance.UserStatistics.AddStatistics(UserStatisticsType.XinShouChongZhi, _addProgress);//新手充值
            Singleton<HuoDongContinueChargeManager>.Instance.OnAddConsumption(_addProgress);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ChongZhiVaule, _addProgress, true, false);
        }
    }
    #endregion

    #region 增加刷新次数 减刷新次数 
    public void ReqResetNum(VipRefreshType vipRefreshType, int reduceCount = 1)
    {
        var req = new ReqResetNum((int)vipRefreshType, reduceCount);
        // The type and count are remembered for OnResetNum, which applies them to the local
        // ResetCount once the server accepts.
        _reduceRefreshType = vipRefreshType;
        _reduceCount = reduceCount;
        req.HttpRequest();
    }
    public void OnResetNum(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // An entry is created first so the indexer below cannot throw KeyNotFoundException; a new
        // entry of 0 means nothing is decremented and nothing is broadcast.
        if (!Instance.RecLogin.UserInfo.ResetCount.ContainsKey((int) _reduceRefreshType))
        {
            Instance.RecLogin.UserInfo.ResetCount.Add((int) _reduceRefreshType, 0);
        }
        // The count is decremented only while positive and is floored at 0: with 1 left and
        // _reduceCount 2, it becomes -1 and is reset to 0.
        if ((int)Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] > 0)
        {
            Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] -= _reduceCount;
            if ((int)Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] < 0)
            {
                Instance.RecLogin.UserInfo.ResetCount[(int)_reduceRefreshType] = 0;
            }
            BroadcastMsg.Instance.Broadcast<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), _reduceRefreshType);
        }
    }
	#endregion

    #region 重置精英副本挑战次数 
    public void ReqResetStageNum(Callback _collectCallback, int levelId, int costGold, Callback successCallback, Action<int> failedCallback)
    {
        // The cost and level id live in fields because OnResetStageNum receives only the response.
        _reqResetStageCostGold = costGold;
        ReqResetStageNum req = new ReqResetStageNum();
        req.StageId = levelId;
        req.CostGold = costGold;
        _reqingResetStageLimitLevelId = levelId;
        // Delegate + builds a multicast callback that runs successCallback first, then
        // _collectCallback; if either is null the result is just the other one.
        req.ReqSuccessCallback = successCallback + _collectCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();
    }
    public void OnResetStageNum(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The level must already be in StageDic, since the indexer throws on a missing key; its
        // PassCount is reset to 0.
        Instance.RecLogin.UserInfo.StageDic[_reqingResetStageLimitLevelId].PassCount = 0;
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), _reqingResetStageLimitLevelId);

        // Gold use is reported only when the reset actually cost gold.
        if (_reqResetStageCostGold > 0)
        {
            CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.精英副本重置.ToString(), _reqResetStageCostGold);
        }

    }
    #endregion

    #region 重置双修次数 
    public void ReqResetShuangXiuCnt(Callback _collectCallback, int costGold, Callback successCallback, Action<int> failedCallback)
    {
        ReqResetShuangXiuCnt req = new ReqResetShuangXiuCnt();
        req.CostGold = costGold;
        req.ReqSuccessCallback = successCallback + _collectCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();
    }
    public void OnResetShuangXiuCtn(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The count is set back to the daily value from static data rather than incremented.
        Instance.RecLogin.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString());
    }
    #endregion
    

    #region 重置/增加积分赛挑战次数 
    public void BuyJiFenShaiChallengeCount(Callback _collectCallback, int goldCount = 0, int buyCountValue = 1, Callback successCallback = null, Action<int> failedCallback = null)
    {
        // Value and callbacks are stored in fields because ReqChangeJiFenShaiChallengeCount takes
        // no arguments and may be called later as the exchange callback.
        _reqingJiFenShaiChallengeCountValue = buyCountValue;
        _reqingJFSChallSuccessCb = successCallback + _collectCallback;
        _reqingJFSChallFailedCb = failedCallback;
        // With a cost, an item exchange is requested first with the cost goldCount under key 1,
        // and ReqChangeJiFenShaiChallengeCount is passed as its callback; with no cost, the count
        // request goes out directly.
        if (goldCount > 0)
        {
            Dictionary<int, int> cost = new Dictionary<int, int>();
            cost.Add(1, goldCount);
            Instance.ExChangeItemTip = "购买积分赛挑战次数";
            ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.武林大会挑战次数购买, SourceUseChineseType.武林大会挑战次数购买, cost, new Dictionary<int, int>(), 1, false,new Callback(ReqChangeJiFenShaiChallengeCount));
        }
        else
        {
            ReqChangeJiFenShaiChallengeCount();
        }
    }
    public void ReqChangeJiFenShaiChallengeCount()
    {
        var req = new ReqBuyChallengeNum();
        req.BuyNum = _reqingJiFenShaiChallengeCountValue;
        req.ReqSuccessCallback = _reqingJFSChallSuccessCb;
        req.ReqFailedCallback = _reqingJFSChallFailedCb;
        req.HttpRequest();
    }

    /// <summary>
    /// 扣除/补偿挑战积分赛或双修挑战次数(不扣金币)
    /// </summary>
    /// <param name="successCallback"></param>
    public void ReqReduceJiFenShaiChallengeCount(Callback successCallback = null)
    {
        // A value of -1 makes OnAddJiFenShaiChallengeCount lower dc by one; the failed callback
        // left from an earlier request is reused unchanged.
        _reqingJiFenShaiChallengeCountValue = -1;
        _reqingJFSChallSuccessCb = successCallback;
        ReqChangeJiFenShaiChallengeCount();
    }

    public void OnAddJiFenShaiChallengeCount(RecWebBase msg)
    {
        // The success callback is cleared before the Result check, so it is dropped on failure
        // too.
        _reqingJFSChallSuccessCb = null;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // dc moves by the pending value: buying 3 adds 3, the reduce path subtracts 1. The value
        // is then zeroed.
        RecGetUserIntegralData.info.dc += _reqingJiFenShaiChallengeCountValue;
        _reqingJiFenShaiChallengeCountValue = 0;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_JIFENSHAI_CHALLENGE_COUNT_SUCCESS.ToString());
    }
    #endregion

    #region 记录礼包的购买记录
    public void ReqRecordSoldGiftBags(int giftBagId)
    {
        ReqRecordSoldGiftBags req = new ReqRecordSoldGiftBags();
        req.GiftBagId = giftBagId;
        _reqingGiftBagId = giftBagId;
        req.HttpRequest();
    }
    public void OnRecordSoldGiftBags(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The Contains check keeps SoldGiftBags free of duplicate ids.
        if (!Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_reqingGiftBagId))
        {
            Instance.RecLogin.UserInfo.SoldGiftBags.Add(_reqingGiftBagId);
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), _reqingGiftBagId);
    }
    #endregion

    #region 刷新礼包
    public void ReqResetSoldGiftBags(Callback _collectCallback, int costGold, List<GiftBagType> giftBagTypes, Callback successCallback, Action<int> failedCallback)
    {
        // A missing list is created here so the Contains calls below never hit null.
        if (Instance.RecLogin.UserInfo.SoldGiftBags == null)
        {
            Instance.RecLogin.UserInfo.SoldGiftBags = new List<int>();
        }
        if (giftBagTypes == null || giftBagTypes.Count == 0)
        {
            return;//商店，日抢，
        }
        bool hasBought = false;
        // ShopItem counts as refreshable at once; for the other types, the gift bag ids of every
        // listed type are gathered without duplicates and checked against SoldGiftBags.
        if (giftBagTypes.Contains(GiftBagType.ShopItem))
        {
            hasBought = true;
        }
        else
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < giftBagTypes.Count; i++)
            {
                List<GiftBagData> dats = DataManager.GetGiftBagData(giftBagTypes[i],false,false);
                if (dats != null)
                {
                    for (int j = 0; j < dats.Count; j++)
                    {
                        if (!ids.Contains(dats[j].Id))
                        {
                            ids.Add(dats[j].Id);
                        }
                    }
                }
            }

            for (int j = 0; j < ids.Count; j++)
            {
                if (Instance.RecLogin.UserInfo.SoldGiftBags.Contains(ids[j]))
                {
                    hasBought = true;
                }
            }
        }
        // With nothing sold out, a tip is shown and no request is sent.
        if (!hasBought)
        {
            HudTips.Instance.PlayTip("暂未有商品售罄,无需刷新");
            return;
        }
        // With too little gold, the buy HUD opens for the shortfall (cost 50, gold 30 gives 20)
        // and no request is sent.
        if (Instance.RecLogin.UserInfo.Gold < costGold)
        {
            HudBuyGoldOrSilver hudInstance = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            hudInstance.SetData(1, costGold - Instance.RecLogin.UserInfo.Gold);
            return;
        }
        // The field refers to the caller's list itself, so the Clear in OnResetSoldGiftBags also
        // empties the list the caller passed in.
        _reqingResetSoldGiftBags = giftBagTypes;
        ReqResetSoldGiftBags req = new ReqResetSoldGiftBags();
        req.CostGold = costGold;
        req.ResetSoldGiftBagsType = _reqingResetSoldGiftBags;
        req.ReqSuccessCallback = successCallback + _collectCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();

    }
    public void OnResetSoldGiftBags(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        // A new list is built instead of removing during the foreach; it keeps ids whose gift bag
        // data exists and whose type was not reset, so ids with no data are dropped as well.
        List<int> rebuild = new List<int>();
        foreach(var v in Instance.RecLogin.UserInfo.SoldGiftBags)
        {
            var d = DataManager.GiftBagData.GetObject(v);
            if(d!=null&&!_reqingResetSoldGiftBags.Contains(d.GiftBagType))
            {
                rebuild.Add(v);
            }
        }

        Instance.RecLogin.UserInfo.SoldGiftBags = rebuild;
        _reqingResetSoldGiftBags.Clear();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString());
    }

    #endregion

    #region 增加精英副本日挑战次数
    public int EliteAddCount
    {
        get { return _eliteAddCount; }
    }
    public void ReqEliteDailyCount(Callback _collectCallback, int costGold, Callback successCallback, Action<int> failedCallback)
    {
        ReqAddEliteDailyCount req = new ReqAddEliteDailyCount();
        req.CostGold = costGold;
        // The request asks for _eliteAddCount, the same amount OnReqEliteDailyCount adds locally
        // on success.
        req.AddCount = _eliteAddCount;
        req.ReqSuccessCallback = successCallback + _collectCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();
    }
    public void OnReqEliteDailyCount(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        Instance.RecLogin.UserInfo.EliteCount += _eliteAddCount;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ELITE_COUNT_SUCCESS.ToString());

    }
    #endregion

    //取得随机名字
    private void OnRandomName(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecRandName rec = msg as RecRandName;
        // The whole name list is replaced by the one in the response.
        RandomNames = rec.NameList;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString());
    }

    #region 战力排行
    //取得战力排行
    public void ReqZhanLiRank()
    {
        ReqCombatPowerRankList req = new ReqCombatPowerRankList();
        req.HttpRequest();

    }
    public void OnRecCombatPower(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecCombatPowerRankList = msg as RecCombatPowerRankList;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.COMBAT_POWER_RANK_SUCCESS.ToString());
    }
    //战力排行赞操作
    public void ReqOnPraise(int uid, int popularity)
    {
        // Popularity is set from the caller's value before sending, so OnPraise increments from
        // that base; the uid is kept for the handler.
        Popularity = popularity;
        _praiseUid = uid;
        ReqCombatPowerParise req = new ReqCombatPowerParise();
        req.TargetUid = uid;
        req.HttpRequest();
    }
    public void OnPraise(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        Popularity++;
        // DianZanList is a comma-joined uid string: an empty value becomes "12", and the next
        // praise makes it "12,34".
        string dianzan = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty);
        if (dianzan == string.Empty)
        {
            dianzan += _praiseUid.ToString();
        }
        else
        {
            dianzan = dianzan + "," + _praiseUid.ToString();
        }
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), dianzan);
        // The praise time is saved with the server time in yyyy-MM-dd HH:mm:ss form.
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.LastDianZanTime.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.COMBAT_PRAISE_SUCCESS.ToString(), _praiseUid);

        Instance.UserStatistics.AddStatistics(UserStatisticsType.PaiHangBangZan, 1);//排行榜点赞
    }

    public List<int> GetHasBuyGiftBagIds()
    {
        string result = PlayerPrefsUtil.GetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString());
        // Ids are stored as one ';'-separated string in PlayerPrefs.
        return Util.GetIntLstFromString(result, ';');
    }
    /// <summary>
    /// Read-modify-write: the saved list is loaded, the id is added if missing, and the list is
    /// joined with ';' between items but not after the last, so [3, 7] is saved as "3;7".
    /// </summary>
    public void SetHasBuyGiftBagId(int id)
    {
        List<int> ids = GetHasBuyGiftBagIds();
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }
        string idsForm = string.Empty;
        for (int i = 0; i < ids.Count; i++)
        {
            idsForm += ids[i].ToString();
            if (i < ids.Count - 1)
            {
                idsForm += ";";
            }
        }
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.HasBuyGiftBagIds.ToString(), idsForm);
    }
    #endregion
    public void HandleGetFullHero(int id, bool free = false, bool playFx = false, bool attachPop = false)
    {

        // frag[0] is the fragment count the bag must hold before the card is added at level 0 and
        // upgraded.
        int[] frag = DataManager.CardData.GetObject(id).CardFragmentNumArr;
        if (!RecLogin.UserInfo.Cards.ContainsKey(id) && Instance.RecLogin.UserInfo.Bag[id] >= frag[0])
        { 
            RecLogin.UserInfo.Cards.Add(id, 0);
        }
        GameRunningData.Instance.AttachRewardPop = false;
        // The star upgrade is requested only while the card is still at level 0 and the bag has
        // enough fragments.
        if ((int)RecLogin.UserInfo.Cards[id] == 0 && RecLogin.UserInfo.Bag.ContainsKey(id) && Instance.RecLogin.UserInfo.Bag[id] >= frag[0])
        {
            ReqCardUpgradeStar(id, free, playFx, attachPop);
        }
    }

    public void HandleUnlockCard(int id)
    {
        int[] frag = DataManager.CardData.GetObject(id).CardFragmentNumArr;
        if (!Instance.RecLogin.UserInfo.Cards.ContainsKey(id) && Instance.RecLogin.UserInfo.Bag[id] >= frag[0])
        {
            Instance.RecLogin.UserInfo.Cards.Add(id, 0);
        }
        // The reward pop flag is cleared only when the card is still missing or at level 0 or
        // below.
        if (!Instance.RecLogin.UserInfo.Cards.ContainsKey(id) || Instance.RecLogin.UserInfo.Cards[id] <= 0)
        {
            GameRunningData.Instance.AttachRewardPop = false;
        }
        if (Instance.RecLogin.UserInfo.Cards.ContainsKey(id) && (int)Instance.RecLogin.UserInfo.Cards[id] == 0 && Instance.RecLogin.UserInfo.Bag.ContainsKey(id) && Instance.RecLogin.UserInfo.Bag[id] >= frag[0])
        {
            // Here the upgrade always uses fixed flags: no free upgrade, effect played and reward
            // pop attached.
            ReqCardUpgradeStar(id, false, true, true);
        }
    }
    ///解锁/获取 武功= 强化武功  （尽量走主界面流程）
    public void HandleUnlockWuGong(int wuGongId, bool needCost = true,bool enterQueue = false)
    {
        // The queue flag is kept in a field for later steps of the WuGong flow.
        _handleWuGongEnterQueue = enterQueue;
        WuGongData d = Ex.GetObject(DataManager.WuGongData, wuGongId);
        WuGongData n = DataManager.GetNextStepWuGongData(d);
        // The method stops when the data is missing or GetNextStepWuGongData returns the same
        // step.
        if (d == null || n == d)
        {
            return;
        }
        bool cantUpgrade = false;
        foreach (var v in Instance.RecLogin.UserInfo.WuGong)
        {
            // Ids that share the same value after division by 100 form one group (1203 and 1207
            // both give 12); any nonzero entry in the group stops the unlock.
            if (v.Key / 100 == d.Id / 100 && (int)Instance.RecLogin.UserInfo.WuGong[v.Key] != 0)
            {
                cantUpgrade = true;
                break;
            }
        }
        if (cantUpgrade) { return; }
        if ((Instance.RecLogin.UserInfo.WuGong.ContainsKey(d.Id)) && ((int)Instance.RecLogin.UserInfo.WuGong[d.Id] != 0))
        {
            return;
        }
        // When cost applies, the player's Silver must be at least UpgradeStepItemNumber1 of the
        // next step.
        if (needCost && n.UpgradeStepItemNumber1 > Instance.RecLogin.UserInfo.Silver)
        {
            return;
        }
        Instance.ReqWuGongStep(null, wuGongId,false,needCost);
    }


    #region 7日登陆问题     
    public void ReqGetWeekDailyReward()
    {
        // The next day number is computed at request time and committed only in the handler: a
        // flag of 3 gives a pending 4.
        _reqingGetWeekDailyRewardFlag = Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1;//后端是第八天为1 2，但是为了简化逻辑 以下就是从1开始
        ReqGetWeekDailyReward req = new ReqGetWeekDailyReward();
        req.HttpRequest();
    }
    public void OnGetWeekDailyReward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // After committing, the handler broadcasts the day, logs an event labelled "第4天" for day
        // 4, requests a draw-gift reset with 101, and uploads the save.
        Instance.RecLogin.UserInfo.WeekLoginRewardFlag = _reqingGetWeekDailyRewardFlag;
        Instance.RecLogin.UserInfo.WeekLoginHasReward = true;
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), _reqingGetWeekDailyRewardFlag);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Daily_Award, "第"+_reqingGetWeekDailyRewardFlag.ToString()+"天");
        ReqResetDrawedGifts(101);
        ReqUploadUserSave();

    }

    public void ReqGetWeekNoLoopDailyReward()
    {
        // Same pattern as the looping reward, but on the separate WeekNoLoop counter.
        _reqingGetWeekNoLoopDailyRewardFlag = Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag + 1;//后端是第八天为1 2，但是为了简化逻辑 以下就是从1开始
        ReqGetWeekNoLoopDailyReward req = new ReqGetWeekNoLoopDailyReward();
        req.HttpRequest();
    }

    public void OnGetWeekNoLoopDailyReward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag = _reqingGetWeekNoLoopDailyRewardFlag;
        Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward = true;
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GET_WEEK_NOLOOP_DAILY_REWARD_SUCCESS.ToString(), _reqingGetWeekNoLoopDailyRewardFlag);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Daily_NoLoop_Award, "第" + _reqingGetWeekNoLoopDailyRewardFlag.ToString() + "天");
        ReqResetDrawedGifts(101);
        ReqUploadUserSave();

    }

    public bool HasGetServerTime { get { return _hasGetServerTime; } }
    void OnGetServerTimeSuccess()
    {
        // Server control is requested on every call; the daily, no-loop and ShouChong pop flags
        // are set only the first time.
        Instance.ReqServerControl(false);
        if(!_hasGetServerTime)
        {
            GameRunningData.Instance.JustCanPopDailyAward = true;
            GameRunningData.Instance.JustCanPopDailyNoLoopAward = true;
            GameRunningData.Instance.JustCanPopShouChong = true;
        }
        _hasGetServerTime = true;
    }
    #endregion

    #region 邮箱系统
    public void ReqMailList()
    {
        ReqMailList req = new ReqMailList();
        req.HttpRequest();
    }
    #endregion

    public List<int> GetHasJieSuoLovers()
    {
        // Same ';'-joined PlayerPrefs format as the gift bag ids, under the LoverCondition key.
        string result = PlayerPrefsUtil.GetString(PlayerPrefsEnum.LoverCondition.ToString());
        return Util.GetIntLstFromString(result, ';');
    }
    /// <summary>
    /// Same read-modify-write join as SetHasBuyGiftBagId.
    /// </summary>
    public void SetJieSuoLoverId(int id)
    {
        List<int> ids = GetHasJieSuoLovers();
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }
        string idsForm = string.Empty;
        for (int i = 0; i < ids.Count; i++)
        {
            idsForm += ids[i].ToString();
            if (i < ids.Count - 1)
            {
                idsForm += ";";
            }
        }
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.LoverCondition.ToString(), idsForm);
    }

    #region 获取VIP等级改变数据 
    /// <summary>
    /// 取得已购买刷新次数
    /// </summary>
    public static int GetAlreadyRefreshCount(VipRefreshType vipRefreshType)
    {
        // Bought count is AddCount for the VIP level minus the remaining ResetCount: AddCount 10
        // with 7 left gives 3. The ResetCount entry must exist, or the indexer throws.
        Dictionary<int, VipRefreshData> dic = DataManager.GetVipRefreshData(vipRefreshType);
        int vipLv = Instance.RecLogin.UserInfo.VipLv;
        int addCount = dic[vipLv].AddCount;
        int alreadyCount = addCount - Instance.RecLogin.UserInfo.ResetCount[(int) vipRefreshType];
        return alreadyCount;
    }
    /// <summary>
    /// 获取刷新所需花费金币数
    /// </summary>
    public int GetVipRefreshGoldCost(VipRefreshType vipRefreshType)
    {
        int goldCost = 0;
        if (RecLogin == null)
        {
            return goldCost;
        }

        // The next purchase's index (buyCount + 1) picks the range. With CostRangeParam
        // "1;5;10|6;10;20", RangeAddCostParam "2|5" and buyCount 5, index 6 falls in range 1, so
        // the cost is 20 + 5 * 6 = 50.
        int buyCount = GetAlreadyRefreshCount(vipRefreshType);
        Dictionary<int, VipRefreshData> dic = DataManager.GetVipRefreshData(vipRefreshType);
        int rangeIndex = 0;
        int baseCost = 0;
        int vipLv = Instance.RecLogin.UserInfo.VipLv;
        _GetRangeBaseCostGold(buyCount, dic[vipLv].CostRangeParam, out rangeIndex, out baseCost);

        int[] rangeAdd = SplitUtils.Instance.SplitToIntArr(dic[vipLv].RangeAddCostParam, '|');
        goldCost = baseCost + rangeAdd[rangeIndex] * (buyCount + 1);
        // A non-positive result is floored at 0.
        if (goldCost <= 0)
        {
            goldCost = 0;
        }
        return goldCost;
    }

    /// <summary>
    /// Each '|' part is parsed as "min;max;base"; if no range holds alreadyBuyCount + 1, rangeIndex
    /// and baseCost stay 0.
    /// </summary>
    void _GetRangeBaseCostGold(int alreadyBuyCount, string rangeCostParam, out int rangeIndex, out int baseCost)
    {
        rangeIndex = 0;
        baseCost = 0;
        int buyIndex = alreadyBuyCount + 1;
        string[] splitArr = rangeCostParam.Split('|');
        for (int i = 0, len = splitArr.Length; i < len; i++)
        {
            int[] rangeCostArr = SplitUtils.Instance.SplitToIntArr(splitArr[i], ';');
            int min = rangeCostArr[0];
            int max = rangeCostArr[1];
            int baseCostDef = rangeCostArr[2];

            if (min <= buyIndex && buyIndex <= max)
            {
                rangeIndex = i;
                baseCost = baseCostDef;
                break;
            }
        }
    }

    /// <summary>
    /// Sums purchases alreadyBuyCount+1 to alreadyBuyCount+buyCount across ranges. Each purchase
    /// costs the range base plus rangeAdd times its 1-based position inside that range. Example
    /// with "1;5;10|6;10;20", "2|5", already 3 and buying 4: range 0 gives (4+5)*2 + 10*2 = 38,
    /// range 1 gives (1+2)*5 + 20*2 = 55, total 93.
    /// </summary>
    public int GetRefreshCost(VipRefreshType vipRefreshType,int alreadyBuyCount,int buyCount,int vipLv)
    {
        int totalCost = 0;
        int buyStartIndex = alreadyBuyCount + 1;
        int buyEndIndex = alreadyBuyCount + buyCount;

        Dictionary<int, VipRefreshData> dic = DataManager.GetVipRefreshData(vipRefreshType);
        VipRefreshData data = dic[vipLv];
        string rangeCostParam = data.CostRangeParam;
        string rangeAddCostParam = data.RangeAddCostParam;

        string[] arr1 = rangeCostParam.Split('|');
        string[] arr2 = rangeAddCostParam.Split('|');

        for (int i = 0, len = arr1.Length; i < len; i++)
        {
            string[] arr = arr1[i].Split(';');

            int min = int.Parse(arr[0]);
            int max = int.Parse(arr[1]);
            int baseCost = int.Parse(arr[2]);
            // arr2 must have at least as many parts as arr1, or this index throws; int.Parse
            // throws on any malformed number.
            int rangeAdd = int.Parse(arr2[i]);
            if (max < buyStartIndex)
            {
                continue;
            }
            if (min <= buyStartIndex && buyStartIndex <= max)
            {
                int curMax = max;
                if (buyEndIndex < max)
                {
                    curMax = buyEndIndex;
                }
                int buyAddCount = curMax - buyStartIndex + 1;
                int curBegin = buyStartIndex - min + 1;
                int buyAddBaseCost = 0;
                int curBaseCost = 0;
                for (int j = curBegin, count = curMax - min + 1; j <= count; j++)
                {
                    buyAddBaseCost += (j * rangeAdd);
                }
                curBaseCost = baseCost * buyAddCount;
                totalCost += buyAddBaseCost + curBaseCost;
                // Continuing from curMax + 1 lets the next range pick up where this one ended; a
                // range whose min is above that point stops the loop, so ranges are expected
                // ascending and contiguous.
                buyStartIndex = curMax + 1;
            }
            else
            {
                break;
            }
        }

        return totalCost;
    }
    #endregion

    #region  免费刷新的次数 
    public int GetFreeVipRefreshCount(VipRefreshType vipRefreshType)
    {
        if (RecLogin == null)
        {
            return 0;
        }
        Dictionary<int, VipRefreshData> dic = DataManager.GetVipRefreshData(vipRefreshType);
        int vipLv = Instance.RecLogin.UserInfo.VipLv;
        string rangeAddCostParam = dic[vipLv].RangeAddCostParam;
        string rangeCostParam = dic[vipLv].CostRangeParam;
        int freeCount = _GetFreeVipRefreshCount(rangeAddCostParam, rangeCostParam);
        // The free count is clamped to 0 through AddCount for the VIP level.
        return Mathf.Clamp(freeCount, 0, dic[vipLv].AddCount);
    }

    int _GetFreeVipRefreshCount(string rangeAddCostParam, string costRangeParam)
    {
        int freeCount = 0;
        // Empty configs, or configs with different range counts, give no free refreshes.
        if (string.IsNullOrEmpty(rangeAddCostParam) || string.IsNullOrEmpty(costRangeParam))
        {
            return freeCount;
        }
        int[] rangeAddCostarr = SplitUtils.Instance.SplitToIntArr(rangeAddCostParam, '|');
        string[] costRangeArr = costRangeParam.Split('|');
        if (rangeAddCostarr.Length != costRangeArr.Length)
        {
            return freeCount;
        }
        // Only leading ranges with a zero increment are examined; the first nonzero increment ends
        // the loop. A range adds max - min + 1 when its base is also 0: "0|2" with "1;3;0|4;10;5"
        // gives 3.
        for (int i = 0, len = rangeAddCostarr.Length; i < len; i++)
        {
            if (rangeAddCostarr[i] != 0)
            {
                break;
            }
            int[] costArr = SplitUtils.Instance.SplitToIntArr(costRangeArr[i], ';');
            if (costArr.Length != 3)
            {
                PGDebug.LogErrorFormat("Vip刷新价格配置数据出错", costRangeParam);
            }
            if (costArr[2] == 0)
            {
                freeCount += costArr[1] - costArr[0] + 1;
            }
        }
        return freeCount;
    }
    #endregion


    public void ReqUserLogin(string deviceId, string password, string name, string id,LoginType loginType, Callback reqSuccess = null, Action<int> reqfailed=null,bool tips=true,bool needCloseWaitHud=true)
    {
        // The tip and wait-panel flags and the password are stored in fields for use after the
        // response.
        _reqingUserLoginTips = tips;
        _loginPassword = password;
        _needCloseWaitHud = needCloseWaitHud;
        ReqUserLogin req = new ReqUserLogin();
        req.Deviceid = deviceId;
        req.Password = password;
        req.Uid = id;
        req.Name = name;
        req.LoginType = loginType;
        req.Channel = CallJavaManager.Instance.GetTDAppChannel();
        // On success, ProxyTraditionalLogin is notified, the password is saved to PlayerPrefs,
        // reqSuccess runs once and is then nulled in the closure, and the wait panel closes.
        req.ReqSuccessCallback = ()=> 
        {
            Singleton<ProxyTraditionalLogin>.Instance.OnTraditionalLoginSuccess();
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.LoginPWD.ToString(), password, true);
            if (reqSuccess != null)
            {
                reqSuccess();
                reqSuccess = null;
            }
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        };
        req.ReqFailedCallback = (obj)=> 
        {
            // An error code of 0 shows a network tip; the wait panel then closes and reqfailed
            // runs once.
            if(obj==0)
            {
                HudTips.Instance.PlayTip("切换存档失败,请检查网络");
            }
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            if (reqfailed!=null)
            {
                reqfailed(obj);
                reqfailed = null;
            }
        };
        req.HttpRequest();
        // The wait panel opens after the request is issued and is closed by either callback.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
    }
}

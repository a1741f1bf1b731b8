/*
 * Opens the lottery screen for a list of gift bags, loads resource level info lazily, resets the
 * recharge activity and unlocks cards through request and response pairs, and decides whether a
 * card is shown. The lottery entries are chained copies of one template lottery row. The recharge
 * reset and the card unlock each store their request arguments in fields. The matching response
 * handlers then read those fields back, so only one pending request of each kind is tracked at a
 * time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using PG;
using Broadcast;

public partial class ProxyUser : ProxyBase
{
    public void OpenHudLotteryByWeaponAndRefresh(List<GiftBagData> giftBagDatas)
    {
        // Template row for lottery 101; every gift bag gets a copy of it.
        var baseData = DataManager.GetLotteryData(101)[0];
        var datas = new List<LotteryData>();
        for (int i = 0; i < giftBagDatas.Count; i++)
        {
            // Each copy is cloned from the previous one, so Id climbs step by step: with a
            // template Id of 500 and three gift bags, the entries get 501, 502 and 503.
            LotteryData temp = baseData.Clone();
            temp.GiftBagId = giftBagDatas[i].Id;
            temp.Id++;
            datas.Add(temp);
            baseData = temp;
        }
        // If the screen does not open as a HudLottery, nothing is set and the built entries are
        // dropped.
        HudLottery hudCompound = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
        if (hudCompound == null)
        {
            return;
        }
        List<int> last = new List<int>();
        // Needs at least one gift bag, since datas[0] is read. Gifts already drawn for that
        // lottery are looked up, and a null or missing entry ends up as an empty list.
        if (Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(datas[0].LotteryId))
        {
            last = Instance.RecLogin.UserInfo.DrawedGifts[datas[0].LotteryId];
            if (last == null)
            {
                last = new List<int>();
            }
        }
        hudCompound.SetData(datas, last, true, false);
    }

    public enum SOURCE_OUTPUT_CONSUMPT_TYPE
    {
        决斗场_每日每周奖励,
        积分赛_排行奖励,
        积分赛_段位奖励,
        生死论剑,
    }

    /// <summary>
    /// Lazy cache: once RecResourceLevelInfo is non-null it is returned unchanged.
    /// </summary>
    public RecResourceLevelInfo _getResourceLevelInfo()
    {

        if (RecResourceLevelInfo == null)
        {
            _reqResource = new ReqResourceLevelInfo();
            _reqResource.WebMsgType = WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO;
            // A JSON string stored in the player tags under the request type's name takes priority
            // over local web data.
            if (RecLogin.UserInfo.NetWorkPlayerTags != null && RecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()))
            {
                RecResourceLevelInfo = JsonConvert.DeserializeObject<RecResourceLevelInfo>(RecLogin.UserInfo.NetWorkPlayerTags[WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()]);
            }
            else
            {
                // If the local data is not a RecResourceLevelInfo, the 'as' cast yields null, so
                // the next call tries again.
                RecResourceLevelInfo = WebServerMonitor.Instance.GetRecWebLocalData(_reqResource) as RecResourceLevelInfo;
            }
        }
        
        return RecResourceLevelInfo;
    }
    
    public void ReqResetChongZhiHuoDong(int index)
    {
        ReqResetChongZhiData req = new ReqResetChongZhiData();
        req.Index = index;
        // The index is kept for _OnResetChongZhiHuoDong and ResetChongZhiHuoDong; a second request
        // before the reply overwrites it.
        _reqingChongZhiIndex = index;
        req.HttpRequest();
    }

    private void _OnResetChongZhiHuoDong(RecWebBase msg)
    {
        // Tags a copy of the recharge task data with the pending index so the statistic is
        // recorded against that recharge slot.
        DailyTaskData dailyTaskData = TaskManager.Instance.GetCloneChongZhiTaskData();
        dailyTaskData.AdditionalKey = _reqingChongZhiIndex.ToString();
        UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, 0, 0,
            TaskAchieveType.ChongZhi, true, dailyTaskData, _reqingChongZhiIndex.ToString());

        ResetChongZhiHuoDong(Instance.RecLogin.UserInfo);
    }

    public void ResetChongZhiHuoDong(UserInfo userInfo)
    {
        if (userInfo.HasFinishDailyTasks != null)
        {
            ////重置每日充值活动
            for (int i = userInfo.HasFinishDailyTasks.Count - 1; i >= 0 ; i--)
            {
                // Matches entries that start with the numeric ChongZhi achieve type plus "_" and
                // end with the pending index. Walking backwards keeps RemoveAt from skipping the
                // element that shifts into slot i.
                if (userInfo.HasFinishDailyTasks[i].StartsWith(((int)TaskAchieveType.ChongZhi) + "_") &&
                    userInfo.HasFinishDailyTasks[i].EndsWith(_reqingChongZhiIndex.ToString()))
                {
                    userInfo.HasFinishDailyTasks.RemoveAt(i);
                }
            }
        }
        

    }

    /// <summary>
    /// Card, cost item and count are stored for _OnUnlockBaoYiCard, which reads
    /// _reqUnlockBaoYiCardId after the reply.
    /// </summary>
    public void ReqUnlockBaoYiCard(Callback _collectCallback, int cardId, int costItemId, int needNum)
    {
        _reqUnlockBaoYiCardId = cardId;
        _costItemId = costItemId;
        _needNum = needNum;
        ReqUnlockBaoYiCard req = new ReqUnlockBaoYiCard();
        req.UnlockCardId = cardId;
        req.CostItemId = costItemId;
        req.NeedNum = _needNum;
        req.ReqSuccessCallback = _collectCallback;
        req.HttpRequest();
    }

    private void _OnUnlockBaoYiCard(RecWebBase msg)
    {
        // A null message counts as success; only a non-null message with a non-zero Result aborts.
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // A card id is added at most once; if it is already unlocked, an error is logged instead.
        if (!RecLogin.UserInfo.UnlockedBaoYiCards.Contains(_reqUnlockBaoYiCardId))
        {
            RecLogin.UserInfo.UnlockedBaoYiCards.Add(_reqUnlockBaoYiCardId);
        }
        else
        {
            PGDebug.LogError("没有找到对应的爆衣卡牌");
        }
        // Stats are recomputed and the UI is notified even when the card was already in the list.
        ReqAttackDefenceHealth(false, true);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UNLOCK_BAOYI_SUCCESS.ToString());
    }

    public bool CheckNeedShowCard(int cardID)
    {
        // The config flag overrides the per-card setting; with it off, an unknown card id returns
        // false.
        if (ConfigManager.Instance.ShowAllXiaKe)
        {
            return true;
        }
        CardData tCardData = DataManager.CardData.GetObject(cardID);
        if (tCardData == null)
        {
            return false;
        }
        return tCardData.NeedShow;
    }

    /// <summary>
    /// Static, so the flag is shared across all ProxyUser instances.
    /// </summary>
    public static bool m_HasPopVersionDialog = false;
}

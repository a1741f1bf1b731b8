/*
 * Tracks which fund items a player has bought in each fund activity and decides whether the fund
 * tab should still show. Activity definitions come from
 * ProxyUser.Instance.RecServerControl.FundActivityList. Per-player progress lives in
 * ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic, keyed by activity ID. The buy and
 * reward request methods store their IDs in fields and send an HTTP request. Once AddListener has
 * run, the matching response handler reads those fields, updates the local save entry and
 * broadcasts FUND_ACTIVITY_REFRESH. Reward counts and deadlines come from comparing the day dates
 * of stored time strings against server time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using PG;
using Broadcast;

public class HuoDongFundManager : Singleton<HuoDongFundManager>
{
    /// <summary>
    /// Set only by AddActivityData, so AddMissingDefaultSaveInfos needs AddActivityData to have run
    /// first.
    /// </summary>
    private List<FundActivity> m_FundActivityList;

    /// <summary>
    /// BuyData IDs indexed by a fund item's position among the activity's item IDs in ascending
    /// order, so index 0 pairs with the lowest item ID; BuyFund uses the matching entry's price for
    /// reporting.
    /// </summary>
    public int[] m_BuyDataIDArr = new int[] { 46, 47 };

    /// <summary>
    /// Activity and item IDs of the latest buy or reward request. The response handlers ignore
    /// their message and act on these, and each new request overwrites them.
    /// </summary>
    private int m_FundActivityID;
    private int m_FundItemID;

    public HuoDongFundManager()
    { }

    public override void Init()
    {
        base.Init();
    }

    #region test
    /// <summary>
    /// Adds an empty save entry for every activity in m_FundActivityList that the player's save
    /// dictionary lacks, and leaves existing entries and their progress untouched.
    /// </summary>
    private void AddMissingDefaultSaveInfos()
    {
        for (int i = 0, count = m_FundActivityList.Count; i < count; i++)
        {
            int id = m_FundActivityList[i].ActivityInfo.Id;
            if (!ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic.ContainsKey(id))
            {
                ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic.Add(id, CreateDefaultSaveInfo(id));
            }
        }
    }
    #endregion

    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        // Caches the server list before handing it to HuoDongManager with the load-resource and
        // close message types, the panel name and the given red point type; HuoDongManager's
        // result is returned unchanged.
        m_FundActivityList = ProxyUser.Instance.RecServerControl.FundActivityList;
        return Singleton<HuoDongManager>.Instance.AddActivityData_Multi<HuoDongFundPanel, FundActivity>(hudHuoDong, m_FundActivityList, (int)WEB_MSG_TYPE.RESP_FUND_ACTIVITY_LOAD_RESOURCE, (int)WEB_MSG_TYPE.RESP_FUND_ACTIVITY_CLOSE, "HuoDongFundPanel", RedPointType.活动_成长基金页签);
    }

    /// <summary>
    /// Shows the activity only when the ID is non-zero, a server activity matches, and a save entry
    /// with an item list exists. The current time must also fall between the start and the later of
    /// the activity end and the item reward deadline.
    /// </summary>
    public bool IsFundActivityOpen(int activityID)
    {
        if (activityID == 0)
        {
            return false;
        }

        FundActivity activity = GetFundActivity(activityID);
        if (activity == null)
        {
            return false;
        }

        // The upper bound comes from GetFundRewardEndTime, so a bought item keeps the activity
        // open past its end until its buy day plus TotalDays.
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(activity.ActivityInfo.StartTime, GetFundRewardEndTime(activity.ActivityInfo.Id), true))  // 额外领取的截止时间未到
        {
            return false;
        }

        FundActivitySaveInfo saveInfo = GetFundActivitySaveInfo(activityID);
        if (saveInfo == null)
        {
            return false;
        }

        if (saveInfo.FundItemSaveInfoList == null)
        {
            return false;
        }

        // 活动结束后  玩家又买基金  也要显示界面领取补偿
        if (!Singleton<HuoDongManager>.Instance.IsActivityInTime(activity.ActivityInfo.StartTime, activity.ActivityInfo.EndTime, true))
        {
            // After the activity's own end, the tab stays only if some item was bought and some
            // item still has claims left. For example, an item bought 3 days ago with TotalDays 10
            // and not claimed today gives 3 < 10, so allGot becomes false.
            bool hasBought = false;
            bool allGot = true;
            for (int i = 0; i < saveInfo.FundItemSaveInfoList.Count; i++)
            {
                FundItemSaveInfo itemSaveInfo = saveInfo.FundItemSaveInfoList[i];
                FundItem item = Singleton<HuoDongFundManager>.Instance.GetFundItem(activityID, itemSaveInfo.ID);
                if (item == null)
                {
                    // A save entry whose item is missing from the server definition hides the
                    // whole activity rather than being skipped.
                    return false;
                }

                if (itemSaveInfo.HasBought)
                {
                    hasBought = true;
                }

                if (Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(itemSaveInfo) < item.TotalDays)  // 还有补偿没领取
                {
                    allGot = false;
                }
            }

            // 没买过任何商品 肯定无补偿可领
            if (!hasBought)
            {
                return false;
            }

            // 有买过商品但没补偿可领
            if (allGot)
            {
                return false;
            }
        }

        // When the number of save entries equals the number of server items, the activity is
        // hidden once every entry has reached TotalDays claims. With fewer entries this check is
        // skipped and the activity stays visible.
        if (activity.FundItemList.Count == saveInfo.FundItemSaveInfoList.Count)
        {
            bool all_get = true;
            for (int i = 0; i < saveInfo.FundItemSaveInfoList.Count; i++)
            {
                FundItemSaveInfo itemSaveInfo = saveInfo.FundItemSaveInfoList[i];
                FundItem item = Singleton<HuoDongFundManager>.Instance.GetFundItem(activityID, itemSaveInfo.ID);
                if (item == null)
                {
                    return false;
                }
                if (Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(itemSaveInfo) < item.TotalDays)  // 还有补偿没领取
                {
                    all_get = false;
                    break;
                }
            }

            if (all_get)  // 都领取完了
            {
                return false;
            }
        }

        return true;
    }

    #region test
    /// <summary>
    /// Builds two sample activities with IDs 1 and 2, each holding the same two sample items.
    /// </summary>
    public List<FundActivity> TestCreateList()
    {
        List<FundActivity> lstAll = new List<FundActivity>();
        lstAll.Add(_CreateFundActivity(1));
        lstAll.Add(_CreateFundActivity(2));
        return lstAll;
    }

    private FundActivity _CreateFundActivity(int activityID)
    {
        FundActivity test = new FundActivity();
        HuoDong hd = new HuoDong();
        hd.Id = activityID;
        hd.ActivityType = "TestActivity";
        hd.StartTime = "2017-09-6 " + "3:32:30";
        hd.EndTime = "2017-9-9 " + "15:32:30";
        hd.BgImg = "TestImg";
        hd.JumpToUI = "Test";
        hd.UITriggerArea = "TestArea";
        hd.WebUrl = "www.baidu.com";
        hd.Title = "test限时优惠";
        hd.Description = "测试";
        hd.PopType = 1;
        hd.PopIndex = 10;
        hd.isSingleTab = true;
        test.ActivityInfo = new HuoDong();
        test.ActivityInfo = hd;
        test.FundItemList = new List<FundItem>();
        test.FundItemList.Add(_CreateFundItem(1, 1, 600, 120, 10, 1, 1, "测试基金1", 0, 0, 0, 1));
        test.FundItemList.Add(_CreateFundItem(2, 2, 2800, 280, 10, 1, 1, "测试基金2", 0, 0, 0, 2));
        return test;
    }

    /// <summary>
    /// Copies the ID, vip level, gain count and day count into the item and sets
    /// OriginalPriceTotalItem to 6000.
    /// </summary>
    private FundItem _CreateFundItem(int ID, int vipLv, int price, int gainItemNum, int totalDays, int BuyID, int MobileType, string Name, int CostItemID, int CostItemNum, int GoldCost, int PayCode)
    {
        FundItem test = new FundItem
        {
            ID = ID,
            VipType = vipLv,
            OriginalPriceTotalItem = 6000,
            GainItemNum = gainItemNum,
            TotalDays = totalDays,
        };

        return test;
    }
    #endregion

    #region item
    /// <summary>
    /// Searches the given activity's items in order by ID. It returns null for a null activity, a
    /// missing or empty list, or no match.
    /// </summary>
    public FundItem GetFundItemByID(FundActivity activity, int ID)
    {
        if (activity == null || activity.FundItemList == null || activity.FundItemList.Count == 0)
        {
            return null;
        }

        for (int i = 0, count = activity.FundItemList.Count; i < count; i++)
        {
            if (ID == activity.FundItemList[i].ID)
            {
                return activity.FundItemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the activity by ID in the server list, then the item by ID inside it; ID 0 or a
    /// missing list gives null. The outer loop does not stop at the first matching activity, so
    /// later activities with the same ID are also searched.
    /// </summary>
    public FundItem GetFundItem(int activityID, int fundItemID)
    {
        if (activityID == 0 || ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.FundActivityList == null)
        {
            return null;
        }

        for (int i = 0, count = ProxyUser.Instance.RecServerControl.FundActivityList.Count; i < count; i++)
        {
            FundActivity temp = ProxyUser.Instance.RecServerControl.FundActivityList[i];
            if (temp.ActivityInfo.Id == activityID)
            {
                for (int j = 0, jCount = temp.FundItemList.Count; j < jCount; j++)
                {
                    if (temp.FundItemList[j].ID == fundItemID)
                    {
                        return temp.FundItemList[j];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Does the same two-step lookup against a caller-supplied save dictionary rather than the
    /// player's, which lets GetFundReward work on whatever dictionary it receives.
    /// </summary>
    public FundItemSaveInfo GetFundItemSaveInfo(int activityID, int fundItemID, Dictionary<int, FundActivitySaveInfo> fundActivitySaveInfoDic)
    {
        if (activityID == 0 || fundActivitySaveInfoDic == null)
        {
            return null;
        }
        FundActivitySaveInfo activitySaveInfo;
        if (fundActivitySaveInfoDic.TryGetValue(activityID, out activitySaveInfo))
        {
            if (activitySaveInfo.FundItemSaveInfoList == null)
            {
                return null;
            }

            for (int i = 0, count = activitySaveInfo.FundItemSaveInfoList.Count; i < count; i++)
            {
                if (activitySaveInfo.FundItemSaveInfoList[i].ID == fundItemID)
                {
                    return activitySaveInfo.FundItemSaveInfoList[i];
                }
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Returns the first server activity whose ActivityInfo.Id matches; 0 counts as no activity.
    /// </summary>
    public FundActivity GetFundActivity(int activityID)
    {
        if (activityID == 0 || ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.FundActivityList == null)
        {
            return null;
        }

        for (int i = 0, count = ProxyUser.Instance.RecServerControl.FundActivityList.Count; i < count; i++)
        {
            if (ProxyUser.Instance.RecServerControl.FundActivityList[i].ActivityInfo.Id == activityID)
            {
                return ProxyUser.Instance.RecServerControl.FundActivityList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the player's save entry for the activity, or null when the dictionary is null or
    /// lacks the key. Unlike the other lookups, ID 0 is looked up like any other key.
    /// </summary>
    public FundActivitySaveInfo GetFundActivitySaveInfo(int activityID)
    {
        FundActivitySaveInfo saveInfo = null;

        Dictionary<int, FundActivitySaveInfo> fundActivitySaveInfoDic = ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic;
        if (fundActivitySaveInfoDic == null)
        {
            return null;
        }

        if (fundActivitySaveInfoDic.TryGetValue(activityID, out saveInfo))
        {
            return saveInfo;
        }

        return null;
    }

    /// <summary>
    /// Both times pass through Common.GetReallyDayDate before subtracting. An empty claim time
    /// means nothing has been claimed yet. A difference under one whole day counts as already
    /// claimed today, and so does a claim time later than now, because its negative Days is below
    /// 1.
    /// </summary>
    public bool CheckFundRewardHasGot(FundItemSaveInfo saveInfo)
    {
        string lastGetRewardTime = saveInfo.LastGetRewardTime;
        if (string.IsNullOrEmpty(lastGetRewardTime))
        {
            return false;
        }

        DateTime lastTime = Common.GetReallyDayDate(lastGetRewardTime);
        DateTime curTime = Common.GetReallyDayDate(ServerTime.Instance.GetTime());

        var span = curTime - lastTime;
        var dayDiff = span.Days;

        return dayDiff < 1;
    }

    /// <summary>
    /// Counts whole days from the purchase day to today, plus one if today's reward is taken. For
    /// example, an item bought 4 days ago and claimed today gives 4 + 1 = 5, which callers compare
    /// with TotalDays. Earlier days count whether or not they were actually claimed.
    /// </summary>
    public int GetAlreadyGetRewardCount(FundItemSaveInfo saveInfo)
    {
        string buyTime = saveInfo.BuyFundTime;
        DateTime buyDate = Common.GetReallyDayDate(buyTime);
        DateTime curDate = Common.GetReallyDayDate(ServerTime.Instance.GetTime());
        TimeSpan span = curDate - buyDate;
        int alreadyGetCount = (int)span.TotalDays;

        if (CheckFundRewardHasGot(saveInfo))
        {
            alreadyGetCount += 1;
        }
        return alreadyGetCount;
    }

    #region compare
    /// <summary>
    /// Orders activities by ascending ID through subtraction.
    /// </summary>
    int ActivityIDCompare(FundActivity lhs, FundActivity rhs)
    {
        return lhs.ActivityInfo.Id - rhs.ActivityInfo.Id;
    }
    #endregion

    /// <summary>
    /// Returns, as a DateTime string, the later of the activity's EndTime and the latest buy day
    /// plus TotalDays across the saved items. An unknown activity gives an empty string, and a
    /// missing save entry gives the raw EndTime string.
    /// </summary>
    public string GetFundRewardEndTime(int activityID)
    {
        FundActivity activity = GetFundActivity(activityID);
        if (activity == null)
        {
            return string.Empty;
        }
        string activityEndTime = activity.ActivityInfo.EndTime;  // 红鸾集的截止时间

        FundActivitySaveInfo saveInfo = GetFundActivitySaveInfo(activityID);
        if (saveInfo == null)
        {
            return activityEndTime;
        }

        DateTime time;  // 额外领取的截止时间
        // default(DateTime) marks that no item has been seen yet, so the first item found sets the
        // value and later ones replace it only when they are later.
        time = new DateTime();

        for (int i = 0, count = saveInfo.FundItemSaveInfoList.Count; i < count; i++)
        {
            FundItemSaveInfo itemSaveInfo = saveInfo.FundItemSaveInfoList[i];
            FundItem item = GetFundItem(activityID, itemSaveInfo.ID);
            if (item != null)
            {
                string buyTime = itemSaveInfo.BuyFundTime;
                DateTime buyDate = Common.GetReallyDayDate(buyTime);
                DateTime tempTime = buyDate.AddDays(item.TotalDays);  // 购买的时间加上该商品额外领取了天数
                if (time == default(DateTime))
                {
                    time = tempTime;
                }
                else if ((tempTime - time).TotalDays > 0)
                {
                    time = tempTime;
                }
            }
        }

        DateTime endTime = Convert.ToDateTime(activityEndTime);
        DateTime retTime = endTime;
        // Days truncates, so the item deadline wins only when it is at least one full day past the
        // end. For example, a deadline 9 hours after the end gives Days 0 and keeps the end time.
        // With no items, the default value gives a negative difference and also keeps the end
        // time.
        if ((time - endTime).Days > 0)
        {
            retTime = time;
        }
        // DateTime.ToString uses the current culture's format, and IsFundActivityOpen passes this
        // string on to IsActivityInTime.
        return retTime.ToString();
    }

    #region msg
    /// <summary>
    /// Binds three web responses and two HUD item messages to their handlers. ReleaseListener
    /// removes the same pairs, so the two lists have to change together.
    /// </summary>
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_BUY_FUND.ToString(),
            _OnBuyFund);
        BroadcastMsg.Instance.AddListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_GET_FUND_REWARD.ToString(),
            _OnGetFundReward);
        BroadcastMsg.Instance.AddListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO.ToString(),
            _OnUpdateFundSaveInfo);

        BroadcastMsg.Instance.AddListener<NewItemData>(
            MSG_HUD.FUND_ACTIVITY_USE_FUND_PACKAGE_ITEM.ToString(),
            _OnUseFundPackageItemSuccess);
        BroadcastMsg.Instance.AddListener<NewItemData>(
            MSG_HUD.FUND_ACTIVITY_ON_GET_FUND_ITEM.ToString(),
            _OnGetFundItemSuccess);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_BUY_FUND.ToString(),
            _OnBuyFund);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_GET_FUND_REWARD.ToString(),
            _OnGetFundReward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(
            WEB_MSG_TYPE.REQ_FUND_ACTIVITY_UPDATE_SAVE_INFO.ToString(),
            _OnUpdateFundSaveInfo);

        BroadcastMsg.Instance.ReleaseListener<NewItemData>(
            MSG_HUD.FUND_ACTIVITY_USE_FUND_PACKAGE_ITEM.ToString(),
            _OnUseFundPackageItemSuccess);
        BroadcastMsg.Instance.ReleaseListener<NewItemData>(
            MSG_HUD.FUND_ACTIVITY_ON_GET_FUND_ITEM.ToString(),
            _OnGetFundItemSuccess);
    }
    #endregion

    #region req
    /// <summary>
    /// Saves the IDs for _OnBuyFund and sends the buy request; local save data changes only when
    /// the response broadcast arrives.
    /// </summary>
    public void ReqBuyFund(int activityID, int fundItemID)
    {
        m_FundActivityID = activityID;
        m_FundItemID = fundItemID;

        ReqBuyFund request = new ReqBuyFund();
        request.activityID = activityID;
        request.fundItemID = fundItemID;

        request.HttpRequest();
    }
    /// <summary>
    /// Applies the purchase to the player's save dictionary with the stored IDs, then tells
    /// listeners to refresh that activity.
    /// </summary>
    private void _OnBuyFund(RecWebBase msg)
    {
        BuyFund(m_FundActivityID, m_FundItemID, ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic);

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.FUND_ACTIVITY_REFRESH.ToString(), m_FundActivityID);
    }

    /// <summary>
    /// Marks the item bought in the given dictionary. When the dictionary is null, a new one is put
    /// on UserInfo; a missing activity entry is also created. An existing unbought entry is reset,
    /// while a bought one shows a tip and returns before any reporting. The item's rank among the
    /// sorted item IDs then picks the BuyData whose price is reported.
    /// </summary>
    public void BuyFund(int activityID, int fundID, Dictionary<int, FundActivitySaveInfo> fundSaveInfoDic)
    {
        if (fundSaveInfoDic == null)
        {
            ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic = new Dictionary<int, FundActivitySaveInfo>();
            fundSaveInfoDic = ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic;
        }

        FundActivitySaveInfo activitySaveInfo = null;
        if (!fundSaveInfoDic.TryGetValue(activityID, out activitySaveInfo))
        {
            FundActivitySaveInfo newActivitySaveInfo = new FundActivitySaveInfo();
            newActivitySaveInfo.ActivityID = activityID;
            newActivitySaveInfo.FundItemSaveInfoList = new List<FundItemSaveInfo>();

            fundSaveInfoDic.Add(activityID, newActivitySaveInfo);
            activitySaveInfo = newActivitySaveInfo;
        }

        bool alreadyHave = false;
        for (int i = 0, count = activitySaveInfo.FundItemSaveInfoList.Count; i < count; i++)
        {
            if (activitySaveInfo.FundItemSaveInfoList[i].ID == fundID)
            {
                alreadyHave = true;

                if (activitySaveInfo.FundItemSaveInfoList[i].HasBought)
                {
                    HudTips.Instance.PlayTip("已经购买过了，无法进行补偿");
                    PGDebug.Log("已经买过了");
                    return;
                }
                else
                {
                    activitySaveInfo.FundItemSaveInfoList[i].HasBought = true;
                    activitySaveInfo.FundItemSaveInfoList[i].LastGetRewardTime = string.Empty;
                    // Clearing LastGetRewardTime makes CheckFundRewardHasGot return false, so the
                    // claim count restarts from the new buy day.
                    activitySaveInfo.FundItemSaveInfoList[i].BuyFundTime = ServerTime.Instance.GetTime().ToString();
                }
                break;
            }
        }

        if (!alreadyHave)
        {
            FundItemSaveInfo itemSaveInfo = new FundItemSaveInfo();
            itemSaveInfo.ID = fundID;
            itemSaveInfo.HasBought = true;
            itemSaveInfo.LastGetRewardTime = string.Empty;
            itemSaveInfo.BuyFundTime = ServerTime.Instance.GetTime().ToString();
            activitySaveInfo.FundItemSaveInfoList.Add(itemSaveInfo);
        }

        FundActivity activity = GetFundActivity(activityID);
        if (null == activity)
            return;

        
        List<int> fundIds = new List<int>();
        for (int i = 0, iCount = activity.FundItemList.Count; i < iCount; i++)
        {
            fundIds.Add(activity.FundItemList[i].ID);
        }

        // Sorting a separate ID list leaves the activity's item order untouched. For example,
        // items 2 and 1 give [1, 2], so buying item 2 yields index 1 and BuyData ID
        // m_BuyDataIDArr[1].
        fundIds.Sort((int lhs,int rhs)=>{return lhs - rhs;});

        int index = 0;
        for (int i = 0, iCount = fundIds.Count; i < iCount; i++)
        {
            if(fundID == fundIds[i])
                break;
            
            index++;
        }
            
        // An ID not in the list leaves index equal to the item count, and ranks past the array's
        // length are not reported.
        if (0 <= index && index < m_BuyDataIDArr.Length)
        {
            int buyDataID = m_BuyDataIDArr[index];
            BuyData buyData = DataManager.GetBuyDataByID(buyDataID);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.XiaoYueKa, buyData.Price.ToString());
        }
    }

    /// <summary>
    /// Saves the IDs for _OnGetFundReward and sends the claim request.
    /// </summary>
    public void ReqGetFundReward(int activityID, int fundItemID)
    {
        m_FundActivityID = activityID;
        m_FundItemID = fundItemID;

        ReqGetFundReward request = new ReqGetFundReward();
        request.activityID = activityID;
        request.fundItemID = fundItemID;
        request.HttpRequest();
    }
    /// <summary>
    /// Records the claim time, then asks ProxyUser to add the item's GainItemNum under key 1. The
    /// dictionary is passed by ref and read inside the callback, which reports key 1 under Gold_Get
    /// and key 2 under Silver_Get with the amounts it holds at that time.
    /// </summary>
    private void _OnGetFundReward(RecWebBase msg)
    {
        GetFundReward(m_FundActivityID, m_FundItemID, ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic);

        FundItem item = GetFundItem(m_FundActivityID, m_FundItemID);
        Dictionary<int, int> addItems = new Dictionary<int, int>();
        addItems.Add(1, item.GainItemNum);

        ProxyUser.Instance.ReqAddItems(ref addItems, () =>
        {
            if (addItems.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.任务及活动.ToString(), addItems[1]);
            }
            if (addItems.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.任务及活动.ToString(), addItems[2]);
            }
        });

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.FUND_ACTIVITY_REFRESH.ToString(), m_FundActivityID);
    }

    /// <summary>
    /// Stamps the claim time with server time only when both the save entry and the server item
    /// exist; otherwise nothing changes.
    /// </summary>
    public void GetFundReward(int activityID, int fundID, Dictionary<int, FundActivitySaveInfo> fundSaveInfoDic)
    {
        if (fundSaveInfoDic == null)
        {
            return;
        }

        FundItemSaveInfo itemSaveInfo = GetFundItemSaveInfo(activityID, fundID, fundSaveInfoDic);
        FundItem item = GetFundItem(activityID, fundID);
        if (itemSaveInfo != null && item != null)
        {
            itemSaveInfo.LastGetRewardTime = ServerTime.Instance.GetTime().ToString();
        }
    }

    /// <summary>
    /// Creates an empty entry whose item list is non-null, which IsFundActivityOpen requires before
    /// it will show the activity.
    /// </summary>
    public FundActivitySaveInfo CreateDefaultSaveInfo(int activityID)
    {
        FundActivitySaveInfo saveInfo = new FundActivitySaveInfo();
        saveInfo.ActivityID = activityID;
        saveInfo.FundItemSaveInfoList = new List<FundItemSaveInfo>();
        return saveInfo;
    }

    public void ReqUpdateFundSaveInfo()
    {
        ReqUpdateFundSaveInfo request = new ReqUpdateFundSaveInfo();
        request.HttpRequest();
    }
    private void _OnUpdateFundSaveInfo(RecWebBase msg)
    {
        UpdateFundSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic);
    }

    /// <summary>
    /// Syncs the save dictionary's keys with the server activity list: entries for activities no
    /// longer on the server are removed, and missing ones get empty entries. Matching entries keep
    /// their progress. A null or empty server list returns without changes.
    /// </summary>
    public void UpdateFundSaveInfo(Dictionary<int, FundActivitySaveInfo> fundActivityInfoDic)
    {
        if (fundActivityInfoDic == null)
        {
            return;
        }

        List<int> removeKeyList = new List<int>();  // 需要移除的活动ID
        List<int> addKeyList = new List<int>();  // 需要新增的活动ID
        List<int> currentActivityKeyList = new List<int>(); // 当前红鸾集的所有活动ID
        List<FundActivity> currentActivityList = ProxyUser.Instance.RecServerControl.FundActivityList;  // 当前红鸾集的所有活动
        if (currentActivityList == null ||
            currentActivityList.Count == 0)
        {
            return;
        }

        for (int i = 0, count = currentActivityList.Count; i < count; i++)
        {
            int id = currentActivityList[i].ActivityInfo.Id;
            currentActivityKeyList.Add(id);
            if (!fundActivityInfoDic.ContainsKey(id))
            {
                addKeyList.Add(id);
            }
        }

        foreach (var item in fundActivityInfoDic)  // 需要移除的活动ID
        {
            if (!currentActivityKeyList.Contains(item.Key))
            {
                removeKeyList.Add(item.Key);
            }
        }

        // Keys are removed only after the foreach, because changing a Dictionary while enumerating
        // it throws.
        for (int i = 0, count = removeKeyList.Count; i < count; i++)
        {
            fundActivityInfoDic.Remove(removeKeyList[i]);
        }

        for (int i = 0, count = addKeyList.Count; i < count; i++)
        {
            int id = addKeyList[i];
            fundActivityInfoDic.Add(id, Singleton<HuoDongFundManager>.Instance.CreateDefaultSaveInfo(id));
        }
    }
    #endregion

    #region msg broad
    /// <summary>
    /// Maps the used item's ItemValue to its position in ProxyUser.fundBuyDataIDList, and that
    /// position selects an item of the first server activity after its items are sorted by ID, so
    /// the two lists must line up in order. A player VipLv below the item's VipType shows a tip.
    /// Otherwise the BuyData for ItemValue is wrapped in PayStateInfo and passed to
    /// BuyByRmbSuccess.
    /// </summary>
    private void _OnUseFundPackageItemSuccess(NewItemData itemData)
    {
        if (ProxyUser.Instance.RecServerControl == null ||
            ProxyUser.Instance.RecServerControl.FundActivityList == null ||
            ProxyUser.Instance.RecServerControl.FundActivityList.Count == 0)
        {
            return;
        }

        FundActivity fundActivity = ProxyUser.Instance.RecServerControl.FundActivityList[0];  // 服务器的基金活动  基金活动本来就只有一个基金活动 多套基金商品 
        // Sorting in place reorders the shared server list, so everything that reads it afterwards
        // sees the items by ascending ID.
        fundActivity.FundItemList.Sort(CompareFunc_FundItem);

        int index = ProxyUser.Instance.fundBuyDataIDList.IndexOf(itemData.ItemValue);
        if (index < 0)
        {
            Debug.LogError("成长基金补偿道具配置错误");
            return;
        }

        FundItem item = fundActivity.FundItemList[index];
        int vipType = item.VipType;  // 该商品VIP等级要求
        if (vipType > ProxyUser.Instance.RecLogin.UserInfo.VipLv)  // VIP等级不足 无法购买
        {
            HudTips.Instance.PlayTip(String.Format("VIP等级不足，需要V{0}", vipType.ToString()));
            return;
        }

        // 转换一下用的数据结构
        BuyData buyData = DataManager.GetBuyDataByID(itemData.ItemValue);
        PayStateInfo info = new PayStateInfo(buyData);
        ProxyUser.Instance.BuyByRmbSuccess(info);
    }

    /// <summary>
    /// Maps the item value to a fund item the same way as the package handler, then sends a buy
    /// request for that item in the first server activity.
    /// </summary>
    private void _OnGetFundItemSuccess(NewItemData itemData)
    {
        FundActivity fundActivity = ProxyUser.Instance.RecServerControl.FundActivityList[0];  // 服务器的基金活动  基金活动本来就只有一个基金活动 多套基金商品 
        fundActivity.FundItemList.Sort(CompareFunc_FundItem);

        int index = ProxyUser.Instance.fundBuyDataIDList.IndexOf(itemData.ItemValue);
        if (index < 0)
        {
            Debug.LogError("成长基金道具配置错误");
            return;
        }

        FundItem item = fundActivity.FundItemList[index];
        ReqBuyFund(fundActivity.ActivityInfo.Id, item.ID);
    }

    /// <summary>
    /// Orders items by ascending ID through subtraction, the same order BuyFund uses to rank IDs.
    /// </summary>
    private int CompareFunc_FundItem(FundItem lhs, FundItem rhs)
    {
        return lhs.ID - rhs.ID;
    }
    #endregion
}

/*
 * Manages exchange activities. It registers the server's activity list with HuoDongManager, looks
 * up activities and their items by id, and tracks how many exchanges are left per item. Remaining
 * counts live in the user's ExchangeActivityInfoDic, keyed by activity id and then by item id;
 * when no saved count exists, the configured ExchangeCnt is used. ReqExchangeActivtiyExchange
 * stores the ids it sends in two fields. The broadcast handler registered by AddListener reads
 * those fields back when the response arrives, so AddListener must run before any request. The
 * _Test helpers only build sample data.
 */
using PG;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// 兑换活动管理器
/// </summary>
public class HuoDongExchangeManager : Singleton<HuoDongExchangeManager>
{
    /// <summary>
    /// Holds the server's activity list as it was when AddActivityData last ran. Every lookup
    /// method reads the live list from RecServerControl instead of this field.
    /// </summary>
    private List<ExchangeActivity> m_ExchangeActivtiyList;

    public override void Init()
    {
    }

    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        m_ExchangeActivtiyList = ProxyUser.Instance.RecServerControl.ExchangeActivityList;

        // Returns whatever HuoDongManager reports about whether an activity was added. The two
        // numbers and the panel name are passed through unchanged.
        bool bHadActivity = Singleton<HuoDongManager>.Instance.AddActivityData_Multi<HuoDongExchangePanel, ExchangeActivity>(
           hudHuoDong, m_ExchangeActivtiyList = ProxyUser.Instance.RecServerControl.ExchangeActivityList, 10, 14,
           "HuoDongExchangePanel", RedPointType.活动_兑换页签);

        return bHadActivity;
    }

    /// <summary>
    /// 检查是否可见(检测通用时间限制)
    /// </summary>
    /// <returns></returns>
    public bool IsActivityTimeOver(ExchangeActivity exchangeActivity)
    {
        // Inverts HuoDongManager's in-time check on the activity's start and end times, so the
        // result is true when the activity is outside its time window.
        return !Singleton<HuoDongManager>.Instance.IsActivityInTime(exchangeActivity.ActivityInfo.StartTime, exchangeActivity.ActivityInfo.EndTime, true);
    }

    /// <summary>
    ///  [测试用] 创建ExchangeActivityData
    /// </summary>
    /// <returns></returns>
    private List<ExchangeActivity> _TestCreateDataList()
    {
        // Builds four sample activities, each with the same seven items from
        // _TestCreateExchangeActivityData.
        List<ExchangeActivity> dataList = new List<ExchangeActivity>()
        {
              _TestCreateExchangeActivityData("清凉一夏 好礼兑换 Test1","好礼兑换Test1", 1, "2017-09-4 15:32:30", "2017-09-28 15:32:30"),
              _TestCreateExchangeActivityData("清凉一夏 好礼兑换 Test3","好礼兑换Test3", 3, "2017-09-5 15:32:30", "2017-09-28 3:32:30"),
              _TestCreateExchangeActivityData("清凉一夏 好礼兑换 Test4","好礼兑换Test4", 4, "2017-09-6 3:32:30","2017-09-28 15:32:30"),
              _TestCreateExchangeActivityData("清凉一夏 好礼兑换 Test5","好礼兑换Test5", 5, "2017-09-6 15:32:30", "2017-09-28 15:32:30"),
        };

        return dataList;
    }

    private ExchangeActivity _TestCreateExchangeActivityData(string titleName, string tabName, int ActivityID, string StartTime, string EndTime)
    {
        ExchangeActivity testData = new ExchangeActivity();
        testData.ActivityTitle = titleName;
        HuoDong huoDong = new HuoDong();
        huoDong.Id = ActivityID;
        huoDong.ActivityType = "TestActivity";
        huoDong.StartTime = StartTime;
        huoDong.EndTime = EndTime;
        huoDong.BgImg = "TestImg";
        huoDong.JumpToUI = "Test";
        huoDong.UITriggerArea = "TestArea";
        huoDong.WebUrl = "www.baidu.com";
        huoDong.Title = tabName;
        huoDong.Description = "测试";
        huoDong.PopType = 1;
        huoDong.PopIndex = 10;
        huoDong.isSingleTab = true;
        testData.ActivityInfo = new HuoDong();
        testData.ActivityInfo = huoDong;
        List<ExchangeItem> exchangeItems = new List<ExchangeItem>();
        // The cost and gain strings use the same "id:count;id:count" format that ExchangeItemData
        // parses. The last argument becomes ExchangeCnt.
        ExchangeItem item1 = _TestCreateExchangeItem(1, "示例工作室", "12:1;138:1;421:1215", "1:9999;138:1;-701:999999", 1, -1);
        ExchangeItem item2 = _TestCreateExchangeItem(2, "四折优惠", "13:2;139:5;422:151", "2:1000000;139:2;-401:99999", 2, 5);
        ExchangeItem item3 = _TestCreateExchangeItem(3, "一", "14:99999;140:1;423:558", "3:9999;140:3;-102:999", 3, 999);
        ExchangeItem item4 = _TestCreateExchangeItem(4, "一折", "15:888888;148:2;424:65599", "4:9999;148:666;-102:99", 4, 1115);
        ExchangeItem item5 = _TestCreateExchangeItem(5, "一折优", "16:51;142:1;431:956", "5:9999;12:1;105:9", 5, 999999);
        ExchangeItem item6 = _TestCreateExchangeItem(6, "一折优", "1:1000", "2:2", 6, 999999);
        ExchangeItem item7 = _TestCreateExchangeItem(7, "一折优", "1:1;2:956", "-701:1", 7, 5);
        exchangeItems.Add(item1);
        exchangeItems.Add(item2);
        exchangeItems.Add(item3);
        exchangeItems.Add(item4);
        exchangeItems.Add(item5);
        exchangeItems.Add(item6);
        exchangeItems.Add(item7);
        testData.ExchangeItems = exchangeItems;

        return testData;
    }

    private ExchangeItem _TestCreateExchangeItem(int ID, string OfferRate, string CostItem, string GainItem, int vipType, int ExchangeCnt)
    {
        ExchangeItem testItem = new ExchangeItem()
        {
            ID = ID,
            OfferRate = OfferRate,
            CostItem = CostItem,
            GainItem = GainItem,
            VipType = vipType,
            ExchangeCnt = ExchangeCnt
        };
        return testItem;
    }

    public void AddListener()
    {
        // Each listener here has a matching ReleaseListener call with the same message key and
        // handler, so the two methods must stay in step.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_EXCHANGE.ToString(), _OnExchangeActivityExchanged);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO.ToString(), _OnUpdateExchangeSaveInfo);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_EXCHANGE.ToString(), _OnExchangeActivityExchanged);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_EXCHANGE_ACTIVITY_UPDATE_SAVE_INFO.ToString(), _OnUpdateExchangeSaveInfo);
    }

    /// <summary>
    /// 获取兑换量。沒有，返回剩余兑换量
    /// exchangeSaveInfoDic==null时，从ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic中获取
    /// 没有兑换过则取配置中的兑换量
    /// </summary>
    public int GetItemLeftExchangeCount(int activityID, int exchangeItemID, Dictionary<int, Dictionary<int, int>> exchangeSaveInfoDic = null)
    {
        // When no dictionary is passed in, the counts saved in the logged-in user's data are used.
        if (exchangeSaveInfoDic == null)
        {
            exchangeSaveInfoDic = ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic;
        }

        Dictionary<int, int> exchangeCntDic = null;
        // A saved count wins over the configured one. For example, with saved data {5:{2:3}},
        // activity 5 and item 2 give 3, while item 9 falls through to the configured count.
        if (exchangeSaveInfoDic.TryGetValue(activityID, out exchangeCntDic))
        {
            int exchangeCnt = 0;
            if (exchangeCntDic.TryGetValue(exchangeItemID, out exchangeCnt))
            {
                return exchangeCnt;
            }
        }

        // With no saved count, the configured ExchangeCnt is returned as is. If the item can't be
        // found, the result is 0.
        ExchangeItem exchangeItem = GetExchangeItem(activityID, exchangeItemID);
        if (exchangeItem == null)
        {
            return 0;
        }
        return exchangeItem.ExchangeCnt;
    }

    public ExchangeItem GetExchangeItem(int activityID, int exchangeItemID)
    {        
        // An activity id of 0 counts as no activity, and a missing control record or list gives
        // null.
        if (activityID == 0 || ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.ExchangeActivityList == null)
        {
            return null;
        }

        ExchangeActivity exchangeActivity = GetExchangeActivity(activityID);
        if (exchangeActivity == null)
        {
            return null;
        }

        // Linear search that returns the first item whose ID matches.
        for (int i = 0, cnt = exchangeActivity.ExchangeItems.Count; i < cnt; i++)
        {
            if (exchangeItemID == exchangeActivity.ExchangeItems[i].ID)
            {
                return exchangeActivity.ExchangeItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取兑换活动。没有返回null
    /// </summary>
    public ExchangeActivity GetExchangeActivity(int activityID)
    {
        // Uses the same guards as GetExchangeItem. The search compares the id against
        // ActivityInfo.Id and returns the first match.
        if (activityID == 0 || ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.ExchangeActivityList == null)
        {
            return null;
        }

        List<ExchangeActivity> exchangeActivityList = ProxyUser.Instance.RecServerControl.ExchangeActivityList;
        for (int i = 0, cnt = exchangeActivityList.Count; i < cnt; i++)
        {
            if (activityID == exchangeActivityList[i].ActivityInfo.Id)
            {
                return exchangeActivityList[i];
            }
        }
        return null;
    }


    public void ReqExchangeActivtiyExchange(int activityID, int exchangeItemID)
    {
        // The ids are stored before sending because _OnExchangeActivityExchanged reads them back.
        // The fields hold only the ids of the most recent request.
        m_ExchangeActivityID = activityID;
        m_ExchangeItemID = exchangeItemID;
        ReqExchangeActivity reqExchangeActivty = new ReqExchangeActivity();
        reqExchangeActivty.ActivityID = activityID;
        reqExchangeActivty.ExchangeItemID = exchangeItemID;
        reqExchangeActivty.HttpRequest();
    }

    private void _OnExchangeActivityExchanged(RecWebBase msg)
    {
        // The first exchange in an activity creates its record by copying every item's configured
        // ExchangeCnt. OnExchangeSucceed then decrements the exchanged item, so an item configured
        // at 5 is left at 4.
        if (!ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic.ContainsKey(m_ExchangeActivityID))
        {
            ExchangeActivity exchangeActivity = GetExchangeActivity(m_ExchangeActivityID);
            if (exchangeActivity != null)
            {
                ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic.Add(m_ExchangeActivityID, new Dictionary<int, int>());
                for (int i = 0, cnt = exchangeActivity.ExchangeItems.Count; i < cnt; i++)
                {
                    ExchangeItem item = exchangeActivity.ExchangeItems[i];
                    ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic[m_ExchangeActivityID].Add(item.ID, item.ExchangeCnt);
                }
            }
        }

        // Runs after the seeding above, so the activity's record exists whenever the activity
        // itself could be found.
        OnExchangeSucceed(ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic);

        ExchangeActivity curActivity = GetExchangeActivity(m_ExchangeActivityID);
        string activityTitle = curActivity.ActivityInfo.Title;
        // Sends an analytics event labelled "title_activityId_itemId". The title is read from the
        // activity found again by the stored id.
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ExchangeActivity, string.Format("{0}_{1}_{2}", activityTitle, m_ExchangeActivityID, m_ExchangeItemID), string.Empty, string.Empty);

        ExchangeItem exchangeItem = GetExchangeItem(m_ExchangeActivityID, m_ExchangeItemID);
        if (exchangeItem != null)
        {
            // Passes the raw cost and gain strings of the exchanged item, not the parsed lists.
            PGCollectClient.Instance.GetExchangeActRewards(ProxyUser.Instance.RecLogin.UserInfo, exchangeItem.CostItem, exchangeItem.GainItem);
        }
    }

    public void OnExchangeSucceed(Dictionary<int, Dictionary<int, int>> exchangeCntDic)
    {
        Dictionary<int, int> exchangeItemCntDic = null;
        // Uses the ids stored by ReqExchangeActivtiyExchange, not arguments. If the activity has
        // no record in the dictionary, nothing changes.
        if (exchangeCntDic.TryGetValue(m_ExchangeActivityID, out exchangeItemCntDic))
        {
            if (exchangeItemCntDic.ContainsKey(m_ExchangeItemID))
            {
                // A count is decremented only while it is above zero, so a count of 0 or less
                // stays as it is.
                if (exchangeItemCntDic[m_ExchangeItemID] > 0)
                {
                    exchangeItemCntDic[m_ExchangeItemID]--;
                }
            }
            else
            {//以防万一需要手动同步一遍
                // When the item has no entry, one is added with the configured ExchangeCnt and
                // then decremented the same way. An item configured at 3 is stored as 2.
                ExchangeItem exchangeItem = GetExchangeItem(m_ExchangeActivityID, m_ExchangeItemID);
                if (exchangeItem != null)
                {
                    exchangeItemCntDic.Add(m_ExchangeItemID, exchangeItem.ExchangeCnt);
                    if (exchangeItemCntDic[m_ExchangeItemID] > 0)
                    {
                        exchangeItemCntDic[m_ExchangeItemID]--;
                    }
                }
            }
        }
    }

    public void ReqUpdateExchangeActivitySaveInfo()
    {
        ReqUpdateExchangeSaveInfo req = new ReqUpdateExchangeSaveInfo();
        req.HttpRequest();
    }

    private void _OnUpdateExchangeSaveInfo(RecWebBase msg)
    {
        UpdateExchangeSaveInfo(ProxyUser.Instance.RecLogin.UserInfo.ExchangeActivityInfoDic);
    }

    /// <summary>
    /// 移除已不在活动列表中的兑换记录
    /// </summary>
    public void UpdateExchangeSaveInfo(Dictionary<int, Dictionary<int, int>> exchangeSaveInfoDic)
    {
        if (exchangeSaveInfoDic == null)
        {
            return;
        }

        List<int> removeIdList = new List<int>();
        List<int> activityIdList = new List<int>();
        // Only the live server list decides which activities stay in the saved data.
        List<ExchangeActivity> exchangeActivityList = ProxyUser.Instance.RecServerControl.ExchangeActivityList;
        // With no live activities, the method returns before removing anything, so every saved
        // record is kept.
        if (exchangeActivityList == null || exchangeActivityList.Count == 0)
        {
            return;
        }

        for (int i = 0, cnt = exchangeActivityList.Count; i < cnt; i++)
        {
            int activityId = exchangeActivityList[i].ActivityInfo.Id;
            activityIdList.Add(activityId);
        }

        // Ids to remove are collected first and removed in a second loop, because removing keys
        // from a Dictionary during foreach throws. For example, live {3,5} and saved {1,3} remove
        // only 1.
        foreach (KeyValuePair<int, Dictionary<int, int>> pair in exchangeSaveInfoDic)
        {
            if (!activityIdList.Contains(pair.Key))
            {
                removeIdList.Add(pair.Key);
            }
        }

        for (int i = 0, cnt = removeIdList.Count; i < cnt; i++)
        {
            exchangeSaveInfoDic.Remove(removeIdList[i]);
        }
    }

    #region 缓存Id
    /// <summary>
    /// Written by ReqExchangeActivtiyExchange and read by the exchange handler and
    /// OnExchangeSucceed.
    /// </summary>
    private int m_ExchangeActivityID;
    private int m_ExchangeItemID;
    #endregion
}

/*
 * Builds the gift-bag list for a prize wheel and picks a wheel slot by cumulative weight. The bags
 * come from the server's lottery activity when it supplies exactly five entries, and from the
 * local lottery table otherwise. The class also tracks points earned from draws and the tiered
 * point rewards. Requests go out over HTTP and their replies arrive as broadcast messages, so
 * AddListener must run before any request whose result matters. Values such as the submitted
 * points and the claimed tier ID are held in fields between a request and its reply.
 */
using Broadcast;
using System;
using System.Collections.Generic;
using UnityEngine;


public class HuoDongLotteryManager : Singleton<HuoDongLotteryManager>
{
    /// <summary>
    /// Snapshot of the server lottery activity taken by Init; the query methods below read
    /// ProxyUser again instead of this field.
    /// </summary>
    LotteryActivity _lotteryActivity;
    /// <summary>
    /// 1次购买
    /// </summary>
    public const int BuyID = 5;
    /// <summary>
    /// Points gained per draw; Init resets it to 10 on every call.
    /// </summary>
    int _lotteryAddIntegral;
    /// <summary>
    /// Points value sent by ReqUpdateIntegral, held until _OnUpdateIntegralLocal writes it into the
    /// user info; a second request before the replies arrive replaces it.
    /// </summary>
    int _curIntegral;
    /// <summary>
    /// Tier ID sent by ReqGetIntegralReward, read back by _OnGetIntegralReward when the reply comes
    /// in.
    /// </summary>
    int _integralRewardID;

    /// <summary>
    /// Wheel entries whose weights CalWeight draws from; Init replaces this list on every call.
    /// </summary>
    List<LotteryInfoItem> _lotteryInfoItems = new List<LotteryInfoItem>();
    public int LotteryAddIntegral
    {
        get
        {
            return _lotteryAddIntegral;
        }

        set
        {
            _lotteryAddIntegral = value;
        }
    }

    /// <summary>
    /// Gift bags shown on the wheel; Init clears and refills them, and the getter hands out the
    /// list itself.
    /// </summary>
    List<GiftBagData> _giftBagDatas = new List<GiftBagData>();
    public List<GiftBagData> GiftBagDatas
    {
        get
        {
            return _giftBagDatas;
        }
    }

    public void Init()
    {
        // Clearing first keeps repeated Init calls from stacking duplicate bags.
        _giftBagDatas.Clear();
        _lotteryActivity = ProxyUser.Instance.RecServerControl.LotteryActivity;
        LotteryAddIntegral = 10;
        if (_lotteryActivity != null)
        {
            // Takes the server's entries for CalWeight to draw from.
            _lotteryInfoItems = _lotteryActivity.LotteryInfoItems;
        }

        // The server path is used only with exactly five entries; any other count, or no activity
        // at all, falls back to the local table. FakeGiftBagData yields null for an entry whose
        // first reward item has no card data, and such entries are skipped, so fewer than five
        // bags can result.
        if (_lotteryInfoItems != null && _lotteryInfoItems.Count == 5)
        {
            for (int i = 0; i < _lotteryInfoItems.Count; i++)
            {
                GiftBagData data = FakeGiftBagData(_lotteryInfoItems[i]);
                if(data != null)
                {
                    _giftBagDatas.Add(data);
                }
            }
        }
        else
        {
            // Fallback: each local table row with LotteryId 100 adds one gift bag and one wheel
            // entry, so both lists keep the same order.
            _lotteryInfoItems = new List<LotteryInfoItem>();
            GiftBagData giftbagdata = null;
            LotteryInfoItem infoItem = null;
            foreach (LotteryData item in DataManager.LotteryData)
            {
                if (item.LotteryId == 100)
                {
                    giftbagdata = DataManager.GiftBagData.GetObject(item.GiftBagId);
                    _giftBagDatas.Add(giftbagdata);
                    // Ordinary bags get an entry constructed with 100 and rare (IsXiYou) bags get
                    // one constructed with 10.
                    if (!giftbagdata.IsXiYou)
                    {
                        infoItem = new LotteryInfoItem(100);
                    }
                    else
                    {
                        infoItem = new LotteryInfoItem(10);
                    }
                    _lotteryInfoItems.Add(infoItem);
                }
            }
        }
                
    }

    /// <summary>
    /// 获取转盘 Index
    /// </summary>
    public int CalWeight()
    {
        // CalWeight turns the weights into running totals and returns the first index whose total
        // is above a random draw in [0, total]. Example: weights 100, 100, 10 give bounds 100,
        // 200, 210, and a draw of 150 fails 100 and passes 200, so the result is 1. An empty list
        // or all-zero weights return 0. A draw equal to total also returns 0, because result
        // starts at 0 and only a strictly greater bound changes it.
        int result = 0;
        float total = 0f;
        float randValue = 0f;
        float[] weightsAddList = new float[_lotteryInfoItems.Count];
        for (int i = 0; i < _lotteryInfoItems.Count; i++)
        {
            if (i == 0)
            {
                weightsAddList[i] = _lotteryInfoItems[i].Weight;
            }
            else
            {
                weightsAddList[i] = weightsAddList[i - 1] + _lotteryInfoItems[i].Weight;
            }
            total += _lotteryInfoItems[i].Weight;
        }
            
        randValue = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weightsAddList.Length; i++)
        {
            if (randValue < weightsAddList[i])
            {
                result = i;
                break;
            }
        }
        return result;
    }

    public GiftBagData FakeGiftBagData(LotteryInfoItem info)
    {
        // The bag ID is 4000 plus the entry ID, so entry 3 gives 4003. The reward string is
        // copied, the price uses BuyID and Discount is 1. Rewards use '|' between items and ';'
        // within an item, so "1;10|2;30" makes the card lookup use item 1. The result is null when
        // that item has no card data; otherwise the bag takes the card's level and counts as rare
        // only at level S.
        GiftBagData resultData = new GiftBagData();
        resultData.Id = 4000 + info.Id;
        resultData.Reward = info.Rewards;
        resultData.BuyId = BuyID;
        resultData.Discount = 1;
        string[] rewardAryStr = Util.GetStringArrayFromString(info.Rewards, '|');
        int enumID = Util.GetIntArrayFromString(rewardAryStr[0], ';')[0];
        CardData data = DataManager.CardData.GetCardDataByItemID(enumID);
        if (data != null)
        {
            resultData.Level = (CARD_LEVEL)data.Level;
            if(data.Level == (int)CARD_LEVEL.S)
            {
                resultData.IsXiYou = true;
            }
            else
            {
                resultData.IsXiYou = false;
            }
            return resultData;
        }
        return null;
    }

    public int GetHeroCardNum()
    {
        EncryptInt value = (EncryptInt)0;
        // Reads the player's card count from the bag; a missing key gives 0.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.TryGetValue((int)SubPropertyEnumType.Card, out value))
            value = (EncryptInt)0;
        return (int)value;
    }

    public LotteryActivity CreateTestActData()
    {
        // Builds a local activity with fixed header values and three point tiers of 20, 30 and 50
        // points, but no wheel entries.
        LotteryActivity result = new LotteryActivity();
        HuoDong act = new HuoDong();
        act.Id = 200;
        act.ActivityType = "TestActivity";
        act.StartTime = "2017-09-5 15:32:30";
        act.EndTime = "2018-08-28 15:32:30";
        act.BgImg = string.Empty;
        act.JumpToUI = "Test";
        act.UITriggerArea = "TestArea";
        act.WebUrl = "www.baidu.com";
        act.Title = "Test---";
        act.Description = string.Empty;
        act.PopType = 1;
        act.PopIndex = 10;
        act.isSingleTab = true;
        result.ActivityInfo = act;
        result.LotteryInfoItems = new List<LotteryInfoItem>();
        result.LotteryIntegralRewardItems = new List<LotteryIntegralRewardItem>();
        result.LotteryIntegralRewardItems.Add(_TestCreateIntegralRewardItem(1, 20, "1;10|2;30"));
        result.LotteryIntegralRewardItems.Add(_TestCreateIntegralRewardItem(2, 30, "1;10|2;30|2;40"));
        result.LotteryIntegralRewardItems.Add(_TestCreateIntegralRewardItem(3, 50, "1;10|2;30"));
        return result;
    }

    LotteryIntegralRewardItem _TestCreateIntegralRewardItem(int id, int integral, string rewardStr)
    {
        return new LotteryIntegralRewardItem() { Id = id, Integral = integral, Rewards = rewardStr };
    }

    /// <summary>
    /// Latest rank reply, padded to at least _atLeastRankDataNum rows by
    /// _OnGetLotteryIntegralRankData.
    /// </summary>
    public RecGetLotteryRankInfo m_LotteryIntegralRankData;
    const int _atLeastRankDataNum = 3;
    public RecGetLotteryRankInfo TestCreateLotteryRankData()
    {
        // Ranks 1 to 100 get generated names and 1000 minus the rank as points, so rank 1 has 999
        // and rank 100 has 900; the player is placed 10th.
        RecGetLotteryRankInfo result = new RecGetLotteryRankInfo();
        result.myRank = 10;
        result.rankList = new List<LotteryIntegralRankItemData>();
        for(int i = 1; i <= 100; i++)
        {
            result.rankList.Add(new LotteryIntegralRankItemData() { Rank = i, NickName = string.Format("名字{0}", i), Integral = 1000 - i });
        }
        return result;
    }

    public LotteryIntegralRewardItem GetCurIntegralRewardInfo()
    {
        // Returns the lowest-ID tier the player has not claimed yet, or null when there is no
        // activity or every tier is claimed. Sort reorders the list the activity returns, in
        // place.
        LotteryActivity _lotteryActivity = ProxyUser.Instance.RecServerControl.LotteryActivity;
        if (_lotteryActivity == null)
        {
            return null;
        }
        List<LotteryIntegralRewardItem> _lotteryRewardsItems = _lotteryActivity.LotteryIntegralRewardItems;
        _lotteryRewardsItems.Sort(_IntegralRewardCompareFunc);
        for (int i = 0, len = _lotteryRewardsItems.Count; i < len; i++)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Contains(_lotteryRewardsItems[i].Id))
            {
                continue;
            }
            return _lotteryRewardsItems[i];
        }
        return null;
    }

    int _IntegralRewardCompareFunc(LotteryIntegralRewardItem lhs, LotteryIntegralRewardItem rhs)
    {
        // Ascending by Id.
        return lhs.Id - rhs.Id;
    }

    /// <summary>
    /// 最后一个 积分情况
    /// </summary>
    public LotteryIntegralRewardItem GetLastIntegralRewardItem()
    {
        // Returns the tier with the highest Id after the same in-place sort, or null when there is
        // no activity or no tiers.
        LotteryActivity _lotteryActivity = ProxyUser.Instance.RecServerControl.LotteryActivity;
        if (_lotteryActivity == null)
        {
            return null;
        }
        List<LotteryIntegralRewardItem> items = _lotteryActivity.LotteryIntegralRewardItems;
        if (items == null || items.Count == 0)
        {
            return null;
        }
        items.Sort(_IntegralRewardCompareFunc);
        return items[items.Count - 1];
    }

    /// <summary>
    /// 判断是否可以领取转盘积分奖励
    /// </summary>
    public bool CheckCanGetIntegralReward()
    {
        // True only when an unclaimed tier exists and the player's points reach its threshold; for
        // example, 25 points against a 30-point tier gives false and 30 gives true.
        LotteryIntegralRewardItem curData = HuoDongLotteryManager.Instance.GetCurIntegralRewardInfo();
        int ownIntegral = ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral;
        if (curData == null)
        {
            return false;
        }
        return ownIntegral >= curData.Integral;
    }

    public void AddListener()
    {
        // Each reply is routed to its handler by message type; pair this with ReleaseListener,
        // which removes the same five handlers.
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL.ToString(), _OnUpdateIntegral);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL.ToString(), _OnUpdateIntegralLocal);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_REWARD.ToString(), _OnGetIntegralReward);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_SAVE_INFO.ToString(), _OnUpdateLotterySaveInfo);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_RANK_LIST.ToString(), _OnGetLotteryIntegralRankData);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL.ToString(), _OnUpdateIntegral);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_INTEGRAL_LOCAL.ToString(), _OnUpdateIntegralLocal);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_REWARD.ToString(), _OnGetIntegralReward);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_UPDATE_SAVE_INFO.ToString(), _OnUpdateLotterySaveInfo);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_LOTTERY_GET_INTEGRAL_RANK_LIST.ToString(), _OnGetLotteryIntegralRankData);
    }

    #region 积分刷数据
    public void ReqUpdateIntegral(int curIntegral)
    {
        // The points update is a two-step chain: this request's reply triggers _OnUpdateIntegral,
        // which sends the local request with the stored value, and only that second reply changes
        // the user info.
        _curIntegral = curIntegral;
        ReqUpdateLotteryIntegral req = new ReqUpdateLotteryIntegral();
        req.curIntegral = _curIntegral;
        req.HttpRequest();
    }

    void _OnUpdateIntegral(RecWebBase msg)
    {
        ReqUpdateLotteryIntegral_Local req = new ReqUpdateLotteryIntegral_Local();
        req.curIntegral = _curIntegral;
        req.HttpRequest();
    }

    void _OnUpdateIntegralLocal(RecWebBase msg)
    {
        ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral = _curIntegral;
        // Broadcasts -1 here, whereas _OnGetIntegralReward passes the claimed tier ID.
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), -1);
    }
    #endregion

    #region  领取积分成就
    public void ReqGetIntegralReward(int rewardID)
    {
        _integralRewardID = rewardID;
        ReqGetIntegralReward req = new ReqGetIntegralReward();
        req.IntegralRewardID = rewardID;
        req.HttpRequest();
    }

    void _OnGetIntegralReward(RecWebBase msg)
    {
        // Marking the tier claimed lets GetCurIntegralRewardInfo move on to the next tier; the
        // Contains check keeps the ID from being added twice.
        if (!ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Contains(_integralRewardID))
        {
            ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Add(_integralRewardID);
        }
        List<NewItemStruct> rewardLst = new List<NewItemStruct>();
        List<LotteryIntegralRewardItem> _lotteryRewardsItems = ProxyUser.Instance.RecServerControl.LotteryActivity.LotteryIntegralRewardItems;
        // Finds the tier that matches the stored ID and parses its reward string; with no match
        // the list stays empty and the exchange goes out with no items.
        for (int i = 0, len = _lotteryRewardsItems.Count; i < len; i++)
        {
            if (_lotteryRewardsItems[i].Id == _integralRewardID)
            {
                rewardLst = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(_lotteryRewardsItems[i].Rewards, '|', ';');
            }
        }
        Dictionary<int, int> traceName = Common.ConvertItemCollectionToDic(rewardLst);
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.抽奖活动积分成就, SourceGetChineseType.抽奖活动积分成就, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, traceName);

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _integralRewardID);

    }
    #endregion

    #region 刷新保存数据
    public void ReqUpdateLotterySaveInfo()
    {
        ReqUpdateLotterySaveInfo req = new ReqUpdateLotterySaveInfo();
        req.HttpRequest();
    }

    void _OnUpdateLotterySaveInfo(RecWebBase msg)
    {
        // The reset check runs against the stored ID first and the current ID is saved after it,
        // so a change of activity is detected before the old ID is overwritten.
        UpdateLotterySaveInfo(ProxyUser.Instance.RecLogin);    
        LotteryActivity _lotteryActivity = ProxyUser.Instance.RecServerControl.LotteryActivity;
        if (_lotteryActivity == null || _lotteryActivity.ActivityInfo.Id == 0)
        {
            return;
        }
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HuoDongLotteryID.ToString(), _lotteryActivity.ActivityInfo.Id, false);
    }

    public void UpdateLotterySaveInfo(RecLogin recLogin, bool check = true)
    {
        LotteryActivity _lotteryActivity = ProxyUser.Instance.RecServerControl.LotteryActivity;
        if (_lotteryActivity == null || _lotteryActivity.ActivityInfo.Id == 0)
        {
            return;
        }
        // A stored ID of 0 (the default) leads to no reset. A different nonzero ID marks a new
        // activity, so claimed tiers and points are cleared.
        int localActivityID = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HuoDongLotteryID.ToString(), 0, false, recLogin);
        if (localActivityID != 0 && localActivityID != _lotteryActivity.ActivityInfo.Id)
        {
            recLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Clear();
            recLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral = 0;
        }
    }
    #endregion

    #region 刷新积分榜数据
    void _OnGetLotteryIntegralRankData(RecWebBase msg)
    {
        m_LotteryIntegralRankData = msg as RecGetLotteryRankInfo;
        // Short lists are padded with placeholder rows up to three, continuing the rank numbers: a
        // reply with one real row gets ranks 2 and 3 added, each with -1 points.
        if (m_LotteryIntegralRankData.rankList.Count < _atLeastRankDataNum)
        {
            for (int i = m_LotteryIntegralRankData.rankList.Count + 1; i <= _atLeastRankDataNum; i++)
            {
                m_LotteryIntegralRankData.rankList.Add(_CreateDefaultRankData(i, "暂无数据", -1));
            }
        }
    }

    LotteryIntegralRankItemData _CreateDefaultRankData(int rank, string nickName, int integral)
    {
        LotteryIntegralRankItemData result = new LotteryIntegralRankItemData()
        {
            Rank = rank,
            NickName = nickName,
            Integral = integral,
        };
        return result;
    }
    #endregion
}

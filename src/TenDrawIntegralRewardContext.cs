/*
 * Supplies integral reward data for the ten-draw lottery from LotteryPoolManager and keeps claim
 * records there. Lookups sort the manager's reward list in place by ascending Id. As a result, the
 * first unclaimed reward is the lowest-Id one missing from UserSaveInfo's claimed list, and the
 * last reward is the highest Id. Claiming records the ID in both WebSaveInfo and UserSaveInfo,
 * requests the item exchange, then broadcasts REFRESH_LOTTERY_INTEGRAL so HudMultiReward can
 * refresh that row. Claimed state is read only from UserSaveInfo.
 */
using System.Collections.Generic;


public class TenDrawIntegralRewardContext : IIntegralRewardContext
{
    /// <summary>
    /// Orders by ascending Id: a negative result puts lhs first, so Ids 3 and 7 give -4.
    /// </summary>
    private int _IntegralRewardCompareFunc(LotteryIntegralRewardItem lhs, LotteryIntegralRewardItem rhs)
    {
        return lhs.Id - rhs.Id;
    }

    public LotteryIntegralRewardItem GetFirstNotGetReward()
    {
        List<LotteryIntegralRewardItem> itemsList = Singleton<LotteryPoolManager>.Instance.IntegralRewardsLst;
        // Sorting happens in place on the list the manager returns.
        itemsList.Sort(_IntegralRewardCompareFunc);
        for (int i = 0, count = itemsList.Count; i < count; i++)
        {
            if (Singleton<LotteryPoolManager>.Instance.UserSaveInfo.HasGotIntegralRewardIDLst.Contains(itemsList[i].Id))
            {
                continue;
            }
            else
            {
                return itemsList[i];
            }
        }
        return null;
    }

    public LotteryIntegralRewardItem GetLastIntegralRewardItem()
    {
        List<LotteryIntegralRewardItem> itemsList = Singleton<LotteryPoolManager>.Instance.IntegralRewardsLst;
        if (itemsList == null || itemsList.Count == 0)
        {
            return null;
        }
        itemsList.Sort(_IntegralRewardCompareFunc);
        // After sorting, the last element is the one with the highest Id.
        return itemsList[itemsList.Count - 1];
    }

    public List<LotteryIntegralRewardItem> GetIntegralRewardsLst()
    {
        return Singleton<LotteryPoolManager>.Instance.IntegralRewardsLst;
    }
    public int GetCurIntegral()
    {
        return Singleton<LotteryPoolManager>.Instance.InergralNum;
    }
    public void ReqGetIntegralRewards(int rewardID)
    {
        List<LotteryIntegralRewardItem> itemsList = GetIntegralRewardsLst();
        if (itemsList == null)
        {
            return;
        }
        LotteryIntegralRewardItem rewardInfo = null;
        // If several entries share the ID, the last match wins.
        for (int i = 0, count = itemsList.Count; i < count; i++)
        {
            if (itemsList[i].Id == rewardID)
            {
                rewardInfo = itemsList[i];
            }
        }
        // Reward text is split on '|' and ';' into item structs, which are later turned into an
        // ID-to-count dictionary for the exchange request.
        List<NewItemStruct> itemsLst = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(rewardInfo.Rewards, '|', ';');

        // Each claimed list gains the ID only if it does not already hold it, and both are updated
        // before the exchange is requested.
        if (!Singleton<LotteryPoolManager>.Instance.WebSaveInfo.HasGotIntegralRewardIDLst.Contains(rewardID))
        {
            Singleton<LotteryPoolManager>.Instance.WebSaveInfo.HasGotIntegralRewardIDLst.Add(rewardID);
        }
        if (!Singleton<LotteryPoolManager>.Instance.UserSaveInfo.HasGotIntegralRewardIDLst.Contains(rewardID))
        {
            Singleton<LotteryPoolManager>.Instance.UserSaveInfo.HasGotIntegralRewardIDLst.Add(rewardID);
        }

        // ForceRewardPopInLottery is true only for the duration of the exchange request.
        GameRunningData.Instance.ForceRewardPopInLottery = true;
        Dictionary<int, int> itemStructDic = Common.ConvertItemCollectionToDic(itemsLst);
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.抽奖活动积分成就, SourceGetChineseType.抽奖活动积分成就, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, itemStructDic, 1, false);
        GameRunningData.Instance.ForceRewardPopInLottery = false;
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), rewardID);
    }

    public bool CheckCanGetReward()
    {
        LotteryIntegralRewardItem rewardInfo = GetFirstNotGetReward();
        // Returns false when every reward is claimed. Otherwise only the lowest-Id unclaimed
        // reward is tested: 80 points against its threshold of 100 gives false.
        int curScore = GetCurIntegral();
        if (rewardInfo == null)
        {
            return false;
        }
        return curScore >= rewardInfo.Integral;
    }

    public GetRewardState GetIntegralRewardState(int rewardID)
    {
        List<LotteryIntegralRewardItem> itemsList = GetIntegralRewardsLst();
        if (itemsList == null)
        {
            return GetRewardState.None;
        }

        // Claimed status is checked before the threshold, so a claimed reward reads HasGot, and an
        // ID missing from the list gives None.
        if (Singleton<LotteryPoolManager>.Instance.UserSaveInfo.HasGotIntegralRewardIDLst != null && Singleton<LotteryPoolManager>.Instance.UserSaveInfo.HasGotIntegralRewardIDLst.Contains(rewardID))
        {
            return GetRewardState.HasGot;
        }
        for (int i = 0, count = itemsList.Count; i < count; i++)
        {
            if (itemsList[i].Id == rewardID)
            {
                int curScore = GetCurIntegral();

                if (curScore >= itemsList[i].Integral)
                {
                    return GetRewardState.CanGet;
                }
                else
                {
                    return GetRewardState.NoComp;
                }
            }
        }

        return GetRewardState.None;
    }
}

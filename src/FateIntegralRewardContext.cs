/*
 * Supplies integral reward data for one lottery activity by passing each query to
 * HuoDongLotteryManager or to the user and server-control records held by ProxyUser. Callers such
 * as HudMultiReward hold it as an IIntegralRewardContext, so they can work with either this or the
 * ten-draw context. Only GetIntegralRewardState computes anything here, and it checks the
 * claimed-ID list before the score, so a claimed reward reads HasGot even when the score would
 * also qualify.
 */
using System.Collections.Generic;

public class FateIntegralRewardContext : IIntegralRewardContext
{
    public LotteryIntegralRewardItem GetFirstNotGetReward()
    {
        return Singleton<HuoDongLotteryManager>.Instance.GetCurIntegralRewardInfo();
    }

    public LotteryIntegralRewardItem GetLastIntegralRewardItem()
    {
        return Singleton<HuoDongLotteryManager>.Instance.GetLastIntegralRewardItem();
    }

    public List<LotteryIntegralRewardItem> GetIntegralRewardsLst()
    {
        return ProxyUser.Instance.RecServerControl.LotteryActivity.LotteryIntegralRewardItems;
    }

    public int GetCurIntegral()
    {
        return ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral;
    }

    public void ReqGetIntegralRewards(int rewardID)
    {
        Singleton<HuoDongLotteryManager>.Instance.ReqGetIntegralReward(rewardID);
    }

    public bool CheckCanGetReward()
    {
        return Singleton<HuoDongLotteryManager>.Instance.CheckCanGetIntegralReward();
    }

    public GetRewardState GetIntegralRewardState(int rewardID)
    {
        List<LotteryIntegralRewardItem> itemsList = GetIntegralRewardsLst();
        if (itemsList == null)
        {
            return GetRewardState.None;
        }
        if (ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst != null && ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Contains(rewardID))
        {
            return GetRewardState.HasGot;
        }
        // Returns None when no entry has this ID. Otherwise the current integral is compared with
        // that entry's threshold: a score of 120 against an Integral of 100 gives CanGet, and
        // against 150 gives NoComp.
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

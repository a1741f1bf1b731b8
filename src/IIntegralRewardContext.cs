/*
 * Integral reward tracker: exposes the reward list, the current integral and each reward's claim
 * state, and sends a claim request by reward id.
 */
using System.Collections.Generic;

public interface IIntegralRewardContext
{
	LotteryIntegralRewardItem GetFirstNotGetReward();
	LotteryIntegralRewardItem GetLastIntegralRewardItem();
	List<LotteryIntegralRewardItem> GetIntegralRewardsLst();
	int GetCurIntegral();
	void ReqGetIntegralRewards(int rewardID);
	bool CheckCanGetReward();
	GetRewardState GetIntegralRewardState(int rewardID);
}

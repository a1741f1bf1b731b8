using System.Collections.Generic;
using Broadcast;
using Xunit;

// The rules of the beauties, in-process: a cultivation spends one of the day's counts; the counts bought when none is
// left (the offer the refusal opens) fill the day's counts for their gold, and too little gold is refused; a beauty
// is unlocked (ReqUnlockLover) once the liking of the beauty before her and the player's level reach her conditions.
public class LoveRulesTest : InProcessTest
{
	public LoveRulesTest()
	{
		// no screens here: the items a reply gives are not shown
		GameRunningData.Instance.AttachRewardPop = false;
	}

	public override void Dispose()
	{
		GameRunningData.Instance.AttachRewardPop = true;
		base.Dispose();
	}

	[Fact]
	public void ACultivationSpendsACountAndBoughtCountsFillTheDay()
	{
		int day = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
		UserInfo user = Login(info => info["Gold"] = 5);
		int happiness = (int)user.BeautyInfo[1].Happiness, counts = (int)user.ShuangXiuCnt;
		ProxyUser.Instance.ReqMajor(1, 1, 10);
		Assert.Equal(counts - 1, (int)user.ShuangXiuCnt);
		Assert.Equal(counts - 1, (int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt);
		Assert.Equal(happiness + 10, (int)user.BeautyInfo[1].Happiness);
		user.ShuangXiuCnt = 0;

		// the counts bought: too little gold is refused, nothing changes
		int cost = ProxyUser.Instance.GetVipRefreshGoldCost(VipRefreshType.ShuangXiuRefresh);
		Assert.True(cost > 5, "the counts cost " + cost);
		int failed = 0;
		ProxyUser.Instance.ReqResetShuangXiuCnt(null, cost, () => { }, r => failed = r);
		Assert.NotEqual(0, failed);
		Assert.Equal(0, (int)user.ShuangXiuCnt);
		Assert.Equal(5, user.Gold);
		// with the gold: the day's counts back, the gold spent
		user.Gold = cost + 5;
		bool bought = false;
		ProxyUser.Instance.ReqResetShuangXiuCnt(null, cost, () => bought = true, null);
		Assert.True(bought);
		Assert.Equal(day, (int)user.ShuangXiuCnt);
		Assert.Equal(day, (int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt);
		Assert.Equal(5, user.Gold);
	}

	[Fact]
	public void ABeautyIsUnlockedAtTheLikingAndLevelSheAsksFor()
	{
		// 林婉 asks for 苏晴's liking level 2 (50 liking) and player level 3 (300 exp); the player is at level 2
		UserInfo user = Login(info => { info["Exp"] = 100; info["BeautyInfo"]["1"]["Liking"] = 50; });
		SystemUtil.SetSystemUnlock(SystemType.LoveSystem);
		List<int> unlocked = new List<int>();
		Callback<int> count = unlocked.Add;
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), count);
		try
		{
			ProxyUser.Instance.HandleLoverActiveFlag();
			Assert.Empty(unlocked);
			Assert.False(user.BeautyInfo[2].IsActive);
			// the level reached: she is unlocked on the server; 叶青青, who asks for 林婉's liking, stays locked
			ProxyUser.Instance.RecLogin.UserInfo.Exp = 300;
			ProxyUser.Instance.HandleLoverActiveFlag();
			Assert.Equal(new[] { 2 }, unlocked);
			Assert.True(user.BeautyInfo[2].IsActive);
			Assert.False(user.BeautyInfo[3].IsActive);
		}
		finally
		{
			BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), count);
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

// The rules of the events hub's activities, in-process on the new player's save with the server's control document (the
// server stand-in's servercontrol.json): the fund is bought only through billing answered paid (set by the test alone),
// then gives its gold once a day, and cannot be bought twice; the single charge counts the paid charges of its own
// price only, up to its count, and its reward is taken once; the recharge task counts paid charges, not the fund's;
// the continuous recharge reaches one day a day; the big gift bag's reward follows its own gift bag's paid purchase;
// the consume-gain counts the silver spent, not gained, and offers its gold once the count is reached. The seven-day
// celebration's missions give a point each once what they count is done; its total reward opens at its points and is
// taken once. A banner with only a web link, clicked, opens its page.
public class HuoDongRulesTest : PaidInProcessTest
{
	static FundItemSaveInfo Fund()
	{
		return Singleton<HuoDongFundManager>.Instance.GetFundItemSaveInfo(4, 1, WebServerMonitor.Instance.LoginData.UserInfo.FundActivityInfoDic);
	}

	[Fact]
	public void FundIsBoughtOnlyPaidAndGivesItsGoldOnceADay()
	{
		UserInfo user = Login();
		ServerControl();
		int gold = user.Gold;

		// unpaid: not bought
		Assert.False(Buy(Singleton<HuoDongFundManager>.Instance.m_BuyDataIDArr[0]));
		Assert.Null(Fund());

		// paid: bought; the day's 100 gold taken once
		StandInActivity.Paid = true;
		Assert.True(Buy(Singleton<HuoDongFundManager>.Instance.m_BuyDataIDArr[0]));
		Assert.True(Fund().HasBought);
		Assert.DoesNotContain("已经购买过了", _log.ToString());
		Assert.False(Singleton<HuoDongFundManager>.Instance.CheckFundRewardHasGot(Fund()));
		Singleton<HuoDongFundManager>.Instance.ReqGetFundReward(4, 1);
		EngineHost.RunFrames(2);
		Assert.Equal(gold + 100, user.Gold);
		Assert.True(Singleton<HuoDongFundManager>.Instance.CheckFundRewardHasGot(Fund()));
		Assert.Equal(1, Singleton<HuoDongFundManager>.Instance.GetAlreadyGetRewardCount(Fund()));

		// bought again: refused
		Assert.True(Buy(Singleton<HuoDongFundManager>.Instance.m_BuyDataIDArr[0]));
		Assert.Contains("[HudTips] 已经购买过了，无法进行补偿", _log.ToString());
	}

	// silver spent (deduct) or gained, as an exchange does it
	static void Silver(int spent, int gained)
	{
		ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动, SourceGetChineseType.任务及活动, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
			new Dictionary<int, int> { { 2, spent } }, new Dictionary<int, int> { { 2, gained } });
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void ConsumeGainCountsTheSilverSpentNotGained()
	{
		Login(info => info["Silver"] = 50000);
		ServerControl();
		DailyTaskData task = TaskManager.Instance.XiaohaoTaskDatas[6][0];
		Assert.Equal(new[] { 10000, 2, 1, 20 }, new[] { task.AchieveValue1, task.AchieveValue2, task.RewardId1, task.RewardNum1 });

		// gained silver does not count; 9999 spent is short of 10000
		Silver(0, 20000);
		Silver(9999, 0);
		Assert.Equal(TaskItemStateType.UnFinished, TaskManager.Instance.GetDailyTaskItemStateType(task));
		Silver(1, 0);
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(task));
	}

	[Fact]
	public void SingleChargeCountsItsOwnPaidChargeUpToItsCount()
	{
		UserInfo user = Login();
		ServerControl();
		StandInActivity.Paid = true;
		SingleChargeItemInfo item = ProxyUser.Instance.RecServerControl.SingleChargeActivity.SingleChargeList[0];
		HuoDongSingleChargeManager charges = Singleton<HuoDongSingleChargeManager>.Instance;

		// a charge of another price does not count; its own (BuyData 1) does
		Assert.True(Buy(2));
		Assert.Equal(SingleChargeItemState.Charge, charges.GetSingleChargeItemState(item));
		Assert.True(Buy(1));
		Assert.Equal(SingleChargeItemState.Get, charges.GetSingleChargeItemState(item));

		// taken: its 20000 silver; once taken a further charge counts no more than its one
		int silver = user.Silver;
		SingleChargeItem get = new GameObject("SingleChargeItem").AddComponent<SingleChargeItem>();
		typeof(SingleChargeItem).GetField("m_ItemInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(get, item);
		get.Invoke_Get();
		EngineHost.RunFrames(2);
		Assert.Equal(silver + 20000, user.Silver);
		Assert.True(Buy(1));
		Assert.Equal(SingleChargeItemState.HasGot, charges.GetSingleChargeItemState(item));
		Assert.Equal(1, (int)WebServerMonitor.Instance.LoginData.UserInfo.SingleChargeInfo.ChargeItemsInfoDic[item.ID].ChargeCount);
	}

	[Fact]
	public void RechargeTaskCountsPaidChargesButNotTheFund()
	{
		Login();
		ServerControl();
		DailyTaskData task = DataManager.DailyTaskData.First(t => t.DailyTaskType == DailyTaskType.ChongZhiTask && t.AdditionalKey == "0");
		Assert.Equal(new[] { 6, 1, 60, 2, 10000 }, new[] { task.AchieveValue1, task.RewardId1, task.RewardNum1, task.RewardId2, task.RewardNum2 });

		// unpaid: nothing counted; the fund's charge (98 yuan) raises consumption but not the task
		Assert.False(Buy(1));
		StandInActivity.Paid = true;
		Assert.True(Buy(Singleton<HuoDongFundManager>.Instance.m_BuyDataIDArr[0]));
		ProxyUser.Instance.ReqServerControlSuccess();
		Assert.Equal(TaskItemStateType.NeedToDo, TaskManager.Instance.GetDailyTaskItemStateType(task));

		// 6 yuan paid: the task is reached
		Assert.True(Buy(1));
		ProxyUser.Instance.ReqServerControlSuccess();
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(task));
	}

	[Fact]
	public void ContinuousRechargeReachesOneDayADay()
	{
		Login();
		ServerControl();
		StandInActivity.Paid = true;
		DailyTaskData[] days = DataManager.DailyTaskData.Where(t => t.DailyTaskType == DailyTaskType.ContinueChargeTask && t.TaskAchieveType == TaskAchieveType.ContinueCharge).OrderBy(t => t.Id).ToArray();
		Assert.Equal(2, days.Length);

		// 6 yuan paid today: the first day reached; a second charge the same day does not reach the second
		Assert.True(Buy(1));
		ProxyUser.Instance.ReqServerControlSuccess();
		EngineHost.RunFrames(2);
		Assert.Equal(1, ProxyUser.Instance.RecLogin.UserInfo.ContinueChargeInfoDic[0].HasAchievedCount);
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(days[0]));
		Assert.True(Buy(1));
		ProxyUser.Instance.ReqServerControlSuccess();
		EngineHost.RunFrames(2);
		Assert.Equal(1, ProxyUser.Instance.RecLogin.UserInfo.ContinueChargeInfoDic[0].HasAchievedCount);
		Assert.NotEqual(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(days[1]));
	}

	[Fact]
	public void BigGiftBagFollowsItsOwnGiftBagsPurchase()
	{
		Login();
		ServerControl();
		StandInActivity.Paid = true;
		DailyTaskData task = DataManager.DailyTaskData.First(t => t.DailyTaskType == DailyTaskType.BigLiBaoTask);

		// another charge: nothing to take; the hero gift bag (BuyData 11) bought: its reward to take
		Assert.True(Buy(1));
		Assert.Equal(TaskItemStateType.NeedToDo, TaskManager.Instance.GetDailyTaskItemStateType(task));
		Assert.True(Buy(11));
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(task));
	}

	[Fact]
	public void SevenDayTotalRewardOpensAtItsPointsOnce()
	{
		UserInfo user = Login();
		ProxySevenDay seven = ProxySevenDay.Instance;
		seven.StartSevenDayCele();
		UserStatistics done = ProxyUser.Instance.UserStatistics;

		// the first day's missions: TiLi bought once finishes its mission; level 2 is short of level 3
		Assert.Equal(SevenDayCeleStatus.UnFinish, seven.CheckSevenDayCeleStatus(1).status);
		done.AddSevenDayStatistics(SevenDayCeleType.BuyTiLi, 1);
		done.AddSevenDayStatistics(SevenDayCeleType.MaoXianPass, 2);
		Assert.Equal(SevenDayCeleStatus.CanGet, seven.CheckSevenDayCeleStatus(1).status);
		Assert.Equal(SevenDayCeleStatus.UnFinish, seven.CheckSevenDayCeleStatus(8).status);
		done.AddSevenDayStatistics(SevenDayCeleType.MaoXianPass, 3);
		// the money tree shaken once, free
		Assert.Equal(SevenDayCeleStatus.UnFinish, seven.CheckSevenDayCeleStatus(9).status);
		new ReqShakeFree(100).HttpRequest();
		EngineHost.RunFrames(2);
		Assert.Equal(SevenDayCeleStatus.CanGet, seven.CheckSevenDayCeleStatus(9).status);

		// two points are short of the first total reward's three; the third opens it, not the second's five
		seven.GetItemRewards(1, null, 0);
		seven.GetItemRewards(8, null, 1);
		EngineHost.RunFrames(2);
		Assert.Equal(SevenDayCeleStatus.Finish, seven.CheckSevenDayCeleStatus(1).status);
		Assert.Equal(SevenDayRewardStatus.UnFinish, seven.CheckSevenDayRewardStatus(1));
		seven.GetItemRewards(9, null, 2);
		EngineHost.RunFrames(2);
		Assert.Equal(SevenDayRewardStatus.CanGet, seven.CheckSevenDayRewardStatus(1));
		Assert.Equal(SevenDayRewardStatus.UnFinish, seven.CheckSevenDayRewardStatus(2));

		// taken: its 50 gold, then marked taken
		int gold = user.Gold;
		seven.GetRewards(1, null);
		EngineHost.RunFrames(2);
		Assert.Equal(gold + 50, user.Gold);
		Assert.Equal(SevenDayRewardStatus.Finish, seven.CheckSevenDayRewardStatus(1));
	}

	[Fact]
	public void BannerWithOnlyAWebLinkOpensItsPageOnClick()
	{
		Login();
		ServerControl(control => control.HuoDong[0].WebUrl = "https://events.example/open");
		HudHuoDong hud = (HudHuoDong)HudManager.Instance.OpenHud(HudType.HudHuoDong, false, null, true);
		HuoDongSinglePic1Panel banners = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HuoDongSinglePic1Panel")).GetComponent<HuoDongSinglePic1Panel>();
		banners.Init(hud);
		EngineHost.RunFrames(2);

		// the opening event's banner: no jump, no trigger area, only the link; the web page opened is counted
		banners.HuoDongShowPanel.PicPanel.GetComponentInChildren<CDNPicPanel>().Invoke_Click();
		Assert.Contains("[TalkingData] OnEvent Activity_Web", _log.ToString());
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

// The rules of VIP and payment, in-process on the new player's save: the VIP level follows its exp (VipData) and
// brings its day's counts; a purchase that billing answers unpaid gives nothing, one it answers paid (set by the test
// alone) gives the gift bag's reward, the VIP exp and the first-buy extra, and counts as consumption; the first-charge
// reward is taken once after its purchase; the supreme card's screen, paid, gives the card and its gold, and the month
// card's daily gold is there to take once; the music and sound switches are saved.
public class VipRulesTest : PaidInProcessTest
{
	// items given as a gift code gives them
	static void Gain(int id, int num)
	{
		ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.兑换码兑换, SourceGetChineseType.兑换码兑换, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
			new Dictionary<int, int>(), new Dictionary<int, int> { { id, num } });
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void VipLevelFollowsItsExpAndBringsItsCounts()
	{
		UserInfo user = Login();
		int tiLiBuys = ProxyUser.Instance.RecLogin.UserInfo.ResetCount[(int)VipRefreshType.TiLiRefresh];

		// VipData: VIP1 at 60 exp, VIP2 at 300, VIP5 (the last) at 10000 and above
		Gain((int)ItemId.VipExp, 59);
		Assert.Equal(0, user.VipLv);
		Gain((int)ItemId.VipExp, 1);
		Assert.Equal(1, user.VipLv);
		Assert.Equal(1, ProxyUser.Instance.RecLogin.UserInfo.VipLv);
		// VIP1 buys TiLi 3 times a day to VIP0's 2 (VipRefreshData): one more today
		Assert.Equal(tiLiBuys + 1, (int)ProxyUser.Instance.RecLogin.UserInfo.ResetCount[(int)VipRefreshType.TiLiRefresh]);
		Assert.Equal(110, DataManager.VipData[ProxyUser.Instance.RecLogin.UserInfo.VipLv].TiLiMaxValue);
		Gain((int)ItemId.VipExp, 240);
		Assert.Equal(2, user.VipLv);
		Gain((int)ItemId.VipExp, 50000);
		Assert.Equal(5, user.VipLv);
	}

	[Fact]
	public void UnpaidPurchaseGivesNothing()
	{
		UserInfo user = Login();
		int gold = user.Gold;

		// 60 gold for 6 yuan; billing answers unpaid
		Assert.False(Buy(1));
		Assert.Equal(gold, user.Gold);
		Assert.Equal(0, user.VipExp);
		Assert.DoesNotContain(6, ProxyUser.Instance.GetHasBuyGiftBagIds());
		Assert.Equal(0, user.Consumption);
	}

	[Fact]
	public void PaidPurchaseGivesTheGiftBagVipExpAndTheFirstBuyExtraOnce()
	{
		UserInfo user = Login();
		int gold = user.Gold;
		StandInActivity.Paid = true;

		// 60 gold for 6 yuan (gift bag 6): 60, and 60 more on the first buy; 60 VIP exp
		Assert.True(Buy(1));
		Assert.Equal(gold + 120, user.Gold);
		Assert.Equal(60, user.VipExp);
		Assert.Equal(1, user.VipLv);
		Assert.Contains(6, ProxyUser.Instance.GetHasBuyGiftBagIds());
		// the charge's price (in fen) counts as consumption once the server's control document is answered
		Assert.Equal(0, user.Consumption);
		ProxyUser.Instance.ReqServerControlSuccess();
		Assert.Equal(600, user.Consumption);

		// the second time: no first-buy extra
		Assert.True(Buy(1));
		Assert.Equal(gold + 180, user.Gold);
		Assert.Equal(120, user.VipExp);
	}

	[Fact]
	public void PaidCardsAreHeldAndGiveTheirRewardsOnce()
	{
		UserInfo user = Login();
		int gold = user.Gold;
		HudSupremeCard card = (HudSupremeCard)HudManager.Instance.OpenHud(HudType.HudSupremeCard, false, null, true);
		// unpaid: no card
		card.Invoke_Buy();
		EngineHost.RunFrames(2);
		Assert.False(user.HasSupremeCard);
		StandInActivity.Paid = true;

		// the supreme card's screen (gift bag 111): held for good, with its 980 gold
		card.Invoke_Buy();
		EngineHost.RunFrames(2);
		Assert.True(user.HasSupremeCard);
		Assert.True(ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard);
		Assert.Equal(gold + 980, user.Gold);

		// the month card (gift bag 8) runs MONTH_CARD_DAY days; its day's gold (task 15) waits until taken, then is done
		DailyTaskData daily = Ex.GetObject(DataManager.DailyTaskData, 15);
		Assert.False(Common.CanGetMonthCardDailyTaskAward());
		Assert.True(Buy(4));
		Assert.Equal(Common.MONTH_CARD_DAY, user.MonthCardRemindTime);
		Assert.True(Common.CanGetMonthCardDailyTaskAward());
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(daily));
		ProxyUser.Instance.ReqFinishTaskFlag(daily);
		Assert.False(Common.CanGetMonthCardDailyTaskAward());
		Assert.Equal(TaskItemStateType.HasGet, TaskManager.Instance.GetDailyTaskItemStateType(daily));
	}

	[Fact]
	public void FirstChargeRewardIsTakenOnceAfterItsPurchase()
	{
		UserInfo user = Login();
		FirstChargePanel panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HudShouChong")).GetComponent<HudShouChong>().m_XiaShiPanel;
		panel.Init();
		Assert.True(panel.m_RechargeBtnObj.activeSelf);

		// unpaid: still to buy
		panel.Invoke_Recharge();
		EngineHost.RunFrames(2);
		Assert.Empty(user.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList);
		Assert.True(panel.m_RechargeBtnObj.activeSelf);

		// paid: bought, its reward (柳青, 50000 silver, 20 of item 401) taken once
		StandInActivity.Paid = true;
		panel.Invoke_Recharge();
		EngineHost.RunFrames(2);
		Assert.Equal(new List<int> { 1 }, user.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList);
		panel.Init();
		Assert.True(panel.m_GetBtnObj.activeSelf);
		int silver = user.Silver;
		panel.Invoke_GetReward();
		Assert.Equal(silver + 50000, user.Silver);
		Assert.Equal(new List<int> { 1 }, user.m_FirstChargeSaveInfo.m_HasGetFirstChargeIDList);
		Assert.True(panel.m_HasGotBtnObj.activeSelf);
		panel.Invoke_GetReward();
		Assert.Equal(silver + 50000, user.Silver);
		Assert.Contains("[HudTips] 该礼包已经领取过", _log.ToString());
	}

	[Fact]
	public void MusicAndSoundSwitchesAreSaved()
	{
		Login();
		HudSystemSetting setting = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/HudSystemSetting")).GetComponent<HudSystemSetting>();
		setting.OnMusicClick();
		setting.OnSoundClick();
		PGPlayerPrefs.Save();
		JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Assert.Equal(0f, prefs.Value<float>("Music"));
		Assert.Equal(0f, prefs.Value<float>("Sound"));
		Assert.Equal(0f, GameStaticData.Instance.musicVolume);

		setting.OnMusicClick();
		PGPlayerPrefs.Save();
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Assert.Equal(1f, prefs.Value<float>("Music"));
		Assert.Equal(0f, prefs.Value<float>("Sound"));
	}
}

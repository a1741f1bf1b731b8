using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules of the upgrades, in-process on a save of their own: a martial art's level (WebServerMonitor.OnWuGongUpgradeLevel,
// the costs of WuGongUpgradeData), a piece of equipment's level (OnEquipUpgradeLevel, EquipUpgradeData), an accessory's
// refining (ProxyAccessoryUser, AccessoryRefiningData), its quench kept or cancelled, the fast quench, and
// accessories made from fragments.
public class UpgradeRulesTest : InProcessTest
{
	// a level asked through ProxyUser as the screens ask it, answered by the monitor; true when it was done
	static bool ArtLevel(int id, bool oneKey = false)
	{
		bool done = false;
		ProxyUser.Instance.ReqWuGongUpgradeLevel(() => done = true, id, oneKey);
		ReqWebBase.RequestingMsgTypes.Clear();
		return done;
	}

	static bool EquipLevel(int id)
	{
		bool done = false;
		ProxyUser.Instance.ReqEquipUpgradeLevel(() => done = true, id);
		ReqWebBase.RequestingMsgTypes.Clear();
		return done;
	}

	[Fact]
	public void ArtLevelCostsItsRowsSilverAndStopsAtTheLastRow()
	{
		UserInfo user = Login(u => { u["WuGong"] = new JObject { ["1101"] = 3 }; u["Silver"] = 1500; });

		// level 3 to 4 costs row 3's silver (900)
		Assert.True(ArtLevel(1101));
		Assert.Equal(4, (int)user.WuGong[1101]);
		Assert.Equal(4, (int)ProxyUser.Instance.RecLogin.UserInfo.WuGong[1101]);
		Assert.Equal(1500 - DataManager.WuGongUpgradeData.GetObject(3).NeedSilverNumber, user.Silver);
		Assert.Equal(600, user.Silver);

		// row 4 wants 1200: refused, nothing taken
		Assert.False(ArtLevel(1101));
		Assert.Equal(4, (int)user.WuGong[1101]);
		Assert.Equal(600, user.Silver);

		// the last row of the table is the highest level: refused however much silver there is
		int last = DataManager.WuGongUpgradeData[DataManager.WuGongUpgradeData.Count - 1].Id;
		user.WuGong[1101] = ProxyUser.Instance.RecLogin.UserInfo.WuGong[1101] = last;
		user.Silver = ProxyUser.Instance.RecLogin.UserInfo.Silver = 10000000;
		Assert.False(ArtLevel(1101));
		Assert.Equal(last, (int)user.WuGong[1101]);
		Assert.Equal(10000000, user.Silver);

		// the pack of full levels takes the art to its step's cap (UpgradeLvLimit), not beyond
		user.WuGong[1101] = ProxyUser.Instance.RecLogin.UserInfo.WuGong[1101] = 2;
		Assert.True(ArtLevel(1101, true));
		Assert.Equal(DataManager.WuGongData.GetObject(1101).UpgradeLvLimit, (int)user.WuGong[1101]);
		Assert.Equal(user.WuGong[1101], ProxyUser.Instance.RecLogin.UserInfo.WuGong[1101]);
		Assert.Contains(11, user.WuGongOneKeyMax);
	}

	[Fact]
	public void EquipmentLevelCostsItsRowsSilver()
	{
		UserInfo user = Login(u => u["Silver"] = 500);

		// 铁剑 at level 1, then 2: rows 1 and 2 (200, 400); the third level's 600 is more than is left
		Assert.True(EquipLevel(101));
		Assert.Equal(2, (int)user.Equip[101]);
		Assert.Equal(500 - DataManager.EquipUpgradeData.GetObject(1).NeedSilverNumber, user.Silver);
		Assert.False(EquipLevel(101));
		Assert.Equal(2, (int)user.Equip[101]);
		Assert.Equal(300, user.Silver);

	}

	// the accessory 1 of the new player's save (青玉冠), in the client's copy and the monitor's
	static AccessorySavaInfo Mine() { return ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessorysDic[1]; }
	static AccessorySavaInfo Kept() { return WebServerMonitor.Instance.LoginData.UserInfo.AccessorySummaryData.AccessorysDic[1]; }

	[Fact]
	public void RefiningLevelFollowsTheRowsExpAndStopsAtTheAccessorysTop()
	{
		UserInfo user = Login(u => { });
		ProxyAccessoryUser proxy = Singleton<ProxyAccessoryUser>.Instance;
		AccessoryData data = DataManager.GetAccessoryDataById(128);
		// a level is reached with the sum of the rows' NeedExp up to it (times the accessory's ExpAddRate 1): 50, 150 ...
		int ToLevel(int level) { int sum = 0; for (int i = 0; i < level; i++) sum += DataManager.GetAccessoryUpgradeDataByLevel(i).NeedExp; return (int)(sum * data.ExpAddRate); }
		Assert.Equal(50, ToLevel(1 + 1) - ToLevel(1));
		Assert.Equal(1, proxy.GetRefineLevelByExp(ToLevel(2) - 1, 128));
		Assert.Equal(2, proxy.GetRefineLevelByExp(ToLevel(2), 128));
		Assert.Equal(3, proxy.GetRefineLevelByExp(ToLevel(3), 128));
		Assert.Equal(data.UpgradeLevel, proxy.GetRefineLevelByExp(1000000, 128));

		// a green stone (10 exp) is spent for its exp, in both copies once
		Assert.Equal(0, (int)Mine().CurExp);
		proxy.AccessoryUpgradeLevel(new System.Collections.Generic.Dictionary<int, int> { [4311] = 1 }, 1, 10);
		Assert.Equal(10, (int)Mine().CurExp);
		Assert.Equal(10, (int)Kept().CurExp);
		Assert.Equal(9, (int)user.AccessorySummaryData.RefineStoneDic[RefineType.GreenRefine]);

		// near the top, the exp beyond the last level's sum is not kept
		int top = (int)(proxy.GetExpByLevel(data.UpgradeLevel - 1) * data.ExpAddRate);
		Mine().CurExp = top - 5;
		Kept().CurExp = top - 5;
		proxy.AccessoryUpgradeLevel(new System.Collections.Generic.Dictionary<int, int> { [4311] = 1 }, 1, 10);
		Assert.Equal(top, (int)Mine().CurExp);
		Assert.Equal(top, (int)Kept().CurExp);
	}

	[Fact]
	public void QuenchKeptMovesPotentialCancelledKeepsItBothSpendAStone()
	{
		UserInfo user = Login(u => u["Bag"]["4301"] = 5);
		ProxyAccessoryUser proxy = Singleton<ProxyAccessoryUser>.Instance;
		int remain = Mine().RemainPotential, attack = Mine().AttackPotential, defence = Mine().DefensePotential, hp = Mine().HpPotential;
		int stone = (int)Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG);

		// cancelled: the values stay, the stone is spent and counted
		proxy.AccessoryQuench(1, 3, 4, -1, 0, false, QuenchType.Normal);
		foreach (AccessorySavaInfo a in new[] { Mine(), Kept() })
		{
			Assert.Equal(new[] { remain, attack, defence, hp }, new[] { (int)a.RemainPotential, a.AttackPotential, a.DefensePotential, a.HpPotential });
			Assert.Equal(stone, a.QuenchCostNum);
		}
		Assert.Equal(5 - stone, (int)user.Bag[4301]);

		// kept: the roll's values are added and its sum leaves the remaining potential
		proxy.AccessoryQuench(1, 3, 4, -1, 0, true, QuenchType.Normal);
		foreach (AccessorySavaInfo a in new[] { Mine(), Kept() })
		{
			Assert.Equal(new[] { remain - 3, attack + 4, defence - 1, hp }, new[] { (int)a.RemainPotential, a.AttackPotential, a.DefensePotential, a.HpPotential });
			Assert.Equal(2 * stone, a.QuenchCostNum);
		}
		Assert.Equal(5 - 2 * stone, (int)user.Bag[4301]);
	}

	[Fact]
	public void FastQuenchKeepsOnlyTheRollsThatRaiseItsAttributeUntilTheStonesRunOut()
	{
		UserInfo user = Login(u => u["Bag"]["4301"] = 20);
		int stone = (int)Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG);
		Func<AccessorySavaInfo, int> sum = a => (int)a.RemainPotential + a.AttackPotential + a.DefensePotential + a.HpPotential;
		int total = sum(Mine()), last = Mine().AttackPotential;
		// each roll as it is kept or undone, with the attack before and after it
		var rolls = new System.Collections.Generic.List<(bool kept, int before, int after)>();
		Broadcast.Callback<int, bool> seen = (id, kept) => { rolls.Add((kept, last, Mine().AttackPotential)); last = Mine().AttackPotential; };
		Broadcast.BroadcastMsg.Instance.AddListener<int, bool>(MSG_HUD.ACCESSORY_QUENCH_SUCCESS.ToString(), seen);
		HudAccessoryDetail detail = (HudAccessoryDetail)HudManager.Instance.OpenHud(HudType.HudAccessoryDetail, true);
		detail.SetData(Mine(), null);
		AccessoryDetailQuenchPanel quench = detail.GetComponentInChildren<AccessoryDetailQuenchPanel>();
		quench.FastQuench();
		quench.FastQuenchGo(FastQuenchType.attack);
		EngineHost.RunFrames(300);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int, bool>(MSG_HUD.ACCESSORY_QUENCH_SUCCESS.ToString(), seen);
		HudManager.Instance.CloseHud(HudType.HudAccessoryDetail);

		// a stone a roll until too few are left (or no potential); only the rolls that raised attack were kept
		Assert.False(quench.isFastQuench);
		Assert.NotEmpty(rolls);
		Assert.Equal(20 - rolls.Count * stone, (int)user.Bag[4301]);
		Assert.True((int)user.Bag[4301] < stone || Mine().RemainPotential <= 0);
		Assert.All(rolls, r => Assert.Equal(r.kept, r.after > r.before));
		Assert.Equal(total, sum(Mine()));
		Assert.Equal(rolls.Count * stone, Kept().QuenchCostNum);
	}

	[Fact]
	public void FragmentsMakeOneAccessoryEachTime()
	{
		UserInfo user = Login(u => u["AccessorySummaryData"]["AccessoryFragmentsDic"]["4001"] = 20);
		int had = user.AccessorySummaryData.AccessorysDic.Count;
		Singleton<ProxyAccessoryUser>.Instance.SynthesisAccessory(4001);
		Singleton<ProxyAccessoryUser>.Instance.SynthesisAccessory(4001);
		// two of 青玉冠, each for its 10 fragments, in the player's list and in the kept save alike
		foreach (AccessorySummaryData d in new[] { ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData, user.AccessorySummaryData })
		{
			Assert.Equal(had + 2, d.AccessorysDic.Count);
			Assert.Equal(new[] { 128, 128 }, new[] { d.AccessorysDic[had + 1].AccessoryID, d.AccessorysDic[had + 2].AccessoryID });
			Assert.Equal(0, (int)d.AccessoryFragmentsDic[4001]);
		}
	}
}

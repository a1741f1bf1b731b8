using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules of the heroes screens, in-process on a save built from the new player's template: a star-up spends the
// card table's fragments, a step at five stars the table's materials (Common.GetCardStepMaterial), a fashion its coins,
// a bond needs its heroes; and the fighting power ProxyAttr computes grows with the stars, fashions and bonds. The
// fashion panel tries the outfit it centres.
public class HeroesRulesTest : InProcessTest
{
	// the player's attack, defence and health totals, as the town's fighting power takes them, on a save with these changes
	static Vector3 Totals(Action<JObject> change)
	{
		Login(change);
		return Singleton<ProxyAttr>.Instance.ParseToMeasurements(
			Singleton<ProxyAttr>.Instance.CalculateAttrDic(ProxyUser.Instance.UserId, ProxyUser.Instance.RecLogin.UserInfo.Lv));
	}

	// a request the screens do not ask through ProxyUser, answered by the monitor on the save it keeps
	static void Send(ReqWebBase req)
	{
		req.ForceReq = true;
		req.HttpRequest();
	}

	[Fact]
	public void StarUpSpendsTheFragmentsOfTheNextStar()
	{
		UserInfo user = Login(info => info["Bag"]["101"] = 25);

		// 萧寒 at one star: the second star costs 20 of his fragments (CardFragmentNum 10|20|50|...)
		ProxyUser.Instance.ReqCardUpgradeStar(101);
		Assert.Equal(2, (int)user.Cards[101]);
		Assert.Equal(5, (int)user.Bag[101]);

		// the third needs 50: refused, nothing spent
		ProxyUser.Instance.ReqCardUpgradeStar(101);
		Assert.Equal(2, (int)user.Cards[101]);
		Assert.Equal(5, (int)user.Bag[101]);
	}

	[Fact]
	public void StepAtFiveStarsCostsTheMaterialsOfItsStep()
	{
		UserInfo user = Login(info =>
		{
			info["Cards"]["101"] = 5;
			info["Bag"]["1401"] = 15;
		});
		int silver = user.Silver;

		// the first step: 5 突破丹 and 5000 silver; the second: 10 and 10000 (CardStepCost)
		Assert.Equal(new Dictionary<int, int> { { 1401, 5 }, { 2, 5000 } }, Common.GetCardStepMaterial(101, 0));
		Assert.Equal(new Dictionary<int, int> { { 1401, 10 }, { 2, 10000 } }, Common.GetCardStepMaterial(101, 1));
		ProxyUser.Instance.ReqCardStep(101, 0);
		Assert.Equal(1, (int)user.CardsStepInfo[101]);
		Assert.Equal(10, (int)user.Bag[1401]);
		Assert.Equal(silver - 5000, user.Silver);
		ProxyUser.Instance.ReqCardStep(101, 1);
		Assert.Equal(2, (int)user.CardsStepInfo[101]);
		Assert.Equal(0, (int)user.Bag[1401]);
		Assert.Equal(silver - 15000, user.Silver);

		// 柳青 at five stars without the materials: refused
		user.Cards[102] = 5;
		ProxyUser.Instance.ReqCardStep(102, 0);
		Assert.Equal(0, (int)user.CardsStepInfo[102]);
		Assert.Equal(silver - 15000, user.Silver);
	}

	[Fact]
	public void FashionIsGainedForItsCoinsAndWornOnlyWhenOwned()
	{
		UserInfo user = Login(info => info["SkinCoin"] = 150);
		SkinData white = DataManager.SkinData.GetObject(10102);

		// 萧寒·白衣 costs 200 outfit coins: with 150 refused; not owned, it cannot be worn
		ProxyUser.Instance.ReqGainFashion(white.Id, ItemType.SkinCoin, white.CostThisCoin, ItemType.Skin);
		Assert.DoesNotContain(white.Id, user.Skins);
		Assert.Equal(150, user.SkinCoin);
		Send(new ReqEquipFashion { CardId = 101, FashionId = white.Id, ItemType = (int)ItemType.Skin });
		Assert.False(user.EquipSkins.ContainsKey(101) && user.EquipSkins[101] == white.Id);

		user.SkinCoin = 250;
		ProxyUser.Instance.ReqGainFashion(white.Id, ItemType.SkinCoin, white.CostThisCoin, ItemType.Skin);
		Assert.Contains(white.Id, user.Skins);
		Assert.Equal(50, user.SkinCoin);
		ProxyUser.Instance.ReqEquipFashion(101, white.Id, ItemType.Skin);
		Assert.Equal(white.Id, (int)user.EquipSkins[101]);
	}

	[Fact]
	public void BondAwardIsTakenOnce()
	{
		UserInfo user = Login(info => info["Cards"]["102"] = 1);

		Send(new ReqGetXiaYuan(1));
		Send(new ReqGetXiaYuan(1));
		Assert.Equal(new List<int> { 1 }, user.HasGetXiaYuanIDList);
	}

	[Fact]
	public void FightingPowerGrowsWithStarsFashionsAndBonds()
	{
		Vector3 start = Totals(info => { });
		// 萧寒's second star: attack 80 -> 160, defence 30 -> 60, health 800 -> 1600 (BaseAtkAttr ...)
		Assert.Equal(start + new Vector3(80, 30, 800), Totals(info => info["Cards"]["101"] = 2));
		// a first step: +30 attack, +10 defence, +300 health (StepAttackValueAttr ...)
		Assert.Equal(start + new Vector3(30, 10, 300), Totals(info => info["CardsStepInfo"]["101"] = 1));
		// 白衣 owned: +40 attack, +20 defence, +500 health
		Assert.Equal(start + new Vector3(40, 20, 500), Totals(info => info["Skins"] = new JArray(10102)));

		// 柳青 recruited adds his own star; the bond of both (并肩作战, +30 attack each) only once its award is taken
		Vector3 both = Totals(info => info["Cards"]["102"] = 1);
		Assert.Equal(both + new Vector3(60, 0, 0), Totals(info =>
		{
			info["Cards"]["102"] = 1;
			info["HasGetXiaYuanIDList"] = new JArray(1);
		}));
		// 不打不相识 needs 石猛, not recruited: taken or not, its health does not count
		Assert.Equal(start, Totals(info => info["HasGetXiaYuanIDList"] = new JArray(2)));
	}

	[Fact]
	public void HeroInTwoBondsGainsBothOfThem()
	{
		// 萧寒 in both bonds, with 柳青 and 石猛 and both awards taken: he gains 并肩作战's attack and 不打不相识's health too
		Vector3 three = Totals(info => { info["Cards"]["102"] = 1; info["Cards"]["103"] = 1; });
		Assert.Equal(three + new Vector3(60, 0, 600), Totals(info =>
		{
			info["Cards"]["102"] = 1;
			info["Cards"]["103"] = 1;
			info["HasGetXiaYuanIDList"] = new JArray(1, 2);
		}));
	}

	[Fact]
	public void OutfitsTabTriesTheOutfitItCentres()
	{
		Login();
		// the heroes' screen on its outfits, as the fashion shop goes to it, opened as the town opens it once its clouds
		// have passed (no town here)
		HudXiaKe hud = (HudXiaKe)HudManager.Instance.OpenHud(HudType.HudXiaKe, false, null, true);
		hud.XiaKeGuidePanel.SetInitClickPanelIndex(3);
		hud.OpenPanel(null);
		EngineHost.RunFrames(10);

		// 萧寒·初装 (10101), his own, is the test battle's outfit; 白衣 (10102) tapped: it is tried instead
		Assert.Equal(10101, ConfigManager.Instance.TestSkinId);
		EngineHost.Execute("click HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeFashionPanel/ScrollView/ItemRoot/FashionItem(Clone)#1", _log);
		Assert.Equal(10102, ConfigManager.Instance.TestSkinId);
		// the weapons' tab and back: 初装, centred again on the slot the weapon had, is tried again
		hud.XiaKeGuidePanel.Invoke_Weapon();
		EngineHost.RunFrames(5);
		hud.XiaKeGuidePanel.Invoke_Clothe();
		EngineHost.RunFrames(5);
		Assert.Equal(10101, ConfigManager.Instance.TestSkinId);
		// closed as the town closes it
		hud.ClosePanel(() => HudManager.Instance.NotifyCloseHud(hud));
		EngineHost.RunFrames(30);
	}
}

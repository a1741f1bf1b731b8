using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules of the weapons, in-process on a save built from the new player's template: making a weapon spends its
// fragments; a polish spends the fragments, pills and silver its level's row asks for the next level
// (WeaponPolishingData) and adds that level's attributes; a forging spends the stones, dust and silver of the soul's
// level (WeaponForgingData) and raises the attributes of the soul's weapons by the next level's rate; a soul stone
// set adds the attributes of its level (HunShiData), and combining stones into it spends them for its exp, refused
// without stones or with more than the bag holds. The stones' WuXue tab shows the art it selects.
public class WeaponsRulesTest : InProcessTest
{
	public WeaponsRulesTest()
	{
		// no screens here: the items a reply gives are not shown
		GameRunningData.Instance.AttachRewardPop = false;
	}

	public override void Dispose()
	{
		GameRunningData.Instance.AttachRewardPop = true;
		base.Dispose();
	}

	// a returning player whose save is the new player's with these changes, past the stones' change of format, logs in
	static UserInfo Login(Action<JObject> change)
	{
		return InProcessTest.Login(info => { change(info); PlayerPrefs.SetInt("HunShiSaveInfoVersion", 1); });
	}

	// the player's attack, defence and health totals, as the town's fighting power takes them
	static Vector3 Totals()
	{
		return Singleton<ProxyAttr>.Instance.ParseToMeasurements(
			Singleton<ProxyAttr>.Instance.CalculateAttrDic(ProxyUser.Instance.UserId, ProxyUser.Instance.RecLogin.UserInfo.Lv));
	}

	static int Count(UserInfo user, int item)
	{
		return user.Bag.ContainsKey(item) ? (int)user.Bag[item] : 0;
	}

	[Fact]
	public void StonesAreCombinedIntoASetStoneForItsExp()
	{
		UserInfo user = Login(info => info["UnUsedHunShiInfosDic"] = JObject.Parse("{'Hong': {'10': 3}}"));
		Vector3 before = Totals();

		// a 2nd-level red stone (exp 10) set into the sword's first hole: +30 attack
		ProxyUser.Instance.PxHunShi.ReqXiangQian(SystemType.EquipSystem, 1, 0, false, new UnequipedHunshiInfo(HunShiType.Hong, 10));
		int id = Assert.Single(ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.Keys);
		Assert.Equal(2, user.UnUsedHunShiInfosDic[HunShiType.Hong][10]);
		Assert.Equal(before + new Vector3(30, 0, 0), Totals());

		// no stones, or three of the two left: refused, nothing spent
		ProxyUser.Instance.PxHunShi.ReqHeCheng(id, new System.Collections.Generic.Dictionary<int, int>());
		ProxyUser.Instance.PxHunShi.ReqHeCheng(id, new System.Collections.Generic.Dictionary<int, int> { { 10, 3 } });
		Assert.Equal(10, ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[id].Exp);
		Assert.Equal(2, user.UnUsedHunShiInfosDic[HunShiType.Hong][10]);

		// both: exp 10 + 2 x 10 = 30, the 3rd level: +60 attack
		ProxyUser.Instance.PxHunShi.ReqHeCheng(id, new System.Collections.Generic.Dictionary<int, int> { { 10, 2 } });
		Assert.Equal(30, ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[id].Exp);
		Assert.False(user.UnUsedHunShiInfosDic[HunShiType.Hong].ContainsKey(10) && user.UnUsedHunShiInfosDic[HunShiType.Hong][10] > 0);
		Assert.Equal(before + new Vector3(60, 0, 0), Totals());
	}

	[Fact]
	public void WeaponIsMadeFromItsFragments()
	{
		UserInfo user = Login(info => info["Bag"]["11101"] = 35);
		FashionData frost = DataManager.GetFashionDataByFashionId(ItemType.Weapon, 10102);
		Vector3 before = Totals();

		// 寒霜剑: 30 of its fragments (FragmentCompoundNum); its attributes count (+60 attack, +20 defence, +600 health)
		Singleton<ProxyWeapon>.Instance.WeaponHeCheng(frost, null);
		Assert.Equal(5, Count(user, 11101));
		Assert.True(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic.ContainsKey(10102), "寒霜剑 not made");
		Assert.Equal(before + new Vector3(60, 20, 600), Totals());
	}

	[Fact]
	public void PolishSpendsTheCostsOfTheNextLevelAndAddsItsAttributes()
	{
		UserInfo user = Login(info =>
		{
			info["Bag"]["11101"] = 20;
			info["Bag"]["7002"] = 4;
			info["Silver"] = 10000;
			info["Weapons"] = new JArray(10102);
		});
		Vector3 before = Totals();

		// level 0 -> 1: 5 fragments, 1 pill, 2000 silver; 寒霜剑 gains +20 attack, +8 defence, +200 health
		Singleton<ProxyWeapon>.Instance.UpGrade(10102);
		Assert.Equal(1, ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[10102]);
		Assert.Equal(15, Count(user, 11101));
		Assert.Equal(3, Count(user, 7002));
		Assert.Equal(8000, user.Silver);
		Assert.Equal(before + new Vector3(20, 8, 200), Totals());

		// level 1 -> 2: 10 fragments, 2 pills, 4000 silver
		Singleton<ProxyWeapon>.Instance.UpGrade(10102);
		Assert.Equal(2, ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[10102]);
		Assert.Equal(5, Count(user, 11101));
		Assert.Equal(1, Count(user, 7002));
		Assert.Equal(4000, user.Silver);
		Assert.Equal(before + new Vector3(40, 16, 400), Totals());
	}

	[Fact]
	public void ForgingSpendsTheCostsOfTheSoulsLevelAndRaisesItsWeapons()
	{
		UserInfo user = Login(info =>
		{
			info["Bag"]["7003"] = 20;
			info["Bag"]["7005"] = 40;
			info["Silver"] = 10000;
			info["Weapons"] = new JArray(10102);
			info["WeaponsSoul"] = new JObject { ["10103"] = 0 };
		});
		Vector3 before = Totals();
		Vector3 frost = new Vector3(60, 20, 600);

		// 萧寒's soul (10103) from level 0 to 1: 5 stones, 10 dust, 3000 silver; 寒霜剑, its weapon, +5%
		Singleton<ProxyWeapon>.Instance.Forg(10103);
		Assert.Equal(1, ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[10103]);
		Assert.Equal(15, Count(user, 7003));
		Assert.Equal(30, Count(user, 7005));
		Assert.Equal(7000, user.Silver);
		Assert.Equal(before + frost * 0.05f, Totals());

		// 1 -> 2: 10 stones, 20 dust, 6000 silver; +10%
		Singleton<ProxyWeapon>.Instance.Forg(10103);
		Assert.Equal(2, ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[10103]);
		Assert.Equal(5, Count(user, 7003));
		Assert.Equal(10, Count(user, 7005));
		Assert.Equal(1000, user.Silver);
		Assert.Equal(before + frost * 0.1f, Totals());
	}

	[Fact]
	public void WuXueTabShowsTheArtItSelects()
	{
		Login();
		// the stones' screen, opened as the town opens it once its clouds have passed (no town here)
		HudXiangQian hud = (HudXiangQian)HudManager.Instance.OpenHud(HudType.HudXiangQian, false, null, true);
		hud.OpenPanel(null);
		EngineHost.RunFrames(5);
		XiangQianWuxuePanel wuXue = hud.XiangQianWuxuePanel;

		// the 2nd art tapped on the WuXue tab; the equip tab and back select the first art again: its id and name shown
		hud.Invoke_WuXueTag();
		wuXue.ScrollViewPanel.WuXueItems[1].Invoke_Select();
		Assert.Equal(wuXue.ScrollViewPanel.WuXueItems[1].WuGongData.Id, wuXue.SelectWugongID);
		hud.Invoke_EquipTag();
		hud.Invoke_WuXueTag();
		WuGongData first = wuXue.ScrollViewPanel.WuXueItems[0].WuGongData;
		Assert.Equal(first.Id, wuXue.SelectWugongID);
		Assert.Equal(first.Name, wuXue.NameLbl.text);
		// closed as the town closes it
		hud.ClosePanel(() => HudManager.Instance.NotifyCloseHud(hud));
		EngineHost.RunFrames(30);
	}
}

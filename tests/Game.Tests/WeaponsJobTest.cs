using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "weapons": the player runs jobs/weapons.txt on a fresh save folder against the server stand-in (a new player:
// the weapon soul screen, 寒霜剑 refused for too few fragments, the weapon lottery with a free draw and ten draws
// refused for too little gold, the weapon integral shop, soul stones set, combined and taken out); then jobs/weapons-grown.txt on that save with fragments,
// materials, silver, 破风石 and 流云掌 (寒霜剑 made, the soul activated, 寒霜剑 polished, the soul forged, ten draws, a soul
// stone set into 流云掌 and taken out).
public class WeaponsJobTest
{
	// the fighting power in the town's top bar
	static int Zdl(string screen)
	{
		return int.Parse(Regex.Match(screen, "^ *ZDL \"([0-9]+)\"$", RegexOptions.Multiline).Groups[1].Value);
	}

	static JObject User(string save, out JObject prefs)
	{
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		return JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
	}

	static int Count(JObject user, string item)
	{
		return user["Bag"].Value<int?>(item) ?? 0;
	}

	[Fact]
	public void WeaponsOfANewPlayerAndOfThePlayerFurtherOn()
	{
		string save = Path.Combine(Path.GetTempPath(), "weapons-job-" + Guid.NewGuid().ToString("N"));
		const string B = "send HudRoot/AllHuds/ShowHudRoot/";
		try
		{
			using (new GameServerRun())
			{
				string dir = AppContext.BaseDirectory;
				// the first lines are the start job's, up to the town
				string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
				int town = Array.IndexOf(startJob, "# a town button: the bag");
				Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "weapons.txt")).Skip(3).Take(town));
				string output = StartJobTest.RunPlayer("weapons.txt", save, 120000);
				Assert.DoesNotContain("[Exception]", output);
				Assert.DoesNotContain("[Error] Broadcast", output);
				Assert.DoesNotContain("not found:", output);

				// 萧寒's soul sealed: forging and polishing 青冥剑 refused; 寒霜剑 at 0 of 30 fragments, not made
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudMain/MainBottomPanel Invoke_OpenZhuanShu", true), "ZhuanShuNameLbl", "青冥剑");
				Assert.Contains("[HudTips] 未满足解锁条件", output);
				Assert.Contains("[HudTips] 请先解封该专属神兵", output);
				string polish = BagJobTest.ScreenAfter(output, B + "HudWeaponForg/FashionRoot/FashionItem(Clone) Invoke_Click", true);
				HeroesJobTest.Shows(polish, "FragmentJdLbl", "0/30");
				// its tips panel hidden until the universal fragments are offered
				Assert.DoesNotMatch(new Regex("^ +WeaponTipsPanel$", RegexOptions.Multiline), polish);
				Assert.Contains("[HudTips] 寒霜剑碎片或紫色万能碎片不足", output);
				// the weapon lottery in weapon mode; the free draw gives 10 weapon integral
				string lottery = BagJobTest.ScreenAfter(output, B + "HudMain/MainRightPanel/MainLiBaoPanel OpenWeaponLottery", true);
				HeroesJobTest.Shows(lottery, "LotteryOneLbl", "抽奖一次");
				HeroesJobTest.Shows(lottery, "WeaponName", "寒霜剑");
				string drawn = BagJobTest.ScreenAfter(output, B + "HudNewLottery Invoke_OnceLottery", true);
				Assert.Matches(new Regex("^      HudLotteryAnim$", RegexOptions.Multiline), drawn);
				HeroesJobTest.Shows(drawn, "WeaponIntegralLbl", "10");
				// ten draws: 900 破风石 to buy, refused for too little gold
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudNewLottery Invoke_TenLottery", true), "CurBuyNumLbl", "900");
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudFastBuyPanel Invoke_Buy", true), "DescriptLbl", "当前所需元宝不足");
				// the integral shop: its first offer bought for its integral
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudNewLottery OpenIntegralStore", true), "JiFengLbl", "10");
				Assert.Matches(new Regex("^      HudAwardsPanel$", RegexOptions.Multiline), BagJobTest.ScreenAfter(output, B + "HudWeaponIntegralShop/m_PagePanelList0/m_Grid/WeaponIntegralShopItem(Clone) Invoke_Buy", true));
				// the inlay: a stone bought for 30 gold and set into the sword, the fighting power rises; combining
				// refused without a stone chosen, then done with the second; taken out, the fighting power falls back
				string inlay = BagJobTest.ScreenAfter(output, B + "HudMain/MainBottomPanel Invoke_OpenXiangQian", true);
				HeroesJobTest.Shows(inlay, "ItemName", "铁剑");
				string set = BagJobTest.ScreenAfter(output, B + "HudXiangQian/HunShiDetailPanel Invoke_XiangQian", true);
				HeroesJobTest.Shows(set, "AddAttack", "+30");
				Assert.True(Zdl(set) > Zdl(inlay), "the set stone adds no fighting power");
				Assert.Contains("[HudTips] 请放入魂石！", output);
				Assert.Contains("[HudTips] 没有放入可合成的魂石,请从背包放入!", output);
				Assert.Contains("[HudTips] 合成成功", output);
				string taken = BagJobTest.ScreenAfter(output, B + "HudXiangQian/XiangQianCombinePanel Invoke_Unpick", true);
				HeroesJobTest.Shows(taken, "AddAttack", "+0");
				Assert.Equal(Zdl(inlay), Zdl(taken));
				int gold = int.Parse(Regex.Match(inlay, "^ *GoldNum \"([0-9]+)\"$", RegexOptions.Multiline).Groups[1].Value);

				JObject prefs;
				JObject login = User(save, out prefs);
				JObject user = (JObject)login["UserInfo"];
				// no gold spent on the lottery, only the two stones' 60; the combined stone (exp 10 + 10) back in the bag
				Assert.Equal(gold - 60, user.Value<int>("Gold"));
				Assert.Equal(1, user["UnUsedHunShiInfosDic"]["Hong"].Value<int>("20"));
				Assert.Empty((JObject)user["XiangQianInfo"]["EquipXiangQianDic"]);
				// no 破风石 spent, 寒霜剑 not made; the integral spent in the shop on 5 fragments or a pill
				Assert.Equal(0, user.Value<int>("WeaponCoin"));
				Assert.Null(user["WeaponsDic"]["10102"]);
				Assert.True(Count(user, "7006") == 0 && Count(user, "11101") >= 5 || Count(user, "7006") == 5 && Count(user, "7002") >= 1, "the shop's offer not bought");

				// the same player further on (fragments, materials and silver as levels and the lottery give them)
				user["Cards"]["102"] = 1;
				user["Bag"]["11101"] = 25;
				user["Bag"]["7009"] = 10;
				user["Bag"]["7002"] = 2;
				user["Bag"]["7004"] = 1;
				user["Bag"]["7003"] = 5;
				user["Bag"]["7005"] = 10;
				user["Silver"] = 30000;
				user["WeaponCoin"] = 900;
				user["WuGong"]["1101"] = 1;
				int integral = Count(user, "7006");
				prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
				// polishing opens at 1-6
				prefs["SystemUnlock_WeaponPolish"] = 1;
				File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
				output = StartJobTest.RunPlayer("weapons-grown.txt", save, 120000);
				Assert.DoesNotContain("[Exception]", output);
				Assert.DoesNotContain("[Error] Broadcast", output);

				// 柳青's soul first, then 萧寒's
				string first = BagJobTest.ScreenAfter(output, B + "HudMain/MainBottomPanel Invoke_OpenWeaponSoul", true);
				HeroesJobTest.Shows(first, "ZhuanShuNameLbl", "雁翎刀");
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudWeaponForg GoRight", true), "ZhuanShuNameLbl", "青冥剑");
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudWeaponForg GoLeft", true), "ZhuanShuNameLbl", "雁翎刀");
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudWeaponForg/WeaponXiakeChangePanel Invoke_Confirm", true), "ZhuanShuNameLbl", "青冥剑");
				// 寒霜剑 made with 5 universal fragments; the soul activated, 寒霜剑 polished, the soul forged: each raises
				// the fighting power
				HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, B + "HudWeaponPolish Invoke_HeCheng", true), "Tips", "确认消耗紫色万能碎片来替代寒霜剑碎片吗");
				string made = BagJobTest.ScreenAfter(output, B + "HudWeaponPolish/WeaponTipsPanel Invoke_Ok", true);
				Assert.Matches(new Regex("^      HudGetFashion$", RegexOptions.Multiline), made);
				string active = BagJobTest.ScreenAfter(output, B + "HudWeaponForg WeaponActive", true);
				HeroesJobTest.Shows(active, "UnlockConditionLbl", "淬火条件:3把神兵均达到1级别");
				string polished = BagJobTest.ScreenAfter(output, B + "HudWeaponPolish Invoke_PoLish", true);
				HeroesJobTest.Shows(polished, "Level", "当前等级：1级");
				string forged = BagJobTest.ScreenAfter(output, B + "HudWeaponForg WeaponForg", true);
				HeroesJobTest.Shows(forged, "UnlockConditionLbl", "淬火条件:3把神兵均达到2级别");
				Assert.True(Zdl(first) < Zdl(made) && Zdl(made) < Zdl(active) && Zdl(active) < Zdl(polished) && Zdl(polished) < Zdl(forged), "the fighting power does not rise");
				// the second forging, 寒霜剑 at level 1 of 2: refused
				string again = output.Substring(output.LastIndexOf("> " + B + "HudWeaponForg WeaponForg"));
				Assert.StartsWith("> " + B + "HudWeaponForg WeaponForg\n[Log] [HudTips] 未满足解锁条件", again);

				// ten draws for 900 破风石: ten items and 100 weapon integral
				string ten = BagJobTest.ScreenAfter(output, B + "HudNewLottery Invoke_TenLottery", true);
				Assert.Matches(new Regex("^        TenCards9$", RegexOptions.Multiline), ten);

				// the inlay's martial-arts tab: the stone set into 流云掌 adds its attack and the fighting power; taken out,
				// both fall back
				string art = BagJobTest.ScreenAfter(output, B + "HudXiangQian Invoke_WuXueTag", true);
				HeroesJobTest.Shows(art, "NameLbl", "流云掌");
				string artSet = BagJobTest.ScreenAfter(output, B + "HudXiangQian/HunShiDetailPanel Invoke_XiangQian", true);
				HeroesJobTest.Shows(artSet, "AttribValueLbl_1", "+30");
				Assert.True(Zdl(artSet) > Zdl(art), "the stone in the martial art adds no fighting power");
				string artTaken = BagJobTest.ScreenAfter(output, B + "HudXiangQian/XiangQianCombinePanel Invoke_Unpick", true);
				HeroesJobTest.Shows(artTaken, "AttribValueLbl_1", " --");
				Assert.Equal(Zdl(art), Zdl(artTaken));

				user = (JObject)User(save, out prefs)["UserInfo"];
				Assert.Equal(0, user.Value<int>("WeaponCoin"));
				// the stone back in the bag, no martial art holding one
				Assert.Equal(1, user["UnUsedHunShiInfosDic"]["Hong"].Value<int>("20"));
				Assert.Empty((JObject)user["XiangQianInfo"]["WuGongXiangQianDic"]);
				Assert.Equal(integral + 100, Count(user, "7006"));
				Assert.Equal(1, user["WeaponsDic"].Value<int>("10102"));
				Assert.Equal(0, user["WeaponsDic"].Value<int>("10103"));
				Assert.Equal(1, user["WeaponsSoul"].Value<int>("10103"));
				// spent: the 10 universal fragments (the 25 of 寒霜剑 and a pill too; the draws give more of both); the
				// scroll; the stones, dust; 5000 silver
				Assert.Equal(0, Count(user, "7009"));
				Assert.Equal(0, Count(user, "7004"));
				Assert.Equal(0, Count(user, "7003"));
				Assert.Equal(0, Count(user, "7005"));
				Assert.Equal(25000, user.Value<int>("Silver"));
			}
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

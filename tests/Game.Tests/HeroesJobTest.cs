using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "heroes": the player runs jobs/heroes.txt on a fresh save folder (a new player: the heroes screen, switching
// hero, star-up refused with the ways to get fragments, the talents, BaoYi refused, the preview, fashions and their
// shop refused for too few coins, the bonds, the try-out battle) and the save holds what the job left; then
// jobs/heroes-grown.txt on that save with more fragments, materials, silver and coins (recruiting, star-up, step,
// BaoYi and its mask wiped, fashions bought and worn, a bond's award).
public class HeroesJobTest
{
	internal static void Shows(string screen, string name, string text)
	{
		Assert.Matches(new Regex("^ *" + Regex.Escape(name) + " \"" + Regex.Escape(text) + "\"$", RegexOptions.Multiline), screen);
	}

	// the fighting power in the town's top bar
	static int Zdl(string screen)
	{
		return int.Parse(Regex.Match(screen, "^ *ZDL \"([0-9]+)\"$", RegexOptions.Multiline).Groups[1].Value);
	}

	[Fact]
	public void HeroesOfANewPlayerAndOfThePlayerFurtherOn()
	{
		string save = Path.Combine(Path.GetTempPath(), "heroes-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "heroes.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("heroes.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			Assert.DoesNotContain("not found:", output);

			// the roster: the owned 萧寒 with his fighting power, the four heroes' cards
			string roster = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenXiaKe", true);
			Shows(roster, "cardname", "萧寒");
			Assert.Matches("RoleZhanLi \"战力: [0-9]+\"", roster);
			Assert.Equal(4, Regex.Matches(roster, "^            Card\\(Clone\\)$", RegexOptions.Multiline).Count);
			// a tap on 秦川 (not recruited), the next hero 柳青
			string tapped = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeLeftPanel/Root1/Card(Clone)#1 Invoke_Click", true);
			Shows(tapped, "cardname", "秦川");
			Shows(tapped, "RoleZhanLi", "战力: --");
			Shows(tapped, "CurMaxSuiPianLbl", "0/10");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_ChangeMemberR", true), "cardname", "柳青");
			Assert.Contains("HudCardPreview", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_TuJian", true));
			// star-up with 0 of 20 fragments: the ways to get them
			string path = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel/XiaKeTianFuPanel/ProgressPanel Invoke_Upgrade", true);
			Shows(path, "NameLbl", "萧寒碎片");
			Assert.Contains("TitleLbl \"1-3 破庙夜战\"", path);
			// the talents of PassiveSkillData: 锋锐 at his star, 宗师 at full stars, 背刺 with BaoYi
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_TianFu", true), "NameLbl", "锋锐 1");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_JueXing", true), "NameLbl", "宗师 1");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_BaoYiAttribute", true), "NameLbl", "背刺 1");
			// BaoYi at one star of three: refused
			Assert.Contains("[HudTips] 解锁条件不满足", output);
			// the fashion 白衣 and its attributes; buying it refused for too few outfit coins, in the heroes screen and the shop
			string white = BagJobTest.ScreenAfter(output, "click HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeFashionPanel/ScrollView/ItemRoot/FashionItem(Clone)#1", true);
			Shows(white, "AddAttackLbl", "+40");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeFashionPanel Invoke_LeftBtn", true), "NotEnoughTips", "时装币不足通过活动获取");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudFashionShop/FashionShopSkinPanel/ItemRoot/FashionShopItem(Clone) Invoke_Get", true), "NotEnoughTips", "时装币不足通过活动获取");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudFashionShop Invoke_WeaponPanel", true), "NameLbl", "寒霜剑");
			// the bond 并肩作战 with one of its two heroes: no award to take
			string bond = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaYuanPanel/UiGrid/ItemPref(Clone) OpenXiaYuanXiangQing", true);
			Shows(bond, "EventNameLbl", "并肩作战");
			Assert.Matches(new Regex("^ *btnUnFinish$", RegexOptions.Multiline), bond);
			Assert.DoesNotMatch(new Regex("^ *btnGet$", RegexOptions.Multiline), bond);
			// after the try-out battle the heroes screen again
			Assert.Matches(new Regex("^      HudXiaKe$", RegexOptions.Multiline), BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_Use", true));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			// the refusals spent nothing: the one hero at one star, his fragments, the coins, no fashion, no bond award
			Assert.Equal(start["Cards"].ToString(), user["Cards"].ToString());
			Assert.Equal(0, user.Value<int>("SkinCoin"));
			Assert.Empty((JArray)user["HasGetXiaYuanIDList"]);
			Assert.Empty(user["UnlockedBaoYiCards"]);
			// the try-out level (-2) passed
			Assert.Equal(1, user["StageDic"]["-2"].Value<int>("s") >> 16);

			// the same player further on (fragments, materials, silver and coins as levels, bags and events give them)
			JObject login = JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
			JObject grown = (JObject)login["UserInfo"];
			grown["Bag"]["101"] = 20;
			grown["Bag"]["102"] = 10;
			grown["Bag"]["1401"] = 5;
			grown["Cards"]["103"] = 5;
			grown["Silver"] = 30000;
			grown["SkinCoin"] = 200;
			grown["WeaponCoin"] = 200;
			prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());
			output = StartJobTest.RunPlayer("heroes-grown.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// 柳青 recruited: his picture; 萧寒's second star and 石猛's step: their success panels
			Assert.Contains("HudCardPreview", BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_BottomBtn", true));
			string star = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel/XiaKeTianFuPanel/ProgressPanel Invoke_Upgrade", true);
			Shows(star, "TipContent", "萧寒升星至2星咯");
			Shows(star, "CurAddAttackLbl", "[634037]190[-][008058](+80)[-]");
			Shows(star, "CurMaxSuiPianLbl", "0/50");
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel/XiaKeCardStepPanel Invoke_StepCard", true), "TipContent", "石猛突破至+1咯");
			// BaoYi's mask wiped by the finger past nine tenths: the picture instead of the mask, then the buttons to wipe again or close
			string baoYi = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudDialog Invoke_Ok", true);
			Regex mask = new Regex("^        NormalPic$", RegexOptions.Multiline), again = new Regex("^        ResetBtn$", RegexOptions.Multiline);
			Assert.Matches(mask, baoYi);
			Assert.DoesNotMatch(again, baoYi);
			string revealed = BagJobTest.ScreenAfter(output, "drag 250 710 1030 710 1", true);
			Assert.DoesNotMatch(mask, revealed);
			Assert.Matches(again, revealed);
			Shows(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudBuyFashion Invoke_Buy", true), "NameLbl", "萧寒·白衣");
			// 白衣 worn: 萧寒's fighting power with its attributes (+40 attack, +20 defence, +500 health)
			string worn = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudGetFashion Invoke_Close", true);
			Shows(worn, "LeftBtnLbl", "已装备");
			Shows(worn, "CurZDL", "[BCFFEE]战力: " + (int)Common.CalculateFightingCapacity(230, 93, 2400) + "[-]");
			// the bond's award taken: +30 attack to each of its two heroes in the top bar's fighting power
			string bonded = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaYuanPanel/XiangQingPanel OnGetAwardClick", true);
			Assert.Matches(new Regex("^ *btnFinish$", RegexOptions.Multiline), bonded);
			Assert.Equal(Zdl(worn) + (int)Common.CalculateFightingCapacity(60, 0, 0), Zdl(bonded));

			user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			// the fragments, 突破丹 and coins spent; silver: 5000 for the step, 20000 for BaoYi, 2000 from the bond
			Assert.Equal(JObject.Parse("{'101': 2, '103': 5, '102': 1}").ToString(), user["Cards"].ToString());
			Assert.Equal(0, user["Bag"].Value<int>("101"));
			Assert.Equal(0, user["Bag"].Value<int>("102"));
			Assert.Equal(0, user["Bag"].Value<int>("1401"));
			Assert.Equal(1, user["CardsStepInfo"].Value<int>("103"));
			Assert.Equal(new JArray(103), user["UnlockedBaoYiCards"]);
			Assert.Equal(7000, user.Value<int>("Silver"));
			Assert.Equal(new JArray(10102), user["Skins"]);
			Assert.Equal(10102, user["EquipSkins"].Value<int>("101"));
			Assert.Equal(0, user.Value<int>("SkinCoin"));
			Assert.NotNull(user["WeaponsDic"]["10102"]);
			Assert.Equal(0, user.Value<int>("WeaponCoin"));
			Assert.Equal(new JArray(1), user["HasGetXiaYuanIDList"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

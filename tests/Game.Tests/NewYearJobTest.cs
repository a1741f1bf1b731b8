using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the new-year celebration": with the server stand-in up (its server control runs the celebration, now on
// its seventh day), the player runs jobs/newyear.txt on a fresh save folder: the town's button opens it; the first
// day's mission gives 2000 silver and a point; the total award gives one of each of its five items for the point and
// is refused a second time; the shop sells its first item once for 10 gold and refuses the 200-gold item. Run again
// with the save's celebration another one than the server's: the celebration and its shop start over, the item is sold
// once more.
public class NewYearJobTest
{
	const string Cele = "HudRoot/AllHuds/ShowHudRoot/HudNewYearCele";

	[Fact]
	public void AMissionTheTotalAwardAndTheShopTakeTheirRewards()
	{
		string save = Path.Combine(Path.GetTempPath(), "newyear-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output, first, again;
			using (new GameServerRun())
			{
				output = StartJobTest.RunPlayer("newyear.txt", save, 120000);
				first = File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"));
				JObject old = JObject.Parse(first);
				JObject login = JObject.Parse(Base64Code.DecodeBase64(old.Value<string>("REQ_LOGIN_WEB")));
				JToken seen = login["UserInfo"]["NetWorkPlayerTags"]["SevenDayCeleID"];
				login["UserInfo"]["NetWorkPlayerTags"]["SevenDayCeleID"] = (int.Parse((string)seen) - 1).ToString();
				old["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
				File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), old.ToString());
				again = StartJobTest.RunPlayer("newyear.txt", save, 120000);
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the town's button opens the celebration on its seventh day
			string opened = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainRightPanel/MainLiBaoPanel Invoke_NewYearCele");
			Assert.Contains("NewYearCeleBtn", opened);
			HeroesJobTest.Shows(opened, "TitleLbl", "第7天登录");
			int silver = int.Parse(BagJobTest.Label(opened, "SilverNum"));
			int gold = int.Parse(BagJobTest.Label(opened, "GoldNum"));

			// the first day's mission taken: 2000 silver, a point, the mission finished
			string taken = BagJobTest.ScreenAfter(output, "send " + Cele + "/ItemsRoot/NewYearCeleItem(Clone) GetRewards");
			HeroesJobTest.Shows(taken, "SilverNum", silver + 2000 + "");
			HeroesJobTest.Shows(taken, "IntegralLbl", "1/60");
			Assert.Contains("FinishBtn", taken);

			// the total award for the one point: a gold and a silver among its items; taken again it is refused
			string award = BagJobTest.ScreenAfter(output, "send " + Cele + " Invoke_GetAwards", true);
			HeroesJobTest.Shows(award, "BtnTxt", "领取");
			HeroesJobTest.Shows(award, "CanGetLbl", "1");
			string awarded = BagJobTest.ScreenAfter(output, "send " + Cele + "/NewYearAwardPanel GetRewards", true);
			HeroesJobTest.Shows(awarded, "GoldNum", gold + 1 + "");
			HeroesJobTest.Shows(awarded, "SilverNum", silver + 2001 + "");
			Assert.Contains("[HudTips] 不满足领取条件", output);

			// the shop: 突破丹 for 10 gold once, then refused; the 200-gold item refused
			string bought = BagJobTest.ScreenAfter(output, "send " + Cele + "/ShopPanelRoot/NewYearShopPanel/m_Grid/NewYearShopItem(Clone)#0 Invoke_Buy", true);
			HeroesJobTest.Shows(bought, "GoldNum", gold + 1 - 10 + "");
			HeroesJobTest.Shows(bought, "m_LimitBuyCountLbl", "[634037]限购次数[A12828]0[-]次[-]");
			Assert.Contains("[HudTips] 已达兑换次数上限", output);
			Assert.Contains("[HudTips] 元宝不足", output);

			// the save: the mission finished, one point taken in the award, one purchase of the first item
			JObject prefs = JObject.Parse(first);
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject info = (JObject)user["NewYearCelebrationSaveInfo"];
			Assert.Equal((int)SevenDayCeleStatus.Finish, info["Itemdic"].Value<int>("1"));
			Assert.Equal(new[] { 1, 1, gold - 9 }, new[] { info.Value<int>("Integral"), info.Value<int>("HasGetCount"), user.Value<int>("Gold") });
			Assert.Equal(new[] { 1, 0 }, info["NewYearShopSaveInfo"]["m_HasBoughtCountDic"]["Page1"].ToObject<int[]>());

			// another celebration in the save: the shop's counts start over, 突破丹 sold once more for 10 gold
			Assert.DoesNotContain("[Exception]", again);
			HeroesJobTest.Shows(BagJobTest.ScreenAfter(again, "send " + Cele + "/ShopPanelRoot/NewYearShopPanel/m_Grid/NewYearShopItem(Clone)#0 Invoke_Buy", true), "GoldNum", gold + 1 - 10 + 1 - 10 + "");
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

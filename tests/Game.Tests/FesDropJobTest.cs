using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the festival drop": with the server stand-in up (its server control runs the festival 江湖寻宝, whose
// adventure levels drop 元宵), the player runs jobs/fesdrop.txt on a fresh save folder: the guide levels drop four
// 元宵, the town's button opens the festival, the four are contributed for contribution points (the server keeps the
// total and ranks the player), the shop sells 3000 silver for two points and refuses the item of 50 points, and
// contributing with no 元宵 left is refused.
public class FesDropJobTest
{
	const string Hud = "HudRoot/AllHuds/ShowHudRoot/";

	[Fact]
	public void LevelsDropTheItemItIsContributedRankedAndSpentInTheShop()
	{
		string save = Path.Combine(Path.GetTempPath(), "fesdrop-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				output = StartJobTest.RunPlayer("fesdrop.txt", save, 120000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the town's button shows; the festival holds the four 元宵 the two guide levels dropped
			string festival = BagJobTest.ScreenAfter(output, "send " + Hud + "HudMain/MainRightPanel/MainLiBaoPanel Invoke_FesDrop");
			Assert.Contains("FesDropBtnTrans", festival);
			HeroesJobTest.Shows(festival, "TitleLabel", "江湖寻宝");
			HeroesJobTest.Shows(festival, "m_ExchangeItemNumLbl", "4");
			int silver = int.Parse(BagJobTest.Label(festival, "SilverNum"));

			// all four contributed: none left; the ranks list the player with the four points
			HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, "click " + Hud + "HudFastBuyPanel/m_EventTrigger", true), "m_ExchangeItemNumLbl", "0");
			string ranks = BagJobTest.ScreenAfter(output, "send " + Hud + "HudFesDrop Invoke_OpenRankPanel");
			HeroesJobTest.Shows(ranks, "TitleLbl", "今日排行榜");
			HeroesJobTest.Shows(ranks, "IntegralLbl", "4");

			// the shop: four points; 3000 silver bought for two; the item of 50 points refused
			HeroesJobTest.Shows(BagJobTest.ScreenAfter(output, "send " + Hud + "HudFesDrop Invoke_OpenShop"), "JiFengLbl", "4");
			string bought = BagJobTest.ScreenAfter(output, "send " + Hud + "HudFastBuyPanel Invoke_Buy");
			HeroesJobTest.Shows(bought, "JiFengLbl", "2");
			HeroesJobTest.Shows(bought, "SilverNum", silver + 3000 + "");
			Assert.Contains("[HudTips] 贡献值不足", output);
			// with none held the contribution is refused
			Assert.Contains("[HudTips] 一手交钱一手交货", output.Substring(output.LastIndexOf("Invoke_OpenContributePanel")));

			// the save: no 元宵, two points, the drops counted, the contributed total; the server's total for the activity
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(new[] { 0, 2, 2, 4, silver + 3000 }, new[] { user["Bag"].Value<int>("1302"), user["Bag"].Value<int>("25"),
				user["FesDropSaveInfo"].Value<int>("1302"), user.Value<int>("m_FesDropRankIntegral"), user.Value<int>("Silver") });
			Assert.Equal(4, ((JProperty)server["Users"].First).Value["FesIntegral"].Value<int>("3"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

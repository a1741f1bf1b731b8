using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "integral-fight": two players registered by the integral job (integral.txt) and given three heroes run
// jobs/integral-fight.txt one after the other: the first sets its team and finds no opponent yet; the second meets the
// first's team, both teams fight on their own in the Test scene, the server counts the result (integral, medals, a
// challenge spent, both players' reports) and the match shows it with both players in the rank list; the integral
// shop sells an item for medals, refuses one that costs more than is left, and the refresh clears what was sold.
public class IntegralFightJobTest
{
	const string Shop = "HudRoot/AllHuds/ShowHudRoot/HudIntegralShop";

	[Fact]
	public void TheChallengeIsFoughtAndCountedAndItsMedalsBuyInTheShop()
	{
		string first = Path.Combine(Path.GetTempPath(), "integral-fight-a-" + Guid.NewGuid().ToString("N"));
		string second = Path.Combine(Path.GetTempPath(), "integral-fight-b-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output;
			JObject server;
			using (GameServerRun run = new GameServerRun())
			{
				foreach (string save in new[] { first, second })
				{
					StartJobTest.RunPlayer("integral.txt", save, 180000);
					PvpJobTest.GiveHeroes(save);
				}
				StartJobTest.RunPlayer("integral-fight.txt", first, 300000);
				output = StartJobTest.RunPlayer("integral-fight.txt", second, 300000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			JObject[] users = server["Users"].Select(p => (JObject)p.First).ToArray();
			JObject me = users.Single(u => u["IntHistory"].Any(h => h.Value<int>("type") == 0));
			JObject other = users.Single(u => u != me);
			JToken report = me["IntHistory"].Single();
			bool won = report.Value<int>("result") == 1;
			// the result: 20 integral to the winner, the loser's 10 taken (not below 0); 10 medals for a win, 5 for a loss;
			// one challenge of five spent; the other player's report tells of the same fight
			Assert.Equal(won ? 20 : 0, me.Value<int>("IntPoint"));
			Assert.Equal(won ? 0 : 20, other.Value<int>("IntPoint"));
			Assert.Equal(4, me.Value<int>("IntChallenges"));
			Assert.Equal(5, other.Value<int>("IntChallenges"));
			Assert.Equal(me.Value<int>("Uid"), other["IntHistory"].Single().Value<int>("opponent_uid"));
			// the match after the fight: its integral, duan wei, the challenges left and both players ranked
			string match = BagJobTest.ScreenAfter(output, "wait 60");
			Assert.Equal(me.Value<string>("IntPoint"), BagJobTest.Label(match, "m_point"));
			Assert.Equal("青铜", BagJobTest.Label(match, "m_duabweiname"));
			Assert.Equal("4/5", BagJobTest.Label(match, "ChallengeCountLbl"));
			Assert.Contains("m_name \"" + me.Value<string>("Name") + "\"", match);
			Assert.Contains("m_name \"" + other.Value<string>("Name") + "\"", match);
			// the fight's rewards shown on the return: the medals the server credits
			Assert.Matches("m_numLabel \"" + (won ? "10" : "5") + "\"\n *m_itemname \"竞技币\"", match);
			// the shop: 还魂丹 for 5 medals is bought; 精铁 for 20 is refused; the refresh clears what was sold
			// the battle report: the opponent, the result and the integral it brought
			string zhanBao = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudIntegralMatch/m_IntegralBottomPanel OpenZhanBao");
			int dt = report.Value<int>("dtpoint");
			Assert.Contains("NameLbl \"" + other.Value<string>("Name") + "\"\n", zhanBao);
			Assert.Contains("ResultLbl \"" + (won ? "胜利" : "失败") + "\"\n", zhanBao);
			Assert.Contains("PointLbl \"" + (dt >= 0 ? "+" + dt : dt.ToString()) + "\"\n", zhanBao);
			Assert.Equal(won ? "10" : "5", BagJobTest.Label(BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudIntegralMatch/m_IntegralBottomPanel OpenIntegralShop"), "coinnum"));
			Assert.Equal(won ? "5" : "0", BagJobTest.Label(BagJobTest.ScreenAfter(output, "send " + Shop + "/NewShopPanel/ShopItem(Clone)#0 Invoke_Click"), "coinnum"));
			Assert.Contains("[HudTips] 竞技币数量不足", output);
			Assert.Contains("[HudTips] 刷新完成!", output);
			Assert.Equal(won ? 5 : 0, me.Value<int>("IntMetal"));
			Assert.Equal(1, me["IntFlags"].Value<int>("50"));
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(second, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(4, user["ResetCount"].Value<int>("7"));
			Assert.Empty(user["SoldGiftBags"]);
			Assert.Equal("TRUE", prefs.Value<string>("JFS_Over"));
			Assert.Equal(other.Value<int>("Uid"), prefs.Value<int>("JFS_LOUId"));
		}
		finally
		{
			foreach (string save in new[] { first, second })
				if (Directory.Exists(save))
					Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the events hub": with the server stand-in up (its server control runs an exchange, a fund, a multi-day
// login, a consume-gain, a single charge, a recharge task and a continuous recharge), the player runs jobs/events.txt
// on a fresh save folder: the event pop-up comes after the announcement; the town's events button opens the hub with a
// tab for each; the multi- day login's first day is taken into the bag, the next days wait; the exchange takes 20000
// silver for 30 gold once, then refuses a second time and an exchange whose material is short; that spending gives the
// consume-gain's gold, which before it offered nothing; a red packet opened for 20 gold gives 30 to 50, the next,
// dearer than the gold held, is refused; the single charge's, the big gift bag's and the fund's purchases go to
// billing, which answers unpaid, and nothing is given or bought; the recharge task, not reached, offers its go-button
// to the charge screen, and so do the continuous recharge's days and the recruitment, whose goes to the special pool;
// its free draw there reaches the recruitment, whose 50 gold and 10000 silver are then taken.
// The festival button opens the festival hub, whose exchange takes 10000 silver for 10 iron once. Registered, the
// player logs in again (jobs/events- again.txt): the pop-up's top payers, which the server ranks, list the player.
public class EventsJobTest
{
	// a label's text in the output after the given position
	static string Label(string output, int from, string name)
	{
		Match m = new Regex("^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline).Match(output, from);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void EachActivitysTabTakesItsRewardWhenItsConditionHolds()
	{
		string save = Path.Combine(Path.GetTempPath(), "events-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output, again;
			using (new GameServerRun())
			{
				output = StartJobTest.RunPlayer("events.txt", save, 120000);
				again = StartJobTest.RunPlayer("events-again.txt", save, 120000);
			}
			foreach (string run in new[] { output, again })
			{
				Assert.DoesNotContain("[Exception]", run);
				Assert.DoesNotContain("[Error] Broadcast", run);
			}

			// the event pop-up after the announcement: the server's opening event with its dates
			Assert.Equal("活动时间：1月1日 - 12月31日", Label(output, output.IndexOf("HudGongGao Invoke_Close"), "TimeLbl"));

			// the tab's panel: the activity's title and the days, the first to take
			int hub = output.IndexOf("\n          HuoDongMultiLoginPanel\n", output.IndexOf("HuoDongTabItem#4 Invoke_Open"));
			Assert.True(hub > 0, "no multi-day login panel");
			Assert.Equal("连续登录送好礼", Label(output, hub, "m_TitleLbl"));
			Assert.Equal(new[] { "领取", "待领取", "待领取" }, new[] { 0, 1, 2 }.Select(i => Label(output, output.IndexOf("MultiLoginScrollItem_" + i, hub), "m_BtnTextLbl")));
			int silver = int.Parse(Label(output, hub, "SilverNum"));

			// taken: 5000 silver, the day shows taken, the second still waits
			int taken = output.IndexOf("\n> screen\n", output.IndexOf("MultiLoginScrollItem_0 Invoke_Click"));
			Assert.Equal(silver + 5000 + "", Label(output, taken, "SilverNum"));
			Assert.Equal("已领取", Label(output, output.IndexOf("MultiLoginScrollItem_0", taken), "m_BtnTextLbl"));
			Assert.Equal("待领取", Label(output, output.IndexOf("MultiLoginScrollItem_1", taken), "m_BtnTextLbl"));

			// the exchange: silver for gold once, its count down to 0; again refused, and a short material
			int exchanged = output.IndexOf("\n> screen\n", output.IndexOf("ExchangeScrollItem(Clone)#0 Invoke_Click"));
			Assert.Equal(new[] { silver + 5000 - 20000 + "", Label(output, 0, "GoldNum") }, new[] { Label(output, exchanged, "SilverNum"), int.Parse(Label(output, exchanged, "GoldNum")) - 30 + "" });
			Assert.Equal("[634037]还可兑换 :[-][A12828]0[-]", Label(output, exchanged, "m_LeftExchangeCntLbl"));
			string after = output.Substring(exchanged);
			Assert.Contains("[HudTips] 已经没有兑换次数", after);
			Assert.Contains("[HudTips] 精铁不足", after);

			// the consume-gain: 10000 silver to spend, none yet, no reward offered; after the exchange's 20000 its 20 gold
			int consume = output.IndexOf("\n          XiaoHaoPanel\n", output.IndexOf("HuoDongTabItem#5 Invoke_Open"));
			Assert.Equal(new[] { "[634037]累计消耗10000个铜钱[-]", "[A12828]0/10000[-]" }, new[] { Label(output, consume, "TitleLbl"), Label(output, consume, "ProgressLbl") });
			Assert.Contains("UnFinishFlag", output.Substring(consume, output.IndexOf("DescriptLbl", consume) - consume));
			int spent = output.IndexOf("\n          XiaoHaoPanel\n", output.LastIndexOf("HuoDongTabItem#5 Invoke_Open"));
			Assert.Contains("CanGetFlag", output.Substring(spent, output.IndexOf("DescriptLbl", spent) - spent));
			int got = output.IndexOf("\n> screen\n", output.IndexOf("DailyTaskItem(Clone) Invoke_Get"));
			Assert.Equal(int.Parse(Label(output, spent, "GoldNum")) + 20, int.Parse(Label(output, got, "GoldNum")));
			Assert.Contains("FinishFlag", output.Substring(got, output.IndexOf("DescriptLbl", got) - got));

			// the red packets: the first opened for 20 gold gives 30 to 50; the second, 500 gold, is refused for the gold short
			int packets = output.IndexOf("\n> screen\n", output.IndexOf("HuoDongTabs0 Invoke_Open"));
			int opened = output.IndexOf("\n> screen\n", output.IndexOf("HuoDongSecondPanels0 Invoke_Click"));
			int gain = int.Parse(Label(output, opened, "RewardNumLbl").Substring(2)), held = int.Parse(Label(output, opened, "GoldNum"));
			Assert.Equal(new[] { "2", "20" }, new[] { Label(output, packets, "RemindCountLbl"), Label(output, packets, "CostGoldLbl") });
			Assert.InRange(gain, 30, 50);
			Assert.Equal(int.Parse(Label(output, packets, "GoldNum")) - 20 + gain, held);
			Assert.Equal("还需" + (500 - held) + "金砖,是否前往购买?", Label(output, output.LastIndexOf("HuoDongSecondPanels0 Invoke_Click"), "TitleLbl"));

			// the single charge: 20000 silver for a charge of 6 yuan, none yet; charging goes to billing, unpaid
			int single = output.IndexOf("\n          SingleChargeTaskPanel\n", output.IndexOf("HuoDongTabItem#6 Invoke_Open"));
			int charge = output.IndexOf("SingleChargeItem(Clone)", single);
			Assert.Equal(new[] { "单笔充值6元", "[A12828]0/1[-]" }, new[] { Label(output, charge, "m_TitleLbl"), Label(output, charge, "m_ProgressLbl") });
			Assert.Contains("m_ChargeBtnObj", output.Substring(charge, output.IndexOf("m_Grid", charge) - charge));
			Assert.Contains("[HudTips] 购买失败,请重新购买", output.Substring(single, output.IndexOf("HuoDongTabItem#8 Invoke_Open", single) - single));

			// the big gift bag: its reward for the hero gift bag bought once a day, none yet; buying goes to billing, unpaid
			int bag = output.IndexOf("\n          BigLiBaoTaskPanel\n", output.IndexOf("HuoDongTabItem#8 Invoke_Open"));
			Assert.Equal(new[] { "购买侠客礼包", "[A12828]0/1[-]", "侠客礼包" }, new[] { "TitleLbl", "ProgressLbl", "BtnGoLbl" }.Select(n => Label(output, bag, n)));
			Assert.Contains("[HudTips] 购买失败,请重新购买", output.Substring(bag, output.IndexOf("HuoDongTabItem#1 Invoke_Open", bag) - bag));

			// the fund: its price and its days; buying goes to billing, unpaid: nothing bought
			int fund = output.IndexOf("\n          HuoDongFundPanel\n", output.IndexOf("HuoDongTabItem#1 Invoke_Open"));
			Assert.Equal(new[] { "礼包价格 : ￥98.00", "30日返利", "购买" }, new[] { "m_PriceLbl", "m_DaysValueLbl", "m_BtnContentLbl" }.Select(n => Label(output, fund, n)));
			Assert.Contains("[HudTips] 购买失败,请重新购买", output.Substring(fund));

			// the recharge task: 60 gold and 10000 silver for 6 yuan in all, none charged; its go-button opens the charge screen
			int recharge = output.IndexOf("\n          ChongZhiTaskPanel\n", output.IndexOf("HuoDongTabItem#2 Invoke_Open"));
			Assert.Equal("[634037]累计充值[A12828]￥6.00[-][-]", Label(output, recharge, "TitleLbl"));
			Assert.Contains("GoToFlag", output.Substring(recharge, output.IndexOf("HuoDongTimeLbl", recharge) - recharge));
			Assert.Contains("\n      HudVip\n", output.Substring(output.IndexOf("ChongZhiTaskPanel/DailyTaskPanel/TaskItemsRoot/DailyTaskItem(Clone) Invoke_GoTo")));

			// the recruitment: 50 gold and 10000 silver for a hero of the special pool, none yet; its go-button opens the pool
			int recruit = output.IndexOf("\n          ZhaoMuTaskPanel\n", output.IndexOf("HuoDongTabItem#7 Invoke_Open"));
			Assert.Equal(new[] { "[634037]招募:[A12828]1次[-][-]", "[A12828]0/1[-]" }, new[] { Label(output, recruit, "TitleLbl"), Label(output, recruit, "ProgressLbl") });
			Assert.Contains("\n      HudNewLottery\n", output.Substring(output.IndexOf("ZhaoMuTaskPanel/DailyTaskPanel/TaskItemsRoot/DailyTaskItem(Clone) Invoke_GoTo")));
			// the special pool's free draw reaches it; taken: its gold and silver, then done
			int drawn = output.IndexOf("\n          ZhaoMuTaskPanel\n", output.LastIndexOf("HuoDongTabItem#7 Invoke_Open"));
			Assert.Equal("[008058]1/1[-]", Label(output, drawn, "ProgressLbl"));
			Assert.Contains("CanGetFlag", output.Substring(drawn, output.IndexOf("HuoDongTimeLbl", drawn) - drawn));
			int recruited = output.IndexOf("\n> screen\n", output.IndexOf("ZhaoMuTaskPanel/DailyTaskPanel/TaskItemsRoot/DailyTaskItem(Clone) Invoke_Get"));
			Assert.Equal(new[] { int.Parse(Label(output, drawn, "GoldNum")) + 50, int.Parse(Label(output, drawn, "SilverNum")) + 10000 },
				new[] { int.Parse(Label(output, recruited, "GoldNum")), int.Parse(Label(output, recruited, "SilverNum")) });
			Assert.Contains("FinishFlag", output.Substring(recruited, output.IndexOf("HuoDongTimeLbl", recruited) - recruited));

			// the continuous recharge: its two days and the reward for both, none charged, each with its go-button
			int days = output.IndexOf("\n          ContinueChargeTaskPanel\n", output.IndexOf("HuoDongTabItem#3 Invoke_Open"));
			string daysPanel = output.Substring(days, output.IndexOf("HuoDongTimeLbl", days) - days);
			Assert.Equal(new[] { "[634037]连续充值送好礼[-]", "[634037]第1天[-]", "[634037]第2天[-]" }, Regex.Matches(daysPanel, "(?m)^ *TitleLbl \"([^\"]*)\"").Select(m => m.Groups[1].Value));
			Assert.Equal(3, Regex.Matches(daysPanel, "GoToFlag").Count);

			// the festival button: the festival exchange, 10000 silver for 10 iron once, a second time refused
			int festival = output.IndexOf("\n      HudHuoDongFestival\n", output.IndexOf("Invoke_OpenFestival"));
			Assert.Equal("节日兑换", Label(output, festival, "m_TitleLbl"));
			int fesExchanged = output.IndexOf("\n> screen\n", output.IndexOf("HudHuoDongFestival/M_SecondWindowsRoot/HuoDongExchangePanel/m_Grid/ExchangeScrollItem(Clone) Invoke_Click"));
			Assert.Equal(int.Parse(Label(output, festival, "SilverNum")) - 10000, int.Parse(Label(output, fesExchanged, "SilverNum")));
			Assert.Contains("[HudTips] 已经没有兑换次数", output.Substring(fesExchanged));

			// the save: one day taken of the activity's period, the silver
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal(new[] { 1, 1, silver + 5000 - 20000 + 10000 - 10000 }, new[] { user["MultiLoginInfo"].Value<int>("MultiLoginActivityID"),
				user["MultiLoginInfo"].Value<int>("MultiLoginGetRewardCount"), user.Value<int>("Silver") });
			Assert.Null(user["FundActivityInfoDic"]?["4"]?["FundItemSaveInfoList"]?.First);
			Assert.Contains("33_", user["HasFinishDailyTasks"].First.ToString());
			Assert.Empty((JObject)user["SingleChargeInfo"]["ChargeItemsInfoDic"]);
			Assert.Empty((JObject)user["BigLiBaoInfo"]["BigLiBaoItemdic"]);
			Assert.Equal(1, prefs.Value<int>("ZCMCount"));

			// the returning player's event pop-up: the server's top payers, the registered player among them
			Assert.Equal(Base64Code.DecodeBase64(user.Value<string>("Name")), Label(again, again.IndexOf("TuHaoPanel(Clone)"), "Lbl0"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

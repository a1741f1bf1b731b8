using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "first charge and cards" (jobs/firstcharge.txt): the first-charge screen shows its gift and price on each of
// its three tabs; its recharge, the supreme card and the month card go to billing, which answers unpaid: each fails with
// its tip, nothing is given and nothing is marked bought.
public class FirstChargeJobTest
{
	[Fact]
	public void FirstChargeAndCardsEndUnpaid()
	{
		VipJobTest.StartsAsTheStartJob("firstcharge.txt");
		string save = VipJobTest.Temp("firstcharge-job");
		try
		{
			string output = StartJobTest.RunPlayer("firstcharge.txt", save, 300000);
			VipJobTest.NoErrors(output);
			Assert.Equal("首充礼包", VipJobTest.LabelAfter(output, "Invoke_FirstCharge", "m_CharNameLbl", "m_XiaShiPanel"));
			Assert.Equal("￥6.00购买          120金砖", VipJobTest.LabelAfter(output, "Invoke_FirstCharge", "m_BtnCostLbl", "m_XiaShiPanel"));
			// the other tabs, each with its gift and price
			Assert.Equal("￥30.00购买          600金砖", VipJobTest.LabelAfter(output, "HudShouChong/_tabBtns1", "m_BtnCostLbl", "m_JueShiPanel"));
			Assert.Equal("至尊首充", VipJobTest.LabelAfter(output, "HudShouChong/_tabBtns2", "m_CharNameLbl", "m_ZhiZunPanel"));
			// three purchases, three refusals; the first charge still offers its recharge, the gold is as it was
			Assert.Equal(3, Regex.Matches(output, Regex.Escape("[HudTips] 购买失败,请重新购买")).Count);
			string after = output.Substring(output.IndexOf("m_XiaShiPanel Invoke_Recharge"));
			Assert.Matches(new Regex("^ {10}m_RechargeBtnObj$", RegexOptions.Multiline), after.Substring(0, after.IndexOf("Invoke_Close")));
			Assert.DoesNotMatch(new Regex("^ {10}m_GetBtnObj$", RegexOptions.Multiline), after.Substring(0, after.IndexOf("Invoke_Close")));

			JObject prefs = VipJobTest.Prefs(save);
			JObject user = VipJobTest.SavedUser(prefs);
			Assert.Equal(120, user.Value<int>("Gold"));
			Assert.Equal(0, user.Value<int>("VipExp"));
			Assert.Empty(user["m_FirstChargeSaveInfo"]["m_HasBuyFirstChargeIDList"]);
			Assert.False(user.Value<bool>("HasSupremeCard"));
			Assert.Equal(0, user.Value<int>("MonthCardRemindTime"));
			Assert.True(string.IsNullOrEmpty(prefs.Value<string>("HasBuyGiftBagIds")), "a gift bag is marked bought");
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

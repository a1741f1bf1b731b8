using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "payment" (jobs/payment.txt): the recharge page's charges and the town gift bag's charge button go through
// PGIAPManager to billing, which answers unpaid: each ends in ProxyUser.BuyByRmbFailed's tip and nothing is given.
public class PaymentJobTest
{
	[Fact]
	public void EachRmbButtonEndsUnpaidWithItsTip()
	{
		VipJobTest.StartsAsTheStartJob("payment.txt");
		string save = VipJobTest.Temp("payment-job");
		try
		{
			string output = StartJobTest.RunPlayer("payment.txt", save, 300000);
			VipJobTest.NoErrors(output);
			Assert.Equal("￥98.00", VipJobTest.LabelAfter(output, "Invoke_BuyGold", "RmbCostLbl", "980元宝"));
			Assert.Equal("￥98.00购买 1960金砖", VipJobTest.LabelAfter(output, "Invoke_NormalGift", "ToBeVipLbl"));
			// each button: a charge asked of billing, refused, with the tip
			Assert.Equal(3, Regex.Matches(output, "OnChargeRequest ").Count);
			Assert.Equal(3, Regex.Matches(output, Regex.Escape("[HudTips] 购买失败,请重新购买")).Count);
			Assert.Equal("120", VipJobTest.LabelAfter(output, "Invoke_Rmb", "GoldNum"));

			JObject prefs = VipJobTest.Prefs(save);
			JObject user = VipJobTest.SavedUser(prefs);
			Assert.Equal(120, user.Value<int>("Gold"));
			Assert.Equal(0, user.Value<int>("VipExp"));
			Assert.True(string.IsNullOrEmpty(prefs.Value<string>("HasBuyGiftBagIds")), "a gift bag is marked bought");
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

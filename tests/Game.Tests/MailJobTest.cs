using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "mail": with the server stand-in up, the player runs jobs/mail.txt on a fresh save folder: the town's mail
// button registers the new player first; the server's welcome mails are listed, the one without an attachment offers
// nothing to take, the gift's attachment goes into the bag, accept-all and a second delete are refused, delete
// empties the mailbox on the server. A player of the old version who paid (the save's Consumption, the VIP points not yet
// converted) runs jobs/mail.txt again: the game sends the server its recharge feedback mail (ReqAddMail), whose gold, VIP
// points and weapon 龙吟剑 are taken into the bag.
public class MailJobTest
{
	const string Mail = "HudRoot/AllHuds/ShowHudRoot/HudMail";

	// the lines of the mail shown (HudMail's currMail) in a screen
	static string Shown(string screen)
	{
		int at = screen.IndexOf("        currMail");
		Assert.True(at >= 0, "no mail shown");
		return screen.Substring(at);
	}

	[Fact]
	public void RegisteredPlayersMailsListedAttachmentTakenIntoTheBagAndDeleted()
	{
		string save = Path.Combine(Path.GetTempPath(), "mail-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output, feedbackRun;
			JObject server, again;
			int gold;
			using (GameServerRun run = new GameServerRun())
			{
				output = StartJobTest.RunPlayer("mail.txt", save, 120000);
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
				JObject old = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
				JObject login = JObject.Parse(Base64Code.DecodeBase64(old.Value<string>("REQ_LOGIN_WEB")));
				login["UserInfo"]["Consumption"] = 600;
				gold = login["UserInfo"].Value<int>("Gold");
				login["UserInfo"]["NetWorkPlayerTags"]["VipExpConvertFlag"] = "0";
				old["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
				File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), old.ToString());
				feedbackRun = StartJobTest.RunPlayer("mail.txt", save, 120000);
				again = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			foreach (string o in new[] { output, feedbackRun })
			{
				Assert.DoesNotContain("[Exception]", o);
				Assert.DoesNotContain("[Error] Broadcast", o);
			}

			// the list: the gift shown with its two items to take, the welcome mail beside it
			string list = BagJobTest.ScreenAfter(output, "click HudRoot/AllHuds/ShowHudRoot/HudMain/MainRightPanel/Grid1/0");
			int silver = int.Parse(BagJobTest.Label(list, "SilverNum"));
			Assert.Contains("_Title \"欢迎\"", list);
			Assert.Equal("新手礼物", BagJobTest.Label(Shown(list), "_Title"));
			Assert.Contains("ReceiveBtn", Shown(list));
			// the mail icon's point counts the unread mails
			Assert.Equal("2", BagJobTest.Label(list, "Count"));
			// the welcome mail: nothing to take, only delete
			string welcome = Shown(BagJobTest.ScreenAfter(output, "send " + Mail + "/mailRoot/MailItem#1 Invoke_Click"));
			Assert.Equal("欢迎", BagJobTest.Label(welcome, "_Title"));
			Assert.DoesNotContain("ReceiveBtn", welcome);
			Assert.Contains("DelBtn", welcome);
			Assert.Equal("1", BagJobTest.Label(BagJobTest.ScreenAfter(output, "send " + Mail + "/mailRoot/MailItem#1 Invoke_Click"), "Count"));
			// taken: the reward pop-up, the gift now to delete
			string taken = BagJobTest.ScreenAfter(output, "send " + Mail + " RecivedItem");
			Assert.Contains("m_itemname \"精铁\"", taken);
			Assert.DoesNotContain("ReceiveBtn", Shown(taken));
			Assert.DoesNotContain(" Count \"", taken);
			// refusals and the emptied mailbox
			Assert.Contains("[HudTips] 没有可领取的邮件", output);
			Assert.Contains("[HudTips] 没有可以删除的邮件", output);
			Assert.Matches(new Regex("^        noMail$", RegexOptions.Multiline), BagJobTest.ScreenAfter(output, "send " + Mail + " DeleteAllCheckedMail", true));

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			// the attachment "2:1000;401:5" in the bag (beside the 2 iron of the first pass of 1-1)
			Assert.Equal(silver + 1000, user.Value<int>("Silver"));
			Assert.Equal(start["Bag"].Value<int>("401") + 2 + 5, user["Bag"].Value<int>("401"));
			// the registered player's mails are gone from the server
			JObject account = (JObject)server["Users"][user.Value<string>("Uid")];
			Assert.True(account.Value<bool>("DefaultMailGiven"));
			Assert.Empty((JArray)account["Mails"]);
			// 6.00 paid before: ten times the gold and twenty times the VIP points, mailed once and taken with the weapon
			// 848 (龙吟剑, 10104), shown as 萧寒's new weapon over the mailbox, then deleted; the conversion is marked done
			Assert.Contains("_Title \"老版本充值用户回馈大礼\"", BagJobTest.ScreenAfter(feedbackRun, "click HudRoot/AllHuds/ShowHudRoot/HudMain/MainRightPanel/Grid1/0"));
			string weapon = BagJobTest.ScreenAfter(feedbackRun, "send " + Mail + " RecivedItem");
			Assert.Contains("NameLbl \"萧寒神兵\"", weapon);
			Assert.Contains("currMail", weapon);
			Assert.Empty((JArray)again["Users"][user.Value<string>("Uid")]["Mails"]);
			prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Equal("1", user["NetWorkPlayerTags"].Value<string>("VipExpConvertFlag"));
			Assert.Equal(gold + 60, user.Value<int>("Gold"));
			Assert.Equal(120, user.Value<int>("VipExp"));
			Assert.Equal(1, user["Bag"].Value<int>("848"));
			Assert.NotNull(user["WeaponsDic"]["10104"]);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "settings" (jobs/settings.txt, then jobs/settings-again.txt on the same folder), on a server stand-in: music
// and sound switched off stay off after a restart; the contact page, the gift codes the server knows, the announcement
// of its control document, the share screen's invite refusals.
public class SettingsJobTest
{
	[Fact]
	public void VolumesKeptGiftCodesAnnouncementAndInvite()
	{
		VipJobTest.StartsAsTheStartJob("settings.txt");
		VipJobTest.StartsAsTheStartJob("settings-again.txt");
		string save = VipJobTest.Temp("settings-job");
		try
		{
			using (GameServerRun server = new GameServerRun())
			{
				string output = StartJobTest.RunPlayer("settings.txt", save, 300000);
				VipJobTest.NoErrors(output);
				// music and sound: on, then off
				Assert.Contains("        MusicCtrl\n          ON\n", VipJobTest.LabelScreen(output, "Invoke_OpenSystemSetting"));
				Assert.Contains("        SoundCtrl\n          OFF\n        MusicCtrl\n          OFF\n", VipJobTest.LabelScreen(output, "OnSoundClick"));
				Assert.Contains("        ContactUsPanel\n", VipJobTest.LabelScreen(output, "Invoke_ContactUs"));
				// gift codes: wrong, taken, taken again
				Assert.Contains("[HudTips] 兑换码不存在", output);
				Assert.Contains("[HudTips] 兑换成功", output);
				Assert.Contains("[HudTips] 少侠,您已经兑换过了噢!", output);
				Assert.Equal("220", VipJobTest.LabelAfter(output, "Invoke_PickCDKey", "GoldNum", null, true));
				Assert.Equal("欢迎来到江湖。", VipJobTest.LabelAfter(output, "Invoke_YouXiGongGao", "GongGaoLbl"));
				// the share screen: the player's id; the own id and an unknown one refused
				JObject prefs = VipJobTest.Prefs(save);
				Assert.Equal(prefs.Value<string>("UserId"), VipJobTest.LabelAfter(output, "Invoke_OpenShare", "MyAccountID"));
				Assert.Contains("[HudTips] 不可以输入自己的ID", output);
				Assert.Contains("[HudTips] 未找到该玩家", output);
				Assert.Equal(0f, prefs.Value<float>("Music"));
				Assert.Equal(0f, prefs.Value<float>("Sound"));
				JObject user = VipJobTest.SavedUser(prefs);
				Assert.Equal(220, user.Value<int>("Gold"));
				JObject account = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(server.DataDir, "state.json")))["Users"][prefs.Value<string>("UserId")];
				Assert.Equal(new[] { "JIANGHU2026" }, account["CdKeys"].Values<string>().ToArray());

				// a restart: both still off; music on again
				output = StartJobTest.RunPlayer("settings-again.txt", save, 300000);
				// (a returning player: the guide battle's lines find nothing)
				Assert.DoesNotContain("[Exception]", output);
				Assert.DoesNotContain("[Error] Broadcast", output);
				Assert.Contains("        SoundCtrl\n          OFF\n        MusicCtrl\n          OFF\n", VipJobTest.LabelScreen(output, "Invoke_OpenSystemSetting"));
				Assert.Contains("        SoundCtrl\n          OFF\n        MusicCtrl\n          ON\n", VipJobTest.LabelScreen(output, "OnMusicClick"));
				prefs = VipJobTest.Prefs(save);
				Assert.Equal(1f, prefs.Value<float>("Music"));
				Assert.Equal(0f, prefs.Value<float>("Sound"));
			}
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "chat" (jobs/chat.txt) on the server stand-in (its WebSocket ChatHub): the chat button registers a new player
// and opens the world chat, an empty message is refused, a message goes out and comes back in the world chat under the
// player's name, another one during the cool-down is refused; back in the game (jobs/chat-again.txt) the world chat shows
// the system's notice of the login, and a gift code's outfit is announced by the horn over the game socket and shown by
// the marquee.
public class ChatJobTest
{
	[Fact]
	public void WorldMessageRefusalsNoticeAndHorn()
	{
		string save = Path.Combine(Path.GetTempPath(), "chat-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "chat.txt")).Skip(2).Take(town));

			string output, again;
			using (new GameServerRun())
			{
				output = StartJobTest.RunPlayer("chat.txt", save, 300000);
				again = StartJobTest.RunPlayer("chat-again.txt", save, 300000);
			}
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);
			Assert.DoesNotContain("not found: ", output);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			string name = MemoryTools.jiema(prefs.Value<string>("UserName"));
			Assert.Contains("[HudTips] 输入内容不能为空", output);
			string sent = output.Substring(output.IndexOf("ChatContent 各位大侠好"));
			sent = sent.Substring(sent.IndexOf("> screen"), sent.IndexOf("ChatContent 再会") - sent.IndexOf("> screen"));
			Assert.Contains("TypeLbl \"世界\"", sent);
			Assert.Contains("NameLbl \"" + name + "\"", sent);
			Assert.Contains("ContentLbl \"各位大侠好\"", sent);
			// the cool-down of WORLDCHATPAUSE_TIME, 10 s, not yet over
			Assert.Matches(@"\[HudTips\] 发言冷却中，剩余时间:[1-9]秒", output);
			Assert.DoesNotContain("ContentLbl \"再会\"", output);

			// the system's notice in the world chat; the horn's announcement of the outfit in the marquee
			Assert.DoesNotContain("[Exception]", again);
			string notice = BagJobTest.ScreenAfter(again, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_Chat");
			Assert.Contains("TypeLbl \"公告\"", notice);
			Assert.Contains("ContentLbl \"[634138FF]江湖传闻：山贼头目藏身山寨之中。\"", notice);
			Assert.Contains("[HudTips] 兑换成功", again);
			string marquee = BagJobTest.ScreenAfter(again, "send HudRoot/AllHuds/ShowHudRoot/HudSystemSetting/SystemSecondPanels/DuiHuanLiBaoPanel Invoke_PickCDKey");
			Assert.Equal("恭喜" + name + "获得萧寒·白衣！", BagJobTest.Label(marquee.Substring(marquee.IndexOf("HudBroadcastTips")), "m_ContentLbl"));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"))).Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			Assert.Contains(10102, user["Skins"].Values<int>());
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

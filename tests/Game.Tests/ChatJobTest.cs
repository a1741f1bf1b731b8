using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "chat" (jobs/chat.txt) on the server stand-in (its WebSocket ChatHub): the chat button registers a new player
// and opens the world chat, an empty message is refused, a message goes out and comes back in the world chat under the
// player's name, another one during the cool-down is refused.
public class ChatJobTest
{
	[Fact]
	public void WorldMessageAndRefusals()
	{
		string save = Path.Combine(Path.GetTempPath(), "chat-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "chat.txt")).Skip(2).Take(town));

			string output;
			using (new GameServerRun())
				output = StartJobTest.RunPlayer("chat.txt", save, 300000);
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
			Assert.Contains("[HudTips] 发言冷却中", output);
			Assert.DoesNotContain("ContentLbl \"再会\"", output);
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

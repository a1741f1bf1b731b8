using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "start the game": the player runs jobs/start.txt on a fresh save folder with the server stand-in down
// (its requests fail as the code's time-outs say), then again on the same folder as a returning player.
public class StartJobTest
{
	static string RunPlayer(string saveDir)
	{
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{
			WorkingDirectory = dir,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		psi.ArgumentList.Add(Path.Combine(dir, "Player.dll"));
		psi.ArgumentList.Add(Path.Combine(dir, "jobs", "start.txt"));
		psi.Environment["GAME_DATA_DIR"] = saveDir;
		psi.Environment["GAME_SERVER_HOST"] = "127.0.0.1";
		using (Process p = Process.Start(psi))
		{
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(120000), "the player did not end");
			return output + err.Result;
		}
	}

	static JObject SavedLogin(string saveDir, out JObject prefs)
	{
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(saveDir, "PlayerPrefs.json")));
		Assert.Equal(2, prefs.Value<int>("IsEncode"));
		return JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
	}

	static string Label(string output, string name)
	{
		Match m = Regex.Match(output, "^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void TitleLoginTownAndBackAgain()
	{
		string save = Path.Combine(Path.GetTempPath(), "start-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			// a new player: title, server list, login
			string first = RunPlayer(save);
			Assert.Contains("VersionNum \"游戏版本: ", first);
			int one = first.IndexOf("servername \"本地一服"), two = first.IndexOf("servername \"本地二服");
			Assert.True(one >= 0 && two > one, "the chosen server is not shown");
			JObject prefs;
			JObject login = SavedLogin(save, out prefs);
			Assert.Equal("-1", login["UserInfo"].Value<string>("Uid"));
			Assert.Equal(login["UserInfo"].Value<string>("Name"), prefs.Value<string>("UserName"));

			// the guide battle of level 0 is won (its stage record is what the fight leaves), then a second start
			((JObject)login["UserInfo"])["StageDic"] = new JObject { ["0"] = new JObject { ["s"] = 65543 } };
			prefs["REQ_LOGIN_WEB"] = Base64Code.EncodeBase64(login.ToString(Newtonsoft.Json.Formatting.None));
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), prefs.ToString());

			string second = RunPlayer(save);
			JObject user = (JObject)SavedLogin(save, out prefs)["UserInfo"];
			Assert.Equal(login["UserInfo"].Value<string>("Name"), user.Value<string>("Name"));
			Assert.Equal(user.Value<string>("NameShow"), Label(second, "PlayerName"));
			Assert.Equal(user.Value<string>("Lv"), Label(second, "PlayerLv"));
			Assert.Equal(user.Value<string>("Gold"), Label(second, "GoldNum"));
			Assert.Equal(user.Value<string>("Silver"), Label(second, "SilverNum"));
			Assert.StartsWith(user.Value<string>("TiLi") + "/", Label(second, "TiLiZhiLbl"));
			Assert.Equal(user.Value<string>("VipLv"), Label(second, "VipLbl"));
			Assert.Matches("^[0-9]+$", Label(second, "ZDL"));
			// the bag button opened the bag over the town
			Assert.Matches(new Regex("^      HudBag$", RegexOptions.Multiline), second.Substring(second.LastIndexOf("> screen")));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

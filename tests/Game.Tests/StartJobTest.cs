using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "start the game": the player runs jobs/start.txt on a fresh save folder with the server stand-in down
// (its requests fail, the town still opens), then again on the same folder as a returning player.
public class StartJobTest
{
	// the host of the game server the players are pointed at (GAME_SERVER_HOST, else 127.0.0.1)
	internal static readonly string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

	// runs the player in its own process on jobs/<job> with that save folder; returns what it printed (each line also
	// given to eachLine as it comes)
	internal static string RunPlayer(string job, string saveDir, int waitMs, Action<string> eachLine = null)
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
		psi.ArgumentList.Add(Path.Combine(dir, "jobs", job));
		psi.Environment["GAME_DATA_DIR"] = saveDir;
		psi.Environment["GAME_SERVER_HOST"] = Host;
		using (Process p = Process.Start(psi))
		{
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			System.Text.StringBuilder output = new System.Text.StringBuilder();
			for (string line; (line = p.StandardOutput.ReadLine()) != null; )
			{
				output.Append(line).Append('\n');
				eachLine?.Invoke(line);
			}
			Assert.True(p.WaitForExit(waitMs), "the player did not end");
			return output + err.Result;
		}
	}

	static JObject SavedLogin(string saveDir, out JObject prefs)
	{
		prefs = JObject.Parse(File.ReadAllText(Path.Combine(saveDir, "PlayerPrefs.json")));
		Assert.Equal(2, prefs.Value<int>("IsEncode"));
		return JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")));
	}

	// a label of the town in the last screen (the bag opened over the town's top bar)
	static string Label(string output, string name)
	{
		Match m = Regex.Match(output.Substring(output.LastIndexOf("> screen")), "^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	// the town's top bar and, first, the save's values it shows
	static readonly string[] TopBar = { "PlayerName", "PlayerLv", "GoldNum", "SilverNum", "VipLbl", "TiLiZhiLbl", "ExpLbl", "ZDL" };
	static readonly string[] Shown = { "NameShow", "Lv", "Gold", "Silver", "VipLv" };
	static readonly Regex Battle = new Regex("^      HudBattleTest$", RegexOptions.Multiline), Bag = new Regex("^      HudBag$", RegexOptions.Multiline);

	[Fact]
	public void FirstStartGuideBattleTownThenReturningPlayer()
	{
		string save = Path.Combine(Path.GetTempPath(), "start-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			// a new player: title, server list, login, the guide battle (levels 0 and 1), the town, the bag
			string first = RunPlayer("start.txt", save, 120000);
			Assert.Contains("VersionNum \"游戏版本: ", first);
			int one = first.IndexOf("servername \"本地一服"), two = first.IndexOf("servername \"本地二服");
			Assert.True(one >= 0 && two > one, "the chosen server is not shown");
			Assert.Matches(Battle, first);
			Assert.DoesNotContain("[Exception]", first);
			Assert.DoesNotContain("[Error] Broadcast", first);
			JObject prefs;
			JObject user = (JObject)SavedLogin(save, out prefs)["UserInfo"];
			Assert.Equal("-1", user.Value<string>("Uid"));
			Assert.Equal(user.Value<string>("Name"), prefs.Value<string>("UserName"));
			Assert.Equal(new[] { "0", "1" }, ((JObject)user["StageDic"]).Properties().Select(p => p.Name).OrderBy(n => n));
			// what levels 0 and 1 gave and cost: 200 + 360 silver, 20 + 36 exp, 6 TiLi for level 1 (level 0 is free)
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			Assert.Equal(new[] { start.Value<int>("TiLi") - 6, start.Value<int>("Silver") + 560, start.Value<int>("Exp") + 56 },
				new[] { user.Value<int>("TiLi"), user.Value<int>("Silver"), user.Value<int>("Exp") });
			string[] town = Array.ConvertAll(TopBar, n => Label(first, n));
			Assert.Equal(Shown.Select(k => user.Value<string>(k)), town.Take(Shown.Length));
			Assert.StartsWith(user.Value<string>("TiLi") + "/", town[5]);
			Assert.Matches("^[0-9]+$", town[7]);
			Assert.Matches(Bag, first.Substring(first.LastIndexOf("> screen")));

			// the same folder again: the save is read back, no new-player set-up, no guide battle, the same town
			string second = RunPlayer("start.txt", save, 120000);
			// the title shows the server chosen on the first run
			Assert.Equal("本地二服(正式服)", Regex.Match(second, "servername \"([^\"]*)\"").Groups[1].Value);
			Assert.DoesNotMatch(Battle, second);
			Assert.DoesNotContain("[Exception]", second);
			Assert.DoesNotContain("[Error] Broadcast", second);
			JObject again = (JObject)SavedLogin(save, out prefs)["UserInfo"];
			foreach (string key in new[] { "Name", "Lv", "Exp", "Gold", "Silver", "TiLi", "StageDic", "Bag" })
				Assert.Equal(user[key].ToString(), again[key].ToString());
			Assert.Equal(town, Array.ConvertAll(TopBar, n => Label(second, n)));
			Assert.Matches(Bag, second.Substring(second.LastIndexOf("> screen")));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}

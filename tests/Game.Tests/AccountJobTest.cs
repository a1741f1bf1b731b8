using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "account", on one server stand-in: the first player registers from the town, changes the password and
// uploads the save (jobs/account.txt); a second device logs in as that player and loads the cloud save
// (jobs/account-load.txt); a Tencent channel build signs in with QQ, binds a new account, logs out and in again
// (jobs/account-tencent.txt). The saves and the server's state hold what the steps changed.
public class AccountJobTest
{
	// a label's text in the screen printed after the given command line (below the object named within, if given)
	static string LabelAfter(string output, string command, string name, string within = null)
	{
		string rest = output.Substring(output.IndexOf(command));
		rest = rest.Substring(rest.IndexOf("> screen"));
		if (within != null)
			rest = rest.Substring(rest.IndexOf(within));
		Match m = Regex.Match(rest, "^ *" + name + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	static JObject Prefs(string saveDir)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(saveDir, "PlayerPrefs.json")));
	}

	static JObject SavedUser(JObject prefs)
	{
		return (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
	}

	[Fact]
	public void RegistrationPasswordCloudSaveAndChannelLogin()
	{
		string first = VipJobTest.Temp("account-job"), second = VipJobTest.Temp("account-load-job"), tencent = VipJobTest.Temp("account-tencent-job");
		try
		{
			string dir = AppContext.BaseDirectory;
			// the first lines are the start job's, up to the town
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "account.txt")).Skip(2).Take(town));

			using (GameServerRun server = new GameServerRun())
			{
				// the first player: the name screen's server list, the dice, the empty and the too wide name refused, the name taken
				string output = StartJobTest.RunPlayer("account.txt", first, 300000);
				VipJobTest.NoErrors(output);
				Assert.Equal("一区 江湖", LabelAfter(output, "MainBottomPanel Invoke_Chat", "NameLbl", "ServerPanel"));
				string before = LabelAfter(output, "MainBottomPanel Invoke_Chat", "NickNameInput");
				string dice = LabelAfter(output, "Ivnoke_RandomName", "NickNameInput");
				Assert.True(dice.Length >= 2 && dice != before, "the dice gave no name");
				Assert.Contains("[HudTips] 请输入昵称", output);
				Assert.Contains("[HudTips] 昵称太长", output);
				Assert.Equal("云中鹤", LabelAfter(output, "NickNameInput 云中鹤", "PlayerName"));
				// the password: too short, unlike repeats, changed; the account page shows it; a save too soon refused
				Assert.Contains("[HudTips] 密码过短,请重新输入", output);
				Assert.Contains("[HudTips] 密码不一致,请重新输入", output);
				Assert.Contains("[HudTips] 修改成功", output);
				Assert.Equal("abc123", LabelAfter(output, "Invoke_AccountManage", "KeyLbl"));
				Assert.Contains("[HudTips] 操作次数过多", output);

				JObject prefs = Prefs(first);
				int uid = prefs.Value<int>("UserId");
				Assert.Equal("云中鹤", MemoryTools.jiema(prefs.Value<string>("UserName")));
				Assert.Equal("TRUE", prefs.Value<string>("IsReqName"));
				JObject user = SavedUser(prefs);
				Assert.Equal(uid.ToString(), user.Value<string>("Uid"));

				// the second device: a wrong password refused, then by id and by nickname; the cloud save loaded
				output = StartJobTest.RunPlayer("account-load.txt", second, 300000);
				VipJobTest.NoErrors(output);
				Assert.Contains("[HudTips] 用户名或密码错误", output);
				Assert.Equal(2, Regex.Matches(output, Regex.Escape("[HudTips] 欢迎你回来，云中鹤")).Count);
				Assert.Equal("1级", LabelAfter(output, "AccountManagePanel Invoke_Load", "LvLbl"));
				Assert.Contains("[HudTips] 读取存档成功", output);
				Assert.Equal("云中鹤", LabelAfter(output, "Invoke_LoadOk", "PlayerName"));
				JObject loaded = Prefs(second);
				Assert.Equal(uid, loaded.Value<int>("UserId"));
				// the town shows the first player's values: the loaded save is the one the first player uploaded
				JObject loadedUser = SavedUser(loaded);
				foreach (string field in new[] { "Uid", "Name", "Lv", "Exp", "Gold", "Silver", "StageDic" })
					Assert.Equal(user[field], loadedUser[field]);

				// the Tencent build: QQ, the first player's name refused, the dice's taken; logout; WeiXin finds the account
				Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", Path.Combine(dir, "Resources", "BuildConfig", "Tencent.json"));
				try
				{
					output = StartJobTest.RunPlayer("account-tencent.txt", tencent, 300000);
				}
				finally
				{
					Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", null);
				}
				VipJobTest.NoErrors(output);
				Assert.Contains("[HudTips] 该昵称已存在", output);
				string bound = LabelAfter(output, "Ivnoke_RandomName", "NickNameInput");
				Assert.Equal(bound, LabelAfter(output, "HudLevelResult Invoke_Close", "PlayerName"));
				string title = output.Substring(output.IndexOf("Invoke_TencentLogout"));
				title = title.Substring(0, title.IndexOf("Invoke_TencentWeiXin"));
				Assert.Contains("      HudMainMenu\n", title);
				Assert.DoesNotContain("      HudMain\n", title);
				Assert.Equal(bound, LabelAfter(output, "Invoke_TencentWeiXin", "PlayerName"));
				JObject channel = Prefs(tencent);
				Assert.Equal(bound, MemoryTools.jiema(channel.Value<string>("UserName")));

				// the server: the first account's password and cloud save, the second bound to the channel's account
				JObject users = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(server.DataDir, "state.json")))["Users"];
				JObject account = (JObject)users[uid.ToString()];
				Assert.Equal("abc123", account.Value<string>("Key"));
				Assert.NotEmpty(account["Saves"]);
				JObject channelAccount = (JObject)users[channel.Value<int>("UserId").ToString()];
				Assert.Equal(bound, channelAccount.Value<string>("Name"));
				Assert.False(string.IsNullOrEmpty(channelAccount.Value<string>("ThirdAccount")));
			}
		}
		finally
		{
			foreach (string d in new[] { first, second, tencent })
				if (Directory.Exists(d))
					Directory.Delete(d, true);
		}
	}
}

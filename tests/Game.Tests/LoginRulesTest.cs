using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules the start rests on: a new player set up from the first-login template on the release build, and the
// guard of ReqWebBase.HttpRequest against a request type that is already on its way (in-process); at login, the
// seven-day celebration's count of equips of level 30 counts each equip of level 30 or higher.
public class LoginRulesTest : InProcessTest
{
	[Fact]
	public void NewPlayerIsSetUpFromTheFirstLoginTemplate()
	{
		// the release build's config (the guide on, systems and levels not all open): a new player starts the game
		string save = Path.Combine(Path.GetTempPath(), "release-start-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", Path.Combine(EngineHost.ResourcesPath, "BuildConfig", "Release.json"));
		try
		{
			string output = StartJobTest.RunPlayer("start.txt", save, 120000);
			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject template = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// a name from the name table instead of the template's, which the town shows
			Assert.NotEqual(template.Value<string>("Name"), user.Value<string>("Name"));
			Assert.Contains("PlayerName \"" + MemoryTools.jiema(user.Value<string>("Name")) + "\"", output);
			// the refresh times of the beauties' liking, the double practice, the VIP resets, the week's login and the daily tasks
			foreach (string tag in new[] { "LoveT", "SXTime", "VIPResetRefreshInfo1", "WeekRT", "DTaskT" })
				Assert.True(user["NetWorkPlayerTags"][tag] != null, "no " + tag);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_BUILD_CONFIG", null);
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}

	[Fact]
	public void RequestOfATypeOnItsWayIsDroppedUnlessForced()
	{
		WebServerMonitor monitor = WebServerMonitor.Instance;
		ReqWebBase.RequestingMsgTypes.Add(WEB_MSG_TYPE.REQ_GET_SEVER_LIST);
		bool answered = false;

		ReqGetSeverList dropped = new ReqGetSeverList();
		dropped.ReqSuccessCallback = () => answered = true;
		dropped.HttpRequest();
		Assert.False(answered);

		ReqGetSeverList forced = new ReqGetSeverList { ForceReq = true };
		forced.ReqSuccessCallback = () => answered = true;
		forced.HttpRequest();
		Assert.True(answered);
		// the answer frees the type for the next request
		Assert.DoesNotContain(WEB_MSG_TYPE.REQ_GET_SEVER_LIST, ReqWebBase.RequestingMsgTypes);
	}

	[Fact]
	public void EquipOfLevel30OrHigherCountsTowardTheLevel30EquipsAtLogin()
	{
		// a level-16 player (equips up to level 32) logs in with one equip of level 32
		Login(info => { info["Exp"] = 12000; info["Equip"]["101"] = 32; });
		Assert.Equal(1, ProxyUser.Instance.UserStatistics.GetSevenDayStatistics(SevenDayCeleType.Get30EquipCount));
	}
}

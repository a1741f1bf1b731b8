using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules the start rests on: WebServerMonitor.OnLogin (new player / returning player) and the guard of
// ReqWebBase.HttpRequest against a request type that is already on its way. In-process, on a save of its own.
public class LoginRulesTest
{
	public LoginRulesTest()
	{
		// a save folder for this process, and no address the code names
		if (Environment.GetEnvironmentVariable("GAME_DATA_DIR") == null)
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		PlayerPrefs.DeleteAll();
		ReqWebBase.RequestingMsgTypes.Clear();
	}

	static RecLogin Login(bool newPlayerSetUp)
	{
		ConfigManager config = ConfigManager.Instance;
		bool systemAllOpen = config.SystemAllOpen, unlockAllLevel = config.UnlockAllLevel, guideOpen = config.GuideOpen;
		config.GuideOpen = true;
		config.SystemAllOpen = !newPlayerSetUp;
		config.UnlockAllLevel = !newPlayerSetUp;
		try
		{
			RecLogin reply = null;
			WebServerMonitor monitor = WebServerMonitor.Instance;
			ReqLogin req = new ReqLogin { UserId = -1 };
			req.ReqSuccessCallback = () => reply = monitor.LoginData;
			req.HttpRequest();
			Assert.True(reply != null, "no login reply");
			return reply;
		}
		finally
		{
			config.GuideOpen = guideOpen;
			config.SystemAllOpen = systemAllOpen;
			config.UnlockAllLevel = unlockAllLevel;
		}
	}

	static JObject SavedLogin()
	{
		Assert.Equal(2, PlayerPrefs.GetInt("IsEncode", 0));
		return JObject.Parse(Base64Code.DecodeBase64(PlayerPrefs.GetString("REQ_LOGIN_WEB", "")));
	}

	[Fact]
	public void NewPlayerIsSetUpFromTheFirstLoginTemplate()
	{
		string templateName = JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"].Value<string>("Name");

		UserInfo user = Login(true).UserInfo;

		// a random name from the name table, full TiLi of VIP 0, a reset count for every VIP refresh type, the four beauties
		Assert.NotEqual(templateName, user.Name);
		Assert.Equal(user.Name, PlayerPrefs.GetString("UserName", ""));
		Assert.Equal(DataManager.VipData.GetObject(0).TiLiMaxValue, user.TiLi);
		foreach (VipRefreshType type in Enum.GetValues(typeof(VipRefreshType)))
			if (type != VipRefreshType.None)
				Assert.True(user.ResetCount.ContainsKey((int)type), "no reset count for " + type);
		Assert.Equal(new[] { 1, 2, 3, 4 }, new List<int>(user.BeautyInfo.Keys).ToArray());
		Assert.Equal(user.Name, SavedLogin()["UserInfo"].Value<string>("Name"));
	}

	[Fact]
	public void ReturningPlayerKeepsTheSave()
	{
		// the save of a player who has cleared the guide battle (level 0)
		JObject save = JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData);
		JObject info = (JObject)save["UserInfo"];
		info["Uid"] = "-1";
		info["Name"] = MemoryTools.bianma("回头客");
		info["Gold"] = 4321;
		info["StageDic"] = new JObject { ["0"] = new JObject { ["s"] = 65543 } };
		PlayerPrefs.SetString("REQ_LOGIN_WEB", Base64Code.EncodeBase64(save.ToString()));
		PlayerPrefs.SetInt("IsEncode", 2);

		// even where a new player would be set up, the returning one is not
		UserInfo user = Login(true).UserInfo;

		Assert.Equal("回头客", user.NameShow);
		Assert.Equal(4321, user.Gold);
		Assert.True(user.StageDic.ContainsKey(0));
		Assert.Equal(4321, SavedLogin()["UserInfo"].Value<int>("Gold"));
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
}

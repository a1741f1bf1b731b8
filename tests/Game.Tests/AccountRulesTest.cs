using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules the account job rests on, in-process: the server's answer to a name (taken, illegal, accepted) and a
// loaded save (refused, or replacing the monitor's LoginData).
public class AccountRulesTest : InProcessTest
{
	// a save of the first-login template with the name and gold given
	static JObject Save(string uid, string name, int gold)
	{
		JObject save = JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData);
		JObject info = (JObject)save["UserInfo"];
		info["Uid"] = uid;
		info["Name"] = MemoryTools.bianma(name);
		info["Gold"] = gold;
		info["StageDic"] = new JObject { ["0"] = new JObject { ["s"] = 65543 } };
		return save;
	}

	// a returning player logs in; returns the monitor's save
	static RecLogin Login()
	{
		PlayerPrefs.SetString("REQ_LOGIN_WEB", Base64Code.EncodeBase64(Save("-1", "回头客", 100).ToString()));
		PlayerPrefs.SetInt("IsEncode", 2);
		WebServerMonitor monitor = WebServerMonitor.Instance;
		RecLogin reply = null;
		ReqLogin req = new ReqLogin { UserId = -1 };
		req.ReqSuccessCallback = () => reply = monitor.LoginData;
		req.HttpRequest();
		Assert.True(reply != null, "no login");
		return reply;
	}

	[Fact]
	public void TakenOrIllegalNameIsRefusedAndLeavesTheAccountUnnamed()
	{
		Login();
		PlayerPrefs.SetString("IsReqName", "FALSE");

		ProxyUser.Instance.OnRegName(new RecRegName { Result = -10, Uid = "10001", Name = "云中鹤" });
		Assert.Equal("该昵称已存在", HudTips.Instance.TipLbl.text);
		ProxyUser.Instance.OnRegName(new RecRegName { Result = -1, Uid = "10001", Name = "云|中" });
		Assert.Equal("含有非法字符", HudTips.Instance.TipLbl.text);

		Assert.False(ProxyUser.Instance.IsReqName());
		Assert.Equal("FALSE", PlayerPrefs.GetString("IsReqName", ""));
		Assert.Equal("回头客", MemoryTools.jiema(WebServerMonitor.Instance.LoginData.UserInfo.Name));
	}

	[Fact]
	public void AcceptedNameNamesTheAccountAndItsSave()
	{
		Login();
		PlayerPrefs.SetString("IsReqName", "FALSE");

		WebServerMonitor.Instance.ModifyIdAndName(10001, MemoryTools.bianma("云中鹤"));

		RecLogin data = WebServerMonitor.Instance.LoginData;
		Assert.Equal("10001", data.UserInfo.Uid);
		Assert.Equal("云中鹤", MemoryTools.jiema(data.UserInfo.Name));
		// the save is written at once, under the account's id
		JObject saved = JObject.Parse(Base64Code.DecodeBase64(PlayerPrefs.GetString("REQ_LOGIN_WEB", "")));
		Assert.Equal("10001", saved["UserInfo"].Value<string>("Uid"));
		Assert.Equal("云中鹤", MemoryTools.jiema(saved["UserInfo"].Value<string>("Name")));
	}

	[Fact]
	public void LoadedSaveReplacesTheLoginData()
	{
		RecLogin before = Login();
		// the save as the game keeps and uploads it (the monitor's RecLogin as JSON), of another account
		JObject kept = JObject.Parse(JsonConvert.SerializeObject(before));
		kept["UserInfo"]["Uid"] = "10001";
		kept["UserInfo"]["Name"] = MemoryTools.bianma("云中鹤");
		kept["UserInfo"]["Gold"] = 4321;
		string cloud = HttpUtility.UrlEncode(kept.ToString());

		// a refused load (wrong key) leaves the save
		ProxyUser.Instance.OnLoadUserSave(new RecLoadUserSave { Result = -161002, UserSave = cloud });
		Assert.Same(before, WebServerMonitor.Instance.LoginData);

		ProxyUser.Instance.OnLoadUserSave(new RecLoadUserSave { Result = 0, UserSave = cloud });
		RecLogin after = WebServerMonitor.Instance.LoginData;
		Assert.NotSame(before, after);
		Assert.Equal("10001", after.UserInfo.Uid);
		Assert.Equal("云中鹤", MemoryTools.jiema(after.UserInfo.Name));
		Assert.Equal(4321, after.UserInfo.Gold);
	}

	[Fact]
	public void EmptySaveListOpensTheLoadView()
	{
		Login();
		HudSystemSetting setting = (HudSystemSetting)HudManager.Instance.OpenHud(HudType.HudSystemSetting, false, null, true);
		// an account with no cloud save: the server's list is empty and the account page's load view opens
		ProxyUser.Instance.OnGetSaveList(new RecSaveList());
		Assert.True(setting.SystemSecondPanels.AccountManagePanel.LoadAccountPanel.activeSelf);
		HudManager.Instance.CloseHud(HudType.HudSystemSetting, false, null, false);
	}
}

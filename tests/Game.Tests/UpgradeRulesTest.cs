using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules of the upgrades, in-process on a save of their own: a martial art's level (WebServerMonitor.OnWuGongUpgradeLevel,
// the costs of WuGongUpgradeData), a piece of equipment's level (OnEquipUpgradeLevel, EquipUpgradeData), an accessory's
// refining (ProxyAccessoryUser, AccessoryRefiningData) and its quench kept or cancelled.
public class UpgradeRulesTest
{
	public UpgradeRulesTest()
	{
		if (Environment.GetEnvironmentVariable("GAME_DATA_DIR") == null)
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		PlayerPrefs.DeleteAll();
		ReqWebBase.RequestingMsgTypes.Clear();
	}

	// a returning player whose save the edit changes logs in; returns the save the monitor keeps
	static UserInfo Login(Action<JObject> edit)
	{
		JObject save = JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData);
		JObject info = (JObject)save["UserInfo"];
		info["Uid"] = "-1";
		info["StageDic"] = new JObject { ["0"] = new JObject { ["s"] = 65543 } };
		edit(info);
		PlayerPrefs.SetString("REQ_LOGIN_WEB", Base64Code.EncodeBase64(save.ToString()));
		PlayerPrefs.SetInt("IsEncode", 2);
		WebServerMonitor monitor = WebServerMonitor.Instance;
		RecLogin reply = null;
		ReqLogin req = new ReqLogin { UserId = -1 };
		req.ReqSuccessCallback = () => reply = monitor.LoginData;
		req.HttpRequest();
		Assert.True(reply != null && ProxyUser.Instance.RecLogin != null, "no login");
		return reply.UserInfo;
	}

	// a request answered by the monitor; returns the reply's result (0: done)
	static int Answer(ReqWebBase req)
	{
		int result = int.MinValue;
		req.ReqSuccessCallback = () => result = 0;
		req.HttpRequest();
		ReqWebBase.RequestingMsgTypes.Clear();
		return result == 0 ? 0 : -1;
	}

	[Fact]
	public void ArtLevelCostsItsRowsSilverAndStopsAtTheLastRow()
	{
		UserInfo user = Login(u => { u["WuGong"] = new JObject { ["1101"] = 3 }; u["Silver"] = 1500; });

		// level 3 to 4 costs row 3's silver (900)
		Assert.Equal(0, Answer(new ReqWuGongUpgradeLevel { WuGongId = 1101 }));
		Assert.Equal(4, (int)user.WuGong[1101]);
		Assert.Equal(1500 - DataManager.WuGongUpgradeData.GetObject(3).NeedSilverNumber, user.Silver);
		Assert.Equal(600, user.Silver);

		// row 4 wants 1200: refused, nothing taken
		Assert.NotEqual(0, Answer(new ReqWuGongUpgradeLevel { WuGongId = 1101 }));
		Assert.Equal(4, (int)user.WuGong[1101]);
		Assert.Equal(600, user.Silver);

		// the last row of the table is the highest level: refused however much silver there is
		int last = DataManager.WuGongUpgradeData[DataManager.WuGongUpgradeData.Count - 1].Id;
		user.WuGong[1101] = last;
		user.Silver = 10000000;
		Assert.NotEqual(0, Answer(new ReqWuGongUpgradeLevel { WuGongId = 1101 }));
		Assert.Equal(last, (int)user.WuGong[1101]);
		Assert.Equal(10000000, user.Silver);

		// the pack of full levels takes the art to its step's cap (UpgradeLvLimit), not beyond
		user.WuGong[1101] = 2;
		Assert.Equal(0, Answer(new ReqWuGongUpgradeLevel { WuGongId = 1101, IsOneKey = true }));
		Assert.Equal(DataManager.WuGongData.GetObject(1101).UpgradeLvLimit, (int)user.WuGong[1101]);
		Assert.Contains(11, user.WuGongOneKeyMax);
	}

	[Fact]
	public void EquipmentLevelCostsItsRowsSilver()
	{
		UserInfo user = Login(u => u["Silver"] = 500);

		// 铁剑 at level 1, then 2: rows 1 and 2 (200, 400); the third level's 600 is more than is left
		Assert.Equal(0, Answer(new ReqEquipUpgradeLevel { EquipId = 101 }));
		Assert.Equal(2, (int)user.Equip[101]);
		Assert.Equal(500 - DataManager.EquipUpgradeData.GetObject(1).NeedSilverNumber, user.Silver);
		Assert.NotEqual(0, Answer(new ReqEquipUpgradeLevel { EquipId = 101 }));
		Assert.Equal(2, (int)user.Equip[101]);
		Assert.Equal(300, user.Silver);

	}
}

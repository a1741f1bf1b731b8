using System;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

// The tests that run the game in the test process: set up as the player program sets it up (its first scene, started
// before any test touches the game, so that a login runs through ProxyUser.OnLogin), on a save folder of their own
// that each test removes; the game's log is checked for exceptions, those in broadcast listeners too.
public abstract class InProcessTest : IDisposable
{
	static readonly string Save = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter _log = new StringWriter();

	[ModuleInitializer]
	internal static void StartGame()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Save);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(Save)) Directory.Delete(Save, true); };
		Scenes.Register();
		EngineHost.Start(SceneName.MainMenu.ToString());
		EngineHost.RunFrames(30);
	}

	protected InProcessTest()
	{
		Directory.CreateDirectory(Save);
		EngineHost.Execute("frames 0", _log);
		PlayerPrefs.DeleteAll();
		ReqWebBase.RequestingMsgTypes.Clear();
	}

	public virtual void Dispose()
	{
		Directory.Delete(Save, true);
		Assert.DoesNotContain("[Exception]", _log.ToString());
		Assert.DoesNotContain("[Error] Broadcast", _log.ToString());
	}

	// a returning player (the guide battle of level 0 cleared) logs in with the new player's save, changed by change;
	// returns the save the monitor keeps
	internal static UserInfo Login(Action<JObject> change = null)
	{
		JObject save = JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData);
		JObject info = (JObject)save["UserInfo"];
		info["Uid"] = "-1";
		info["StageDic"] = new JObject { ["0"] = new JObject { ["s"] = 65543 } };
		change?.Invoke(info);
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

	// the server stand-in's server control (servercontrol.json), changed by change, taken as the server's answer
	internal static void ServerControl(Action<RecServerControl> change = null)
	{
		RecServerControl control = JsonConvert.DeserializeObject<RecServerControl>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "servercontrol.json")));
		change?.Invoke(control);
		ProxyUser.Instance.OnServerControl(control);
		EngineHost.RunFrames(2);
	}
}

// The in-process tests whose purchases billing may answer paid (set by the test alone): billing answers unpaid again
// after each.
public abstract class PaidInProcessTest : InProcessTest
{
	public override void Dispose()
	{
		StandInActivity.Paid = false;
		// what a paid purchase left to count is counted, as the game does when it quits
		ProxyUser.Instance.HandleCachedPayItem();
		base.Dispose();
	}

	// a purchase of the BuyData row through billing, to its end; true if it was paid
	protected static bool Buy(int buyDataId)
	{
		bool? paid = null;
		PGIAPManager.sharedInstance.BuyItemTrigger(buyDataId, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed, p => paid = p);
		EngineHost.RunFrames(2);
		Assert.True(paid.HasValue, "the purchase did not end");
		return paid.Value;
	}
}

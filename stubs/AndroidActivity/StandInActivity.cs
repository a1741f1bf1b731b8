// Stands in for the device's Android activity (channel sign-in and billing services) behind UnityPlayer.currentActivity.
using System;

namespace UnityEngine.Android
{
	// A local account that is signed in; billing that answers unpaid unless a test sets Paid; empty version and build-config values.
	public sealed class StandInActivity : AndroidJavaObject
	{
		internal static readonly StandInActivity Current = new StandInActivity();

		// set only by a test's own call: billing then answers paid
		public static bool Paid;

		const string LocalAccountId = "local";
		const string LocalAccountName = "local";
		const int GuestPlatform = 7;      // SDKPlatform.YouKe: the local account signs in as a guest

		StandInActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

		sealed class StandInWindow : AndroidJavaObject
		{
			readonly AndroidJavaObject _decorView = new AndroidJavaObject("android.view.View");
			internal StandInWindow() : base("android.view.Window") { }
			internal override object Answer(string name, Type returnType, object[] args) { return name == "getDecorView" ? _decorView : null; }
		}

		static readonly StandInWindow Window = new StandInWindow();

		// the platform the Tencent sign-in holds (SDKPlatform; -1: none): the last one reported to TencentListener
		static int _tencentPlatform = -1;

		// Java -> Unity: UnityPlayer.UnitySendMessage, delivered on the main thread at the next frame
		static void UnitySendMessage(string objectName, string method, string arg)
		{
			if (method == "OnLoginNotify") _tencentPlatform = int.Parse(arg);
			EngineHost.RunOnMainThread(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null) Debug.LogWarning("SendMessage: object " + objectName + " not found!");
				else go.SendMessage(method, arg);
			});
		}

		static string Arg(object[] args, int i) { return args != null && args.Length > i && args[i] != null ? args[i].ToString() : ""; }

		internal override object Answer(string name, Type returnType, object[] args)
		{
			switch (name)
			{
				// channel sign-in: signed in with the local account
				case "MgIsLogin": return true;
				case "IsLogin": return true;
				case "IsNeedLogin": return false;
				case "IsAutoLogin": return _tencentPlatform;
				case "getUserId": return LocalAccountId;
				case "getUserName": return LocalAccountName;
				case "Login":
					UnitySendMessage(Arg(args, 0), Arg(args, 1), "SUCCESS");
					return null;
				case "SDKLogin":
				case "YKLogin":
					UnitySendMessage("TencentListener", "OnLoginNotify", GuestPlatform.ToString());
					return null;
				case "QQLogin":
					UnitySendMessage("TencentListener", "OnLoginNotify", "0");
					return null;
				case "WXLogin":
					UnitySendMessage("TencentListener", "OnLoginNotify", "2");
					return null;

				// billing: the phone's pay platform (BuyData's MobileType 1, Android); unpaid, unless a test has set Paid
				case "GetPhoneUseMobileType":
					return 1;
				case "Billing":
					UnitySendMessage(Arg(args, 1), Arg(args, 2), Paid ? "SUCCESS" : "FAIL");
					return null;

				// version getters: empty, so ConfigManager keeps its defaults
				case "getVersionCode":
				case "getUIVersionCode":
				case "getConfigVersionCode":
				case "GetTDAppChannel":
				case "getAbroadBillingPoint":
				case "GetAppName":
					return "";
				case "IsGamePRD":
				case "IsCollectPRD":
					return false;

				// the activity's window (HideAndroidButtons): its decor view takes the UI flags and does nothing
				case "getWindow":
					return Window;

				// text conversion is not available: the text comes back as it went
				case "s2t":
				case "t2s":
					return Arg(args, 0);

				// the Tencent sign-in's logout
				case "letUserLogout":
					UnitySendMessage("TencentListener", "OnLoginNotify", "-1");
					return null;

				// the build's config, as each channel's build carries its own, and whether the build binds
				// channel accounts to game accounts
				case "GetAndroidBuildConfig":
					return BuildConfig().ToString();
				case "IsBindingChannels":
					return BuildConfig() is Newtonsoft.Json.Linq.JObject cfg && cfg.Value<bool>("IsBindingChannels");
			}
			return null;
		}

		// the JSON file the setting GAME_BUILD_CONFIG names, else empty (ConfigManager keeps its defaults);
		// FakeBilling is never answered true, so billing stays unpaid
		static Newtonsoft.Json.Linq.JToken BuildConfig()
		{
			string path = Environment.GetEnvironmentVariable("GAME_BUILD_CONFIG");
			if (string.IsNullOrEmpty(path)) return "";
			Newtonsoft.Json.Linq.JObject cfg = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(path));
			cfg["FakeBilling"] = false;
			return cfg;
		}
	}
}

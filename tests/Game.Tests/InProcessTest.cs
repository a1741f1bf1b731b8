using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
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
}

// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, SystemInfo, Handheld and their enums.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		static float _timeScale = 1f;
		internal static float _time, _unscaledTime, _deltaTime, _fixedTime, _levelLoadTime;
		internal static int _frameCount, _fixedCount;
		internal static bool _inFixed;

		public static float time { get { return _inFixed ? _fixedTime : _time; } }
		public static float deltaTime { get { return _inFixed ? fixedDeltaTime : _deltaTime; } }
		public static float unscaledDeltaTime { get { return Step; } }
		public static float unscaledTime { get { return _unscaledTime; } }
		/// <summary>
		/// Grows by the fixed frame step each frame, not with the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return _unscaledTime; } }
		public static float timeSinceLevelLoad { get { return _time - _levelLoadTime; } }
		public static int frameCount { get { return _frameCount; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(0f, value); }
		}

		internal static void Advance()
		{
			_frameCount++;
			_unscaledTime += Step;
			_deltaTime = Step * _timeScale;
			_time += _deltaTime;
		}

		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || _fixedTime + fixedDeltaTime > _time + 1e-6f) return false;
			_fixedTime += fixedDeltaTime;
			_fixedCount++;
			_inFixed = true;
			return true;
		}

		internal static void EndFixedStep() { _inFixed = false; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Backspace = 8, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		B = 98, C = 99, D = 100, F = 102, G = 103, H = 104, J = 106, K = 107, L = 108, M = 109,
		N = 110, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, Z = 122,
		RightShift = 303, LeftShift = 304, LeftControl = 306
	}

	// No keyboard or mouse: the text host stands in for the screen and its finger.
	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		// the finger the host's "drag" command moves over the screen, else none
		internal static Touch[] _touches = new Touch[0];
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		// the axes the host's "axis NAME VALUE" command holds (the keyboard or gamepad stick)
		internal static readonly System.Collections.Generic.Dictionary<string, float> _axes = new System.Collections.Generic.Dictionary<string, float>();
		/// <summary>
		/// An axis the host never set gives 0 here; Unity throws for an axis name that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axisName != null && _axes.TryGetValue(axisName, out v) ? v : 0f; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static string _persistent;

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				if (_persistent == null)
				{
					string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
					dir = Path.GetFullPath(dir);
					Directory.CreateDirectory(dir);
					_persistent = dir.Replace('\\', '/');
				}
				return _persistent;
			}
		}

		// folders beside persistentDataPath
		public static string dataPath { get { return Beside("data"); } }
		public static string streamingAssetsPath { get { return Beside("StreamingAssets"); } }

		static string Beside(string name)
		{
			string p = Path.Combine(Path.GetDirectoryName(persistentDataPath.TrimEnd('/')) ?? ".", name);
			return p.Replace('\\', '/');
		}

		public static string loadedLevelName { get { return SceneLoader.ActiveName; } }
		public static void LoadLevel(string name) { SceneLoader.Load(name); }

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { Engine.WriteLine("[OpenURL] " + url); }

		/// <summary>
		/// Writes no file, unlike Unity, which saves a screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.WriteLine("[Log] " + (message ?? "Null")); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Engine.WriteLine("[Warning] " + (message ?? "Null")); }
		public static void LogError(object message) { Engine.WriteLine("[Error] " + (message ?? "Null")); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static bool isDebugBuild { get { return false; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Android Device"; } }
		public static string operatingSystem { get { return "Android OS"; } }
		// the device's own id: made once for a save folder and kept in it
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path);
			}
		}
	}

	public enum FullScreenMovieControlMode { Hidden = 3 }
	public enum FullScreenMovieScalingMode { AspectFit = 1 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// Plays nothing and still returns true; Unity shows the movie.
			return true;
		}
	}
}

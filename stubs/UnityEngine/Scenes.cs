// Stand-in for the Unity engine: scene loading (SceneManager, Application.LoadLevel), AsyncOperation and ResourceRequest.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Scenes are built by registered callbacks, not loaded from files. A synchronous load switches
	/// at the end of the frame. An async load advances its progress by a fixed 0.3 per frame.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal float _progress;
		internal bool _isDone;

		public bool isDone { get { return _isDone; } }
		public float progress { get { return _progress; } }
		public bool allowSceneActivation { get; set; } = true;

		internal void Finish()
		{
			_progress = 1f;
			_isDone = true;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object _asset;
		public Object asset { get { return _asset; } }
	}

	internal static class SceneLoader
	{
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<string> _order = new List<string>();
		static string _pending;
		static readonly List<AsyncOperation> _asyncLoads = new List<AsyncOperation>();
		static readonly Dictionary<AsyncOperation, string> _asyncNames = new Dictionary<AsyncOperation, string>();
		internal static string ActiveName = "";

		internal static int IndexOf(string name) { return _order.IndexOf(name); }

		internal static void Register(string name, Action create)
		{
			if (!_scenes.ContainsKey(name)) _order.Add(name);
			_scenes[name] = create;
		}

		internal static void Load(string name)
		{
			if (name == null || !_scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			_pending = name;
		}

		internal static AsyncOperation LoadAsync(string name)
		{
			if (name == null || !_scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			_asyncLoads.Add(op);
			_asyncNames[op] = name;
			return op;
		}

		// the scene is switched at the end of the frame in which it was asked for
		internal static void EndOfFrame()
		{
			foreach (AsyncOperation op in _asyncLoads.ToArray())
			{
				// Progress runs 0.3, 0.6, 0.9 over three frames whatever the scene holds, then
				// stays at 0.9 until allowSceneActivation is true.
				if (op._progress < 0.9f) op._progress = Math.Min(0.9f, op._progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					_asyncLoads.Remove(op);
					string n = _asyncNames[op];
					_asyncNames.Remove(op);
					LoadNow(n);
					op.Finish();
				}
			}
			if (_pending != null)
			{
				string n = _pending;
				_pending = null;
				LoadNow(n);
			}
		}

		internal static void LoadNow(string name)
		{
			if (name == null || !_scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Engine.DestroyScene();
			ActiveName = name;
			Time._levelLoadTime = Time._time;
			Engine.BeginDeferWake();
			try { Engine.Guard(_scenes[name]); }
			finally { Engine.EndDeferWake(); }
		}
	}

	namespace SceneManagement
	{
		public struct Scene
		{
			internal string _name;
			public string name { get { return _name; } }
			public int buildIndex { get { return SceneLoader.IndexOf(_name); } }
		}

		public static class SceneManager
		{
			public static Scene GetActiveScene() { return new Scene { _name = SceneLoader.ActiveName }; }
			public static AsyncOperation LoadSceneAsync(string sceneName) { return SceneLoader.LoadAsync(sceneName); }
		}
	}
}

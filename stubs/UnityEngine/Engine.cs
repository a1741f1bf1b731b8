// Stand-in for the Unity engine: the in-memory scene (object list, life cycle, destroy, find, scene loads, the frame loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Object> _pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> _delayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> _mainThread = new List<Action>();
		static readonly object _mainThreadLock = new object();
		static readonly List<string> _layers = new List<string>();
		internal static TextWriter Out = Console.Out;
		internal static bool QuitRequested;
		static bool _compactBehaviours;

		// ---- registry ----
		internal static void Register(GameObject go)
		{
			if (go._inScene) return;
			go._inScene = true;
			_objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject g in _objects.ToArray())
				if (!g._destroyed) yield return g;
		}

		internal static List<GameObject> Roots()
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in _objects)
				if (!g._destroyed && g.transform._parent == null) r.Add(g);
			return r;
		}

		internal static void CollectTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.transform._children.ToArray()) CollectTree(c._gameObject, into);
		}

		internal static T[] ToArray<T>(Component[] cs)
		{
			T[] r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		internal static int UserLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			int i = _layers.IndexOf(name);
			if (i < 0) { _layers.Add(name); i = _layers.Count - 1; }
			// An unknown name is given the next free number from 8 on its first use, while Unity's
			// NameToLayer gives -1 for a layer not defined in the project.
			return 8 + i;
		}

		// ---- components and life cycle ----
		internal static Component AddComponent(GameObject go, Type type, bool fill, int depth)
		{
			if (go == null || type == null) return null;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: '" + type.Name + "' is not a concrete component type");
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponentNoAdd(rc.m_Type0) == null)
					AddComponent(go, rc.m_Type0, fill, depth);
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
			c._gameObject = go;
			go._components.Add(c);
			if (!go._isAsset) Track(c);
			// the new component wakes before the blank children its filling makes
			BeginDeferWake();
			int mark = _deferred.Count;
			try
			{
				if (fill) Filler.Fill(c, depth);
			}
			finally
			{
				if (go.activeInHierarchy) _deferred.Insert(Math.Min(mark, _deferred.Count), c);
				EndDeferWake();
			}
			return c;
		}

		// while a scene or a host object is being built, Awake/OnEnable wait until all its components exist
		static int _deferWake;
		static readonly List<Component> _deferred = new List<Component>();

		internal static void BeginDeferWake() { _deferWake++; }

		internal static void EndDeferWake()
		{
			if (--_deferWake > 0) return;
			while (_deferred.Count > 0)
			{
				Component[] list = _deferred.ToArray();
				_deferred.Clear();
				foreach (Component c in list)
					if (!c._destroyed && c._gameObject.activeInHierarchy) Wake(c);
			}
		}

		internal static void Track(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) _behaviours.Add(mb);
			BoxCollider2D box = c as BoxCollider2D;
			if (box != null) Physics2D._colliders.Add(box);
		}

		internal static void Wake(Component c)
		{
			if (c._destroyed) return;
			if (!c._awoken)
			{
				c._awoken = true;
				if (c is MonoBehaviour) Messages.CallLifecycle(c, "Awake");
				else c.EngineAwake();
			}
			Behaviour b = c as Behaviour;
			if (b != null && b._enabled && !b._onEnableDone && !c._destroyed && c._gameObject.activeInHierarchy)
			{
				b._onEnableDone = true;
				if (c is MonoBehaviour) Messages.CallLifecycle(c, "OnEnable");
				else c.EngineEnable();
			}
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b._onEnableDone)
			{
				b._onEnableDone = false;
				if (c is MonoBehaviour) Messages.CallLifecycle(c, "OnDisable");
			}
		}

		// the objects under go whose activeInHierarchy follows go's
		static void CollectActivationTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.transform._children.ToArray())
				if (c._gameObject._activeSelf) CollectActivationTree(c._gameObject, into);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectActivationTree(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g._components.ToArray())
				{
					if (nowActive)
					{
						if (!g.activeInHierarchy) break;
						Wake(c);
					}
					else
					{
						Disable(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null) Coroutines.StopAll(mb);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b._destroyed || b._gameObject == null || !b._awoken || !b._gameObject.activeInHierarchy) return;
			if (b._enabled) Wake(b);
			else Disable(b);
		}

		internal static void MakeSceneTree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree)
			{
				if (!g._isAsset) continue;
				g._isAsset = false;
				Register(g);
				foreach (Component c in g._components) Track(c);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject ?? (obj as Component)?._gameObject;
			// Unity logs an error when asked to destroy an asset, but this stub ignores the call
			// without a word.
			if (go != null && go._isAsset) return; // assets are not destroyed by Destroy
			if (t > 0f) _delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform) { DestroyGameObject(c._gameObject); return; }
				DestroyComponent(c, true);
				c._gameObject._components.Remove(c);
				return;
			}
			obj._destroyed = true;
		}

		static void DestroyComponent(Component c, bool callbacks)
		{
			if (c._destroyed) return;
			if (callbacks)
			{
				Disable(c);
				if (c._awoken && c is MonoBehaviour) Messages.CallLifecycle(c, "OnDestroy");
			}
			c._destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
				_compactBehaviours = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go._destroyed) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g._components.ToArray()) Disable(c);
			foreach (GameObject g in tree)
				foreach (Component c in g._components.ToArray())
					if (!(c is Transform) && c._awoken && c is MonoBehaviour && !c._destroyed)
						Messages.CallLifecycle(c, "OnDestroy");
			Transform p = go.transform._parent;
			if (p != null) p._children.Remove(go.transform);
			go.transform._parent = null;
			foreach (GameObject g in tree)
			{
				foreach (Component c in g._components) DestroyComponent(c, false);
				g._destroyed = true;
				g._activeSelf = false;
			}
			_objects.RemoveAll(x => x._destroyed);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?._gameObject;
			// For a child object this stub keeps its root and the whole tree under it, while
			// Unity's DontDestroyOnLoad only works on root objects and warns for a child.
			if (go != null) go.transform.root._gameObject._keepOnLoad = true;
		}

		// ---- find ----
		internal static GameObject FindGameObject(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in _objects.ToArray())
			{
				if (g._destroyed || g._name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				// match the path upward from the object
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 1; i >= 0; i--)
				{
					if (t == null || t._gameObject._name != parts[i]) { ok = false; break; }
					t = t._parent;
				}
				if (ok && rootOnly && t != null) ok = false;
				if (ok) return g;
			}
			return null;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in _objects.ToArray())
			{
				if (g._destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) return g;
				foreach (Component c in g._components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		internal static List<Object> FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in _objects.ToArray())
			{
				if (g._destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g._components)
					if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		// ---- main thread queue ----
		internal static void RunOnMainThread(Action a)
		{
			if (a == null) return;
			lock (_mainThreadLock) _mainThread.Add(a);
		}

		static void RunQueued()
		{
			Action[] actions;
			lock (_mainThreadLock)
			{
				actions = _mainThread.ToArray();
				_mainThread.Clear();
			}
			foreach (Action a in actions) Guard(a);
		}

		// ---- the frame ----
		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { LogException(e); }
		}

		static MonoBehaviour[] LiveBehaviours()
		{
			if (_compactBehaviours)
			{
				_behaviours.RemoveAll(b => b._destroyed);
				_compactBehaviours = false;
			}
			return _behaviours.ToArray();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b._destroyed && b._enabled && b._awoken && b._gameObject.activeInHierarchy;
		}

		// work outside the frame loop that the game waits for (a request on the network); while any is in flight,
		// frames keep real time, one step each, as on the device, so that its answers and the game's time-outs meet
		static int _outside;
		static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
		static double _lastFrame;

		internal static void Outside(int change) { System.Threading.Interlocked.Add(ref _outside, change); }

		internal static void Frame()
		{
			// With no outside work in flight, frames are not paced at all and run back to back,
			// unlike Unity, where frames follow the device's clock.
			if (System.Threading.Volatile.Read(ref _outside) > 0)
			{
				double wait = _lastFrame + Time.Step - _clock.Elapsed.TotalSeconds;
				if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			_lastFrame = _clock.Elapsed.TotalSeconds;
			RunQueued();
			Time.Advance();

			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b._started || !Runs(b)) continue;
				b._started = true;
				object r = Messages.CallLifecycle(b, "Start");
				System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
				if (e != null && !b._destroyed) Coroutines.Start(b, e);
			}

			while (Time.NextFixedStep())
			{
				foreach (MonoBehaviour b in LiveBehaviours())
					if (b._started && Runs(b)) Messages.CallLifecycle(b, "FixedUpdate");
				Coroutines.Resume(Coroutines.Wait.Fixed);
				Physics2D.Step();
				Time.EndFixedStep();
			}

			foreach (MonoBehaviour b in LiveBehaviours())
				if (b._started && Runs(b)) Messages.CallLifecycle(b, "Update");

			Coroutines.Resume(Coroutines.Wait.Frame);
			Invokes.Run();
			Guard(Animator.StepEvents);

			foreach (MonoBehaviour b in LiveBehaviours())
				if (b._started && Runs(b)) Messages.CallLifecycle(b, "LateUpdate");

			Coroutines.Resume(Coroutines.Wait.EndOfFrame);

			EndOfFrameDestroy();
			SceneLoader.EndOfFrame();
			PlayerPrefs.Flush();
		}

		static void EndOfFrameDestroy()
		{
			for (int i = _delayedDestroy.Count - 1; i >= 0; i--)
			{
				if (_delayedDestroy[i].Value <= Time.time)
				{
					if (!_pendingDestroy.Contains(_delayedDestroy[i].Key)) _pendingDestroy.Add(_delayedDestroy[i].Key);
					_delayedDestroy.RemoveAt(i);
				}
			}
			while (_pendingDestroy.Count > 0)
			{
				Object[] list = _pendingDestroy.ToArray();
				_pendingDestroy.Clear();
				foreach (Object o in list) Guard(() => DestroyNow(o));
			}
		}

		internal static void DestroyScene()
		{
			foreach (GameObject g in Roots())
				if (!g._keepOnLoad && !g._destroyed) Guard(() => DestroyGameObject(g));
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in LiveBehaviours())
				if (!b._destroyed) Messages.CallLifecycle(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// ---- logging ----
		internal static void WriteLine(string line)
		{
			lock (_mainThreadLock)
			{
				Out.WriteLine(line);
				Out.Flush();
			}
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			WriteLine("[Exception] " + e.GetType().FullName + ": " + e.Message);
			if (e.StackTrace == null) return;
			string[] lines = e.StackTrace.Split('\n');
			// At most four stack frames are printed, skipping reflection and engine frames, while
			// Unity logs the full trace.
			for (int i = 0, n = 0; i < lines.Length && n < 4; i++)
			{
				string l = lines[i].TrimEnd('\r');
				string t = l.Trim();
				if (t.Length == 0 || t.StartsWith("at System.Reflection.") || t.StartsWith("at System.RuntimeMethodHandle.") || t.StartsWith("at UnityEngine.")) continue;
				WriteLine("  " + l.Trim());
				n++;
			}
		}
	}
}

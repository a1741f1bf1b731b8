// Stand-in for the Unity engine: script messages by name (life cycle, SendMessage), coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> _cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// the methods of that name on the type and its bases, most derived first
		internal static MethodInfo[] Find(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			lock (_cache)
			{
				if (!_cache.TryGetValue(type, out byName)) _cache[type] = byName = new Dictionary<string, MethodInfo[]>();
				MethodInfo[] r;
				if (byName.TryGetValue(name, out r)) return r;
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
				byName[name] = r = l.ToArray();
				return r;
			}
		}

		static MethodInfo FindNoArgs(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static object CallLifecycle(object target, string name)
		{
			MethodInfo m = FindNoArgs(target.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (Exception e) { Engine.LogException(e); return null; }
		}

		// call a method by name with no argument; false when there is none
		internal static bool CallByName(object target, string name)
		{
			MethodInfo m = FindNoArgs(target.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(target, null); }
			catch (Exception e) { Engine.LogException(e); }
			return true;
		}

		internal static bool TryConvert(object arg, Type to, out object result)
		{
			result = arg;
			if (arg == null) { result = to.IsValueType ? Activator.CreateInstance(to) : null; return true; }
			if (to.IsInstanceOfType(arg)) return true;
			try
			{
				if (to.IsEnum && (arg is int || arg is string)) { result = arg is string ? Enum.Parse(to, (string)arg) : Enum.ToObject(to, arg); return true; }
				if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) { result = Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture); return true; }
			}
			catch (Exception) { }
			return false;
		}

		// deliver a message to every component of the object; true if one had the method
		internal static bool Deliver(GameObject go, string name, object arg, bool hasArg)
		{
			bool any = false;
			foreach (Component c in go._components.ToArray())
			{
				if (c == null || c._destroyed) continue;
				MethodInfo[] ms = Find(c.GetType(), name);
				if (ms.Length == 0) continue;
				MethodInfo pick = null;
				object[] args = null;
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					object conv;
					if (ps.Length == 1 && TryConvert(hasArg ? arg : null, ps[0].ParameterType, out conv)) { pick = m; args = new object[] { conv }; break; }
				}
				if (pick == null || (!hasArg && FindNoArgs(c.GetType(), name) != null))
				{
					MethodInfo m0 = FindNoArgs(c.GetType(), name);
					if (m0 != null) { pick = m0; args = null; }
				}
				if (pick == null) continue;
				any = true;
				try { pick.Invoke(c, args); }
				catch (Exception e) { Engine.LogException(e); }
			}
			return any;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (go == null) return;
			// Inactive objects get the message here too; Unity sends no message to an inactive
			// object.
			bool any = Deliver(go, name, arg, hasArg);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}

	internal static class Coroutines
	{
		internal enum Wait { None, Frame, Seconds, EndOfFrame, Fixed, Coroutine, Async }

		static readonly List<Coroutine> _all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner == null || owner._gameObject == null || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c._owner = owner;
			c._stack.Push(routine);
			_all.Add(c);
			Step(c);
			return c;
		}

		static void Finish(Coroutine c)
		{
			c._done = true;
			c._waitOn = null;
			_all.Remove(c);
		}

		// run the coroutine until it yields something to wait for
		static void Step(Coroutine c)
		{
			while (!c._done)
			{
				IEnumerator top = c._stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Engine.LogException(e);
					Finish(c);
					return;
				}
				if (c._done) return;
				if (!moved)
				{
					c._stack.Pop();
					if (c._stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object cur = top.Current;
				c._frame = Time.frameCount;
				c._waitOn = null;
				if (cur == null) { c._wait = Wait.Frame; return; }
				if (cur is IEnumerator) { c._stack.Push((IEnumerator)cur); continue; }
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null) { c._wait = Wait.Seconds; c._until = Time.time + ws._seconds; return; }
				if (cur is WaitForEndOfFrame) { c._wait = Wait.EndOfFrame; return; }
				if (cur is WaitForFixedUpdate) { c._wait = Wait.Fixed; c._frame = Time._fixedCount; return; }
				Coroutine other = cur as Coroutine;
				if (other != null)
				{
					if (other._done) continue;
					c._wait = Wait.Coroutine; c._waitOn = other; return;
				}
				AsyncOperation op = cur as AsyncOperation;
				if (op != null)
				{
					if (op.isDone) continue;
					c._wait = Wait.Async; c._waitOn = op; return;
				}
				c._wait = Wait.Frame;
				return;
			}
		}

		static bool Ready(Coroutine c, Wait phase)
		{
			switch (c._wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > c._frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > c._frame && Time.time >= c._until;
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				case Wait.Fixed: return phase == Wait.Fixed && Time._fixedCount > c._frame;
				case Wait.Coroutine: return phase == Wait.Frame && ((Coroutine)c._waitOn)._done;
				case Wait.Async: return phase == Wait.Frame && ((AsyncOperation)c._waitOn).isDone;
			}
			return false;
		}

		internal static void Resume(Wait phase)
		{
			foreach (Coroutine c in _all.ToArray())
			{
				if (c._done) continue;
				// Only destruction ends a coroutine here; Unity also stops a behaviour's
				// coroutines when its object is deactivated.
				if (c._owner._destroyed) { Finish(c); continue; }
				if (Ready(c, phase)) Step(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in _all.ToArray())
				if (c._owner == (object)owner) Finish(c);
		}
	}

	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public bool Cancelled;
		}

		static readonly List<Entry> _all = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float delay)
		{
			_all.Add(new Entry { Owner = owner, Method = method, Due = Time.time + Math.Max(0f, delay) });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Entry e in _all.ToArray())
				if (e.Owner == (object)owner && e.Method == method) { e.Cancelled = true; _all.Remove(e); }
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (Entry e in _all)
				if (e.Owner == (object)owner && e.Method == method) return true;
			return false;
		}

		internal static void Run()
		{
			foreach (Entry e in _all.ToArray())
			{
				if (e.Cancelled) continue;
				if (e.Owner._destroyed) { _all.Remove(e); continue; }
				if (e.Due > Time.time) continue;
				_all.Remove(e);
				if (!Messages.CallByName(e.Owner, e.Method))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
			}
		}
	}
}

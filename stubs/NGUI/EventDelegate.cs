// Replaces the NGUI UI kit: EventDelegate (a callback, or a target component + method name with bound parameters).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>A value passed to the target method: a fixed value, an object, or a field/property read from an object at call time.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		[NonSerialized] object mValue;
		[NonSerialized] bool mHasValue;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }

		public object value
		{
			get
			{
				if (mHasValue) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = obj.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo fi = t.GetField(this.field, flags | BindingFlags.DeclaredOnly);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(this.field, flags | BindingFlags.DeclaredOnly);
					if (pi != null && pi.CanRead && pi.GetIndexParameters().Length == 0) return pi.GetValue(obj, null);
				}
				return null;
			}
			set { mValue = value; mHasValue = true; }
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;

	public bool oneShot = false;

	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] bool mResolved;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mCachedCallback = null; mResolved = false; mParameters = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mCachedCallback = null; mResolved = false; mParameters = null; }
	}

	/// <summary>One entry per parameter of the target method (created when the method is resolved).</summary>
	public Parameter[] parameters
	{
		get
		{
			Resolve();
			return mParameters;
		}
	}

	public bool isValid
	{
		get
		{
			if (mCachedCallback != null) return true;
			return mTarget != null && !string.IsNullOrEmpty(mMethodName);
		}
	}

	void Set(Callback call)
	{
		mCachedCallback = call;
		mResolved = false;
		mParameters = null;
		if (call != null)
		{
			mTarget = call.Target as MonoBehaviour;
			mMethodName = call.Method.Name;
		}
		else
		{
			mTarget = null;
			mMethodName = null;
		}
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCachedCallback = null;
		mTarget = target;
		mMethodName = methodName;
		mResolved = false;
		mParameters = null;
		Resolve();
	}

	void Resolve()
	{
		if (mResolved) return;
		mResolved = true;
		mMethod = null;
		if (mCachedCallback != null)
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo mi in t.GetMethods(flags))
			{
				if (mi.Name != mMethodName) continue;
				if (mMethod == null || mi.GetParameters().Length < mMethod.GetParameters().Length) mMethod = mi;
			}
		}
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		ParameterInfo[] info = mMethod.GetParameters();
		if (mMethod.ReturnType == typeof(void) && info.Length == 0)
		{
			mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mMethod.IsStatic ? null : mTarget, mMethod);
		}
		Parameter[] old = mParameters;
		mParameters = new Parameter[info.Length];
		for (int i = 0; i < info.Length; i++)
		{
			mParameters[i] = old != null && i < old.Length && old[i] != null ? old[i] : new Parameter();
		}
	}

	/// <summary>Calls the delegate. Returns false when there is nothing to call.</summary>
	public bool Execute()
	{
		Resolve();
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mMethod == null || mTarget == null) return false;
		object[] args = null;
		if (mParameters != null && mParameters.Length > 0)
		{
			ParameterInfo[] info = mMethod.GetParameters();
			args = new object[info.Length];
			for (int i = 0; i < info.Length; i++)
			{
				object v = i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
				Type want = info[i].ParameterType;
				if (v == null && want.IsValueType) v = Activator.CreateInstance(want);
				else if (v != null && !want.IsInstanceOfType(v) && v is IConvertible && typeof(IConvertible).IsAssignableFrom(want))
					v = Convert.ChangeType(v, want);
				args[i] = v;
			}
		}
		try
		{
			mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (ReferenceEquals(obj, this)) return true;
		Callback cb = obj as Callback;
		if (cb != null)
		{
			if (mCachedCallback != null) return mCachedCallback.Equals(cb);
			return mTarget == cb.Target as MonoBehaviour && mMethodName == cb.Method.Name;
		}
		EventDelegate d = obj as EventDelegate;
		if (d != null)
		{
			if (mCachedCallback != null && d.mCachedCallback != null) return mCachedCallback.Equals(d.mCachedCallback);
			if (mCachedCallback != null || d.mCachedCallback != null)
			{
				// A lambda and a named method never match; a method given as callback matches the same target + name.
				Callback c = mCachedCallback ?? d.mCachedCallback;
				if (!(c.Target is MonoBehaviour)) return false;
			}
			return mTarget == d.mTarget && mMethodName == d.mMethodName && mTarget != null;
		}
		return false;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public override string ToString()
	{
		if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
		return mCachedCallback != null ? mCachedCallback.Method.Name : "[delegate]";
	}

	// ---- list helpers ----

	/// <summary>Runs every delegate of the list; one-shot delegates are removed after their call.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue; // the list was changed by the call
			if (del != null && del.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		if (ev.oneShot != oneShot)
		{
			EventDelegate copy = ev.mCachedCallback != null ? new EventDelegate(ev.mCachedCallback) : new EventDelegate(ev.target, ev.methodName);
			copy.mParameters = ev.mParameters;
			copy.oneShot = oneShot;
			ev = copy;
		}
		list.Add(ev);
	}
}

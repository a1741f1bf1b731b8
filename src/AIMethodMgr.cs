/*
 * Runs AI helper methods by reflection. Each Run method gets one shared instance per helper type,
 * re-initialised with the init parameters, and looks up a method by name. That MethodInfo is
 * cached per type, and it is invoked with the method parameters. The method name is the enum
 * member name for an integer index, or a fixed name for the variable lookup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class AIMethodMgr {
	static AIMethodMgr _instance;
	static object _lockObj = new object ();

	/// <summary>
	/// Maps each helper type to its methods, keyed by method name.
	/// </summary>
	public Dictionary<Type, Dictionary<string, MethodInfo>> _methodInfoDic = new Dictionary<Type, Dictionary<string, MethodInfo>> ();
	/// <summary>
	/// Holds one helper instance per type; later calls reuse it.
	/// </summary>
	public Dictionary<Type, RelectionInit> _objDic = new Dictionary<Type, RelectionInit> ();
	string _strGetVar = "GetAIVar";
	AIMethodMgr () {
	}

	public static AIMethodMgr Instance {
		get {
			if (_instance == null) {
				_instance = new AIMethodMgr ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Returns the cached MethodInfo if present, otherwise resolves and caches it. A null result is
	/// not cached, so an unmatched name is looked up again on every call.
	/// </summary>
	MethodInfo _getMethod<T> (string methodName, BindingFlags bind = (BindingFlags.Instance | BindingFlags.NonPublic)) where T : class, RelectionInit, new() {
		Type t = typeof(T);
		if (_methodInfoDic.ContainsKey (t) && _methodInfoDic [t].ContainsKey (methodName)) {
			return _methodInfoDic [t] [methodName];
		}
		MethodInfo method = t.GetMethod (methodName, bind);
		if (method != null) {
			if (_methodInfoDic.ContainsKey (t)) {
				if (!_methodInfoDic [t].ContainsKey (methodName)) {
					_methodInfoDic [t].Add (methodName, method);
				}
			} else {
				_methodInfoDic.Add (t, new Dictionary<string, MethodInfo> ());
				_methodInfoDic [t].Add (methodName, method);
			}
		}
		return method;
	}

	object _getObject<T >(object[] parameters) where T : class, RelectionInit, new() {
		Type t = typeof(T);
		if (_objDic.ContainsKey (t)) {
			// Returns whatever Init returns for the stored instance. The first call below instead
			// returns the new instance itself and ignores Init's result.
			return _objDic [t].Init (parameters);
		} else {
			T obj = Activator.CreateInstance<T>();
			_objDic.Add (t, obj);
			obj.Init (parameters);
			return obj;
		}
	}


	public object RunAIGetTargetMethod(int methodIndex,object[] initParameters ,  object[] methodParames, BindingFlags bind = (BindingFlags.Instance | BindingFlags.NonPublic)) {
		object obj = null;
			object aiObj = _getObject<AIGetTargetMethod> (initParameters);
			// The index is cast to the enum and its member name is used. An index with no matching
			// member yields its digits as text.
			MethodInfo method = _getMethod<AIGetTargetMethod> (((AIGetTargetType)methodIndex).ToString (), bind);
			obj =  method.Invoke (aiObj, methodParames);
		return obj;
	}

	public object RunAIVarMethod(object[] initParameters ,  object[] methodParames, BindingFlags bind = (BindingFlags.Instance | BindingFlags.NonPublic)){
		object obj=null;
			object aiObj = _getObject<AIVarMethod> (initParameters);
			// Uses the fixed name in _strGetVar instead of an index-derived name.
			MethodInfo method = _getMethod<AIVarMethod> (_strGetVar, bind);
			obj = method.Invoke (aiObj, methodParames);
		return obj;
	}

	public object RunAIGetMethod(int methodIndex,object[] initParameters ,  object[] methodParames, BindingFlags bind = (BindingFlags.Instance | BindingFlags.NonPublic)) {
		object obj=null;
			object aiObj = _getObject<AIGetMethod> (initParameters);
			MethodInfo method = _getMethod<AIGetMethod> (((AIGetValueType)methodIndex).ToString (), bind);
			obj =  method.Invoke (aiObj, methodParames);
		return obj;
	}

}

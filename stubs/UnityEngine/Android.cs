// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject/AndroidJavaClass) answered by the stand-in device in stubs/AndroidActivity.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args) { _className = className; }

		internal string ClassName { get { return _className; } }

		// the answer of the Java side: method or field name, the type the caller asks for, the arguments
		internal virtual object Answer(string name, Type returnType, object[] args) { return null; }

		internal static T As<T>(object value)
		{
			if (value is T) return (T)value;
			if (value == null) return default(T);
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Answer(methodName, typeof(void), args ?? new object[0]); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Answer(methodName, typeof(T), args ?? new object[0])); }
		public T Get<T>(string fieldName) { return As<T>(Answer(fieldName, typeof(T), new object[0])); }
		public T GetStatic<T>(string fieldName) { return As<T>(Answer(fieldName, typeof(T), new object[0])); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		internal override object Answer(string name, Type returnType, object[] args)
		{
			if (ClassName == "com.unity3d.player.UnityPlayer" && name == "currentActivity") return Android.StandInActivity.Current;
			return null;
		}
	}
}

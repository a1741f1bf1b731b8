// Stand-in for the Unity engine: PlayerPrefs kept as JSON in <persistentDataPath>/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object _lock = new object();
		static Dictionary<string, object> _values;
		static bool _dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// each value keeps its kind: int (long in the file), float (double) or string
		static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				string f = FilePath;
				if (File.Exists(f))
				{
					try
					{
						JObject o = JObject.Parse(File.ReadAllText(f));
						foreach (KeyValuePair<string, JToken> kv in o)
						{
							switch (kv.Value.Type)
							{
								case JTokenType.Integer: _values[kv.Key] = (int)(long)kv.Value; break;
								case JTokenType.Float: _values[kv.Key] = (float)(double)kv.Value; break;
								default: _values[kv.Key] = (string)kv.Value; break;
							}
						}
					}
					catch (Exception e)
					{
						Debug.LogError("PlayerPrefs: cannot read " + f + ": " + e.Message);
					}
				}
				return _values;
			}
		}

		static void Set(string key, object value)
		{
			lock (_lock)
			{
				Values[key] = value;
				_dirty = true;
			}
		}

		static bool TryGet<T>(string key, out T value)
		{
			lock (_lock)
			{
				object o;
				if (key != null && Values.TryGetValue(key, out o) && o is T) { value = (T)o; return true; }
			}
			value = default(T);
			return false;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue) { int v; return TryGet(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return TryGet(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { string v; return TryGet(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key)
		{
			lock (_lock) return key != null && Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (_lock) { if (key != null && Values.Remove(key)) _dirty = true; }
		}

		public static void DeleteAll()
		{
			lock (_lock) { Values.Clear(); _dirty = true; }
		}

		public static void Save()
		{
			lock (_lock)
			{
				if (_values == null) return;
				JObject o = new JObject();
				foreach (KeyValuePair<string, object> kv in _values) o[kv.Key] = JToken.FromObject(kv.Value);
				string f = FilePath;
				string tmp = f + ".tmp";
				File.WriteAllText(tmp, o.ToString(Formatting.Indented));
				File.Move(tmp, f, true);
				_dirty = false;
			}
		}

		// written at the end of each frame in which something changed
		internal static void Flush()
		{
			if (_dirty) Save();
		}
	}
}

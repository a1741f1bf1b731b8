// Stand-in for the Unity engine: the text host (scenes, frames, and the commands that stand in for the touch screen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string _resourcesPath;

		public static string ResourcesPath
		{
			get { return _resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { _resourcesPath = value; }
		}

		public static void RegisterScene(string name, Action createStartObjects) { SceneLoader.Register(name, createStartObjects); }

		// a scene object at Root/Child/..., with the components added and filled as a wired scene has them
		public static GameObject CreateObject(string path, params Type[] components)
		{
			Engine.BeginDeferWake();
			try
			{
				GameObject go = null;
				foreach (string part in path.Split('/'))
				{
					if (part.Length == 0) continue;
					GameObject next = null;
					if (go == null)
					{
						foreach (GameObject r in Engine.Roots())
							if (r._name == part) { next = r; break; }
					}
					else
					{
						foreach (Transform c in go.transform._children)
							if (c._gameObject._name == part) { next = c._gameObject; break; }
					}
					if (next == null)
					{
						next = new GameObject(part);
						if (go != null) next.transform.SetParent(go.transform, false);
					}
					go = next;
				}
				if (go == null) throw new ArgumentException("empty path");
				if (components != null)
					foreach (Type t in components)
						if (go.GetComponentNoAdd(t) == null) Engine.AddComponent(go, t, true, 0);
				return go;
			}
			finally
			{
				Engine.EndDeferWake();
			}
		}

		public static void Start(string firstScene) { SceneLoader.LoadNow(firstScene); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
		}

		public static void RunSeconds(float seconds)
		{
			float end = Time.unscaledTime + seconds - 1e-4f;
			while (Time.unscaledTime < end && !Engine.QuitRequested) Engine.Frame();
		}

		public static void RunOnMainThread(Action a) { Engine.RunOnMainThread(a); }

		// a request on the network begins / has its answer: while one is in flight, frames keep real time
		public static void OutsideWorkBegins() { Engine.Outside(1); }
		public static void OutsideWorkEnds() { Engine.Outside(-1); }

		public static void Run(TextReader commands, TextWriter output)
		{
			Engine.Out = output;
			Engine.QuitRequested = false;
			string line;
			while (!Engine.QuitRequested && (line = commands.ReadLine()) != null)
			{
				string l = line.Trim();
				if (l.Length == 0 || l.StartsWith("#")) continue;
				output.WriteLine("> " + l);
				output.Flush();
				if (!Execute(l, output)) break;
			}
			Engine.Guard(Engine.Quit);
			output.Flush();
		}

		public static bool Execute(string commandLine, TextWriter output)
		{
			Engine.Out = output;
			string rest;
			string cmd = Token(commandLine.Trim(), out rest);
			try
			{
				switch (cmd)
				{
					case "quit":
						Engine.QuitRequested = true;
						return false;
					case "frames":
						{
							int n;
							if (!int.TryParse(rest.Trim(), out n)) { output.WriteLine("usage: frames N"); break; }
							RunFrames(n);
							break;
						}
					case "wait":
					case "live":
						{
							// live: as wait, but each frame takes its 1/30 s, as on the device: a player waiting for what another player or the server sends
							float s;
							if (!float.TryParse(rest.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) { output.WriteLine("usage: " + cmd + " SECONDS"); break; }
							bool live = cmd == "live";
							if (live) Engine.Outside(1);
							try { RunSeconds(s); }
							finally { if (live) Engine.Outside(-1); }
							break;
						}
					case "screen":
						PrintScreen(output);
						break;
					case "click":
						{
							string path = Unquote(rest.Trim());
							GameObject go = Find(path, output);
							if (go == null) break;
							// The press and click are sent straight to the named object by
							// message, with no raycast or collider check, so an object covered by
							// another still receives them.
							go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
							go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
							go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
							Engine.Frame();
							break;
						}
					case "send":
						{
							string r2, r3;
							string path = Token(rest, out r2);
							string method = Token(r2, out r3);
							string arg = Unquote(r3.Trim());
							if (method.Length == 0) { output.WriteLine("usage: send PATH METHOD [ARG]"); break; }
							GameObject go = Find(path, output);
							if (go == null) break;
							int i;
							if (arg.Length == 0) go.SendMessage(method);
							else if (int.TryParse(arg, out i)) go.SendMessage(method, i);
							else go.SendMessage(method, arg);
							Engine.Frame();
							break;
						}
					case "axis":
						{
							// an input axis held at a value (-1..1) until set again, as a stick or arrow keys hold it
							string r2;
							string axisName = Token(rest, out r2);
							float v;
							if (axisName.Length == 0 || !float.TryParse(r2.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)) { output.WriteLine("usage: axis NAME VALUE"); break; }
							Input._axes[axisName] = Mathf.Clamp(v, -1f, 1f);
							break;
						}
					case "drag":
						{
							// a finger put down at (X1, Y1) in screen pixels, moved evenly to (X2, Y2) over SECONDS, then lifted there
							string[] a = rest.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
							float[] v = new float[5];
							bool parsed = a.Length == 5;
							for (int k = 0; parsed && k < 5; k++) parsed = float.TryParse(a[k], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v[k]);
							if (!parsed) { output.WriteLine("usage: drag X1 Y1 X2 Y2 SECONDS"); break; }
							int n = Math.Max(1, (int)Math.Round(v[4] / Time.Step));
							// Every frame between Began and Ended reports Moved, even when the two
							// points are equal, while a device reports Stationary for a finger
							// that has not moved.
							for (int k = 0; k <= n + 1 && !Engine.QuitRequested; k++)
							{
								float t = (float)Math.Min(k, n) / n;
								Vector2 at = new Vector2(v[0] + (v[2] - v[0]) * t, v[1] + (v[3] - v[1]) * t);
								Input.mousePosition = at;
								Input._touches = new[] { new Touch { position = at, phase = k == 0 ? TouchPhase.Began : k == n + 1 ? TouchPhase.Ended : TouchPhase.Moved } };
								Engine.Frame();
							}
							Input._touches = new Touch[0];
							break;
						}
					case "type":
						{
							string r2;
							string path = Token(rest, out r2);
							string text = Unquote(r2.Trim());
							GameObject go = Find(path, output);
							if (go == null) break;
							if (!SetText(go, text)) output.WriteLine("no text input: " + path);
							Engine.Frame();
							break;
						}
					default:
						output.WriteLine("unknown command");
						break;
				}
			}
			catch (Exception e)
			{
				Engine.LogException(e);
			}
			output.Flush();
			return !Engine.QuitRequested;
		}

		// ---- command helpers ----
		static string Token(string s, out string rest)
		{
			s = s.TrimStart();
			if (s.StartsWith("\""))
			{
				int end = s.IndexOf('"', 1);
				if (end > 0) { rest = s.Substring(end + 1); return s.Substring(1, end - 1); }
			}
			int i = 0;
			while (i < s.Length && !char.IsWhiteSpace(s[i])) i++;
			rest = s.Substring(i);
			return s.Substring(0, i);
		}

		static string Unquote(string s)
		{
			return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
		}

		static GameObject Find(string path, TextWriter output)
		{
			GameObject go = path.Contains("#") ? FindNth(path) : GameObject.Find(path);
			if (go == null) output.WriteLine("not found: " + path);
			return go;
		}

		// a path whose segment Name#N means the N-th (from 0) active object of that name there, as listed by screen
		static GameObject FindNth(string path)
		{
			List<GameObject> level = Engine.Roots();
			GameObject go = null;
			foreach (string part in path.Trim('/').Split('/'))
			{
				int hash = part.LastIndexOf('#'), n = 0;
				string name = hash >= 0 && int.TryParse(part.Substring(hash + 1), out n) ? part.Substring(0, hash) : part;
				go = null;
				foreach (GameObject g in level)
					if (g._name == name && g.activeInHierarchy && n-- == 0) { go = g; break; }
				if (go == null) return null;
				level = new List<GameObject>();
				foreach (Transform c in go.transform._children) level.Add(c._gameObject);
			}
			return go;
		}

		static PropertyInfo StringProperty(Type t, string name, bool writable)
		{
			PropertyInfo p = null;
			try { p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public); }
			catch (AmbiguousMatchException) { return null; }
			if (p == null || p.PropertyType != typeof(string) || p.GetIndexParameters().Length > 0) return null;
			if (writable ? !p.CanWrite || p.SetMethod == null || !p.SetMethod.IsPublic : !p.CanRead || p.GetMethod == null) return null;
			return p;
		}

		/// <summary>
		/// The text is assigned in one step to the first writable public string value or text
		/// property found, with no keyboard or per-character input as on a device.
		/// </summary>
		static bool SetText(GameObject go, string text)
		{
			foreach (string prop in new[] { "value", "text" })
			{
				foreach (Component c in go._components.ToArray())
				{
					PropertyInfo p = StringProperty(c.GetType(), prop, true);
					if (p == null) continue;
					try { p.SetValue(c, text); }
					catch (Exception e) { Engine.LogException(e); }
					return true;
				}
			}
			return false;
		}

		static void PrintScreen(TextWriter output)
		{
			foreach (GameObject root in Engine.Roots())
				if (root.activeInHierarchy) PrintTree(root, 0, output);
		}

		static void PrintTree(GameObject go, int depth, TextWriter output)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(' ', depth * 2).Append(go._name);
			foreach (Component c in go._components.ToArray())
			{
				if (c is Transform) continue;
				PropertyInfo p = StringProperty(c.GetType(), "value", false) ?? StringProperty(c.GetType(), "text", false);
				if (p == null) continue;
				string s;
				try { s = (string)p.GetValue(c); }
				catch (Exception) { continue; }
				if (string.IsNullOrEmpty(s)) continue;
				sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
			}
			output.WriteLine(sb.ToString());
			foreach (Transform ch in go.transform._children.ToArray())
				if (ch._gameObject._activeSelf) PrintTree(ch._gameObject, depth + 1, output);
		}
	}
}

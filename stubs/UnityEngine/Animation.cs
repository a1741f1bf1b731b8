// Stand-in for the Unity engine: Animator, Animation and ParticleSystem; they hold the state set on them (clips last the placeholder
// length, or the length and events the Animator's controller data gives a state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

	public struct AnimatorStateInfo
	{
		internal string _name;

		public bool IsName(string name)
		{
			if (_name == null || name == null) return false;
			return _name == name || name.EndsWith("." + _name);
		}
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip _clip;
		public AnimationClip clip { get { return _clip; } }
	}

	public class Animator : Behaviour
	{
		sealed class LayerState
		{
			public string Name;
			public float Start;
			public float Offset;
			public AnimationClip Clip;
			public float Fired; // clip time up to which the events went
		}

		[NonSerialized] readonly Dictionary<int, LayerState> _layers = new Dictionary<int, LayerState>();
		float _speed = 1f;
		// the controller the prefab wires: each state's clip with its length and events
		internal RuntimeAnimatorController m_Controller;
		// animators with a playing clip that has events, stepped once a frame after Update
		static readonly List<Animator> _withEvents = new List<Animator>();
		public AnimatorUpdateMode updateMode { get; set; }

		public float speed
		{
			get { return _speed; }
			set
			{
				// keep the played fraction when the speed changes
				foreach (LayerState s in _layers.Values) { s.Offset = Normalized(s); s.Start = Now(); }
				_speed = value;
			}
		}

		public int layerCount
		{
			get
			{
				// Counts from the layers Play has used (highest index plus one, so 1 before any
				// play), unlike Unity, which reports the number of layers in the controller.
				int max = 0;
				foreach (int l in _layers.Keys) max = Math.Max(max, l);
				return max + 1;
			}
		}

		float Now() { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; }

		float Normalized(LayerState s) { return s.Offset + (Now() - s.Start) * _speed / s.Clip.length; }

		// an enabled animator starts over in its controller's default state
		internal override void EngineEnable() { if (m_Controller != null && m_Controller._default != null) Play(m_Controller._default, 0, 0f); }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		/// <summary>
		/// Treats the hash's decimal digits as the state name, so it finds a state only if one is
		/// named that way, unlike Unity, which looks the state up by its name hash.
		/// </summary>
		public void Play(int stateNameHash) { Play(stateNameHash.ToString(), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			LayerState s;
			if (!_layers.TryGetValue(layer, out s) || s.Name != stateName || !float.IsNegativeInfinity(normalizedTime))
			{
				s = new LayerState { Name = stateName, Start = Now(), Offset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
				AnimationClip clip;
				// A state the controller lacks still plays, on a placeholder clip with no events.
				// Unity instead warns that the state could not be found and leaves the layer as it
				// was.
				if (m_Controller != null && m_Controller._clips.TryGetValue(stateName, out clip)) s.Clip = clip;
				else
				{
					s.Clip = new AnimationClip();
					s.Clip._name = stateName;
				}
				s.Fired = s.Offset * s.Clip.length;
				_layers[layer] = s;
				if ((s.Clip._events.Count > 0 || s.Clip._next != null) && !_withEvents.Contains(this)) _withEvents.Add(this);
			}
		}

		// the events of each layer's clip whose time has come since the last step go, as Unity sends them, to the
		// scripts on the animator's object; a clip plays once, then the state it exits to (if any) plays
		internal static void StepEvents()
		{
			foreach (Animator a in _withEvents.ToArray())
			{
				if (a._destroyed) { _withEvents.Remove(a); continue; }
				if (!a.isActiveAndEnabled) continue;
				bool pending = false;
				foreach (KeyValuePair<int, LayerState> kv in new List<KeyValuePair<int, LayerState>>(a._layers))
				{
					LayerState s = kv.Value;
					float t = a.Normalized(s) * s.Clip.length;
					foreach (AnimationClip.Event e in s.Clip._events)
					{
						if (e.Time <= s.Fired || e.Time > t) continue;
						if (a._destroyed || !a._layers.TryGetValue(kv.Key, out LayerState now) || now != s) break;
						Messages.Send(a._gameObject, e.Function, e.Parameter, e.Parameter != null, SendMessageOptions.DontRequireReceiver);
					}
					s.Fired = Math.Max(s.Fired, t);
					foreach (AnimationClip.Event e in s.Clip._events)
						if (e.Time > s.Fired) pending = true;
					if (s.Clip._next != null)
					{
						if (t < s.Clip.length) pending = true;
						else if (!a._destroyed && a._layers.TryGetValue(kv.Key, out LayerState still) && still == s)
						{
							a.Play(s.Clip._next, kv.Key);
							pending = true;
						}
					}
				}
				if (!pending) _withEvents.Remove(a);
			}
		}

		/// <summary>
		/// Switches at once with no blend, ignoring transitionDuration, unlike Unity, which fades
		/// between the states over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s;
			if (!_layers.TryGetValue(layerIndex, out s)) return new AnimatorStateInfo();
			return new AnimatorStateInfo { _name = s.Name };
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			LayerState s;
			if (!_layers.TryGetValue(layerIndex, out s)) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { _clip = s.Clip } };
		}

		/// <summary>
		/// Both do nothing in this stub.
		/// </summary>
		public void StopPlayback() { }
		public void StopRecording() { }
	}

	// Resources/<path>.controller.json: {"State": {"length": seconds, "events": [{"time": t, "function": "Name", "int"|"float"|"string": value}],
	// "next": "State it exits to when the clip ends", "default": true for the state an enabled animator starts in}}
	public class RuntimeAnimatorController : Object
	{
		[NonSerialized] internal readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] internal string _default;

		internal static RuntimeAnimatorController Load(string path, string name)
		{
			string f = System.IO.Path.Combine(EngineHost.ResourcesPath, path + ".controller.json");
			if (!System.IO.File.Exists(f)) return null;
			RuntimeAnimatorController c = new RuntimeAnimatorController();
			c._name = name;
			foreach (var state in Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(f)).Properties())
			{
				AnimationClip clip = new AnimationClip();
				clip._name = state.Name;
				Newtonsoft.Json.Linq.JObject data = (Newtonsoft.Json.Linq.JObject)state.Value;
				if (data["length"] != null) clip._length = (float)data["length"];
				foreach (Newtonsoft.Json.Linq.JObject e in (data["events"] as Newtonsoft.Json.Linq.JArray) ?? new Newtonsoft.Json.Linq.JArray())
				{
					object parameter = e["int"] != null ? (int)e["int"] : e["float"] != null ? (float)e["float"] : e["string"] != null ? (string)e["string"] : null;
					clip._events.Add(new AnimationClip.Event { Time = (float)e["time"], Function = (string)e["function"], Parameter = parameter });
				}
				clip._events.Sort((x, y) => x.Time.CompareTo(y.Time));
				clip._next = (string)data["next"];
				if ((bool?)data["default"] == true) c._default = state.Name;
				c._clips[state.Name] = clip;
			}
			return c;
		}
	}

	public class AnimationState
	{
		internal AnimationClip _clip;
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	// legacy Animation: plays one clip at a time
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		[NonSerialized] Dictionary<string, AnimationState> _states;
		[NonSerialized] AnimationState _playing;
		[NonSerialized] float _playStart;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states == null) _states = new Dictionary<string, AnimationState>();
				if (clip != null && !_states.ContainsKey(clip.name)) _states[clip.name] = new AnimationState { _clip = clip };
				return _states;
			}
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			States[newName] = new AnimationState { _clip = clip };
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s._clip : null;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			_playing = s;
			_playStart = Time.time;
			return true;
		}

		public bool isPlaying
		{
			get
			{
				if (_playing == null || !enabled) return false;
				WrapMode w = _playing.wrapMode != WrapMode.Default ? _playing.wrapMode : wrapMode != WrapMode.Default ? wrapMode : _playing._clip.wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return (Time.time - _playStart) * _playing.speed < _playing._clip.length;
			}
		}

		internal override void EngineAwake() { if (clip != null) Play(); }

		public void Stop() { _playing = null; }

		public System.Collections.IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		[NonSerialized] bool _playing, _paused;
		[NonSerialized] float _start = float.NaN;
		[NonSerialized] float _simulated;

		public float time { get { return float.IsNaN(_start) ? _simulated : _simulated + (Time.time - _start); } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			if (!_playing || _paused) { _start = Time.time; if (!_paused) _simulated = 0f; }
			_playing = true;
			_paused = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
		}

		public void Stop() { Stop(true); }

		public void Stop(bool withChildren)
		{
			_playing = false;
			_paused = false;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
		}

		internal override void EngineAwake() { if (playOnAwake) Play(false); }

		public void Clear() { Clear(true); }
		/// <summary>
		/// Empty in this stub, unlike Unity, which removes the system's live particles (and, with
		/// withChildren, its children's). Here time and play state are left untouched.
		/// </summary>
		public void Clear(bool withChildren) { }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			_simulated = restart ? t : time + t;
			_start = float.NaN;
			_playing = true;
			_paused = true;
			if (withChildren) foreach (ParticleSystem p in Children()) p.Simulate(t, false, restart);
		}

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				if (p != this) yield return p;
		}
	}
}

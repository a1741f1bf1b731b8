// Stand-in for the Unity engine: AudioSource and the audio filters; they hold the values set on them and play no sound.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool bypassReverbZones { get; set; }
		[NonSerialized] bool _playing, _paused;
		[NonSerialized] float _start, _pausedAt;

		internal override void EngineAwake() { if (playOnAwake && enabled && clip != null) Play(); }

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused || !isActiveAndEnabled) return false;
				if (loop) return true;
				return (Time.unscaledTime - _start) * Math.Abs(pitch) < (clip != null ? clip.length : 0f);
			}
		}

		/// <summary>
		/// Read-only in this stub, unlike Unity, where time can also be set to seek within the
		/// clip.
		/// </summary>
		public float time
		{
			get { return !_playing ? 0f : _paused ? _pausedAt : (Time.unscaledTime - _start) * Math.Abs(pitch); }
		}

		public void Play()
		{
			if (_paused) { _start = Time.unscaledTime - _pausedAt; _paused = false; }
			else _start = Time.unscaledTime;
			_playing = true;
		}

		public void Stop() { _playing = false; _paused = false; }

		public void Pause()
		{
			if (!_playing || _paused) return;
			_pausedAt = time;
			_paused = true;
		}
	}

	/// <summary>
	/// Empty here, while Unity's filter has cutoffFrequency.
	/// </summary>
	public class AudioLowPassFilter : Behaviour { }

	public class AudioHighPassFilter : Behaviour { }
}

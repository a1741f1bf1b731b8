// Replaces the DOTween tweening library (DG.Tweening.Core): the list of live tweens and the component that plays them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	internal static class TweenManager
	{
		internal static bool initialized;
		internal static bool safeMode = true;
		internal static LogBehaviour logBehaviour = LogBehaviour.Default;

		static readonly List<Tween> _active = new List<Tween>();
		static DOTweenComponent _driver;

		internal static void EnsureDriver()
		{
			initialized = true;
			if (_driver != null) return;
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_driver = go.AddComponent<DOTweenComponent>();
		}

		internal static void Add(Tween t)
		{
			EnsureDriver();
			_active.Add(t);
		}

		// A tween put into a sequence is played by the sequence, not by the frame loop.
		internal static void Detach(Tween t)
		{
			_active.Remove(t);
		}

		internal static void Kill(Tween t, bool complete)
		{
			if (t == null || !t.active || t.sequenceParent != null) return;
			if (complete)
			{
				t.Complete();
				if (!t.active) return;
			}
			t.active = false;
			t.isPlaying = false;
			_active.Remove(t);
			Sequence s = t as Sequence;
			if (s != null) s.KillNested();
		}

		// Kills the tweens whose target is the given object; returns how many.
		internal static int KillByTarget(object target, bool complete)
		{
			int n = 0;
			Tween[] all = _active.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				Tween t = all[i];
				if (!t.active || !ReferenceEquals(t.target, target)) continue;
				Kill(t, complete);
				n++;
			}
			return n;
		}

		// Drops every tween without calling anything.
		internal static void Clear()
		{
			for (int i = 0; i < _active.Count; i++)
			{
				_active[i].active = false;
				_active[i].isPlaying = false;
			}
			_active.Clear();
		}

		internal static void Invoke(TweenCallback callback)
		{
			if (callback == null) return;
			if (!safeMode)
			{
				callback();
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Warn("an error inside a tween callback was caught: " + e);
			}
		}

		internal static void Warn(string message)
		{
			if (logBehaviour == LogBehaviour.ErrorsOnly) return;
			Debug.LogWarning("DOTween: " + message);
		}

		// One frame: every live tween advances by the frame's time (unscaled for SetUpdate(true)).
		internal static void Update()
		{
			if (_active.Count == 0) return;
			float dt = Time.deltaTime;
			float unscaledDt = Time.unscaledDeltaTime;
			Tween[] all = _active.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				Tween t = all[i];
				if (!t.active) continue;
				if (t.hasUnityTarget && (t.target as UnityEngine.Object) == null)
				{
					Kill(t, false);
					continue;
				}
				try
				{
					t.Update(t.isIndependentUpdate ? unscaledDt : dt);
				}
				catch (Exception e)
				{
					if (safeMode) Warn("a tween failed and was killed: " + e);
					else Debug.LogError("DOTween: a tween failed and was killed: " + e);
					Kill(t, false);
				}
			}
		}
	}

	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update();
		}
	}
}

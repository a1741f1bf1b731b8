// Replaces the DOTween tweening library (DG.Tweening): control of a running tween (Kill, Pause, Play, IsActive, IsPlaying).
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class TweenExtensions
	{
		// complete: jump to the end first, firing the completion callbacks.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null) return;
			TweenManager.Kill(t, complete);
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.isPlaying;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.isPlaying = false;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.isPlaying = true;
			return t;
		}
	}
}

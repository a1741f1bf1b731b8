// Replaces the DOTween tweening library (DG.Tweening): the chained settings (SetEase, SetTarget, SetDelay, SetLoops, SetUpdate, On*, From, Append).
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		// Settings only take while the tween has not started.
		static bool Open(Tween t) { return t != null && t.active && !t.startupDone; }

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active) t.easeType = ease;
			return t;
		}

		// The target that DOKill of that object finds the tween by.
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null && t.active) t.target = target;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (Open(t) && t.sequenceParent == null) t.delay = delay < 0f ? 0f : delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (Open(t) && t.sequenceParent == null) t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (Open(t) && t.sequenceParent == null)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		// true: the tween runs on real time, not slowed or stopped by Time.timeScale.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && t.active) t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onUpdate = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}

		// Plays from the given end value back to the value the target has now; the target jumps there at once.
		public static T From<T>(this T t) where T : Tweener
		{
			if (Open(t)) t.SetFrom();
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.active) s.DoAppend(t);
			return s;
		}
	}
}

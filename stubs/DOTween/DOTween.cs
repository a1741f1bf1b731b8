// Replaces the DOTween tweening library (DG.Tweening): the DOTween entry points (Init, To, ToAlpha, Sequence, Clear).
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class DOTween
	{
		// The first call (or the first tween) sets the options; later calls change nothing.
		// Tweens are never pooled here, so recycleAllByDefault has no effect.
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (TweenManager.initialized) return;
			if (useSafeMode.HasValue) TweenManager.safeMode = useSafeMode.Value;
			if (logBehaviour.HasValue) TweenManager.logBehaviour = logBehaviour.Value;
			TweenManager.EnsureDriver();
		}

		public static TweenerCore<float, float, NoOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return TweenFactory.Float(getter, setter, endValue, duration, null);
		}

		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return TweenFactory.Int(getter, setter, endValue, duration);
		}

		public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return TweenFactory.Color(getter, setter, endValue, duration, false, null);
		}

		// A tween of a value that lives nowhere: the setter gets every step from startValue to endValue.
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return TweenFactory.Float(() => startValue, setter, endValue, duration, null);
		}

		public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return TweenFactory.Color(getter, setter, new Color(0f, 0f, 0f, endValue), duration, true, null);
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		// Drops every tween at once, without calling their callbacks.
		public static void Clear(bool destroy = false)
		{
			TweenManager.Clear();
		}
	}
}

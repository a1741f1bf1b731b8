// Replaces the DOTween tweening library (DG.Tweening.Core): the easing curves, on a 0..1 time.
using System;

namespace DG.Tweening.Core
{
	internal static class EaseCurves
	{
		/// <summary>
		/// The Back overshoot is fixed at this value here; DOTween takes it from the tween, where
		/// SetEase(ease, overshoot) can change it from this same default.
		/// </summary>
		const float BackS = 1.70158f;
		const float HalfPi = (float)(Math.PI / 2);
		const float TwoPi = (float)(Math.PI * 2);

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad: return t * t;
				// Unset runs as OutQuad here; DOTween uses its default ease setting, which is
				// OutQuad unless changed.
				case Ease.Unset:
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InOutQuad: return InOut(Pow(2), t);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return Out(Pow(3), t);
				case Ease.InOutCubic: return InOut(Pow(3), t);
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: return Out(Pow(4), t);
				case Ease.InOutQuart: return InOut(Pow(4), t);
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutQuint: return Out(Pow(5), t);
				case Ease.InOutQuint: return InOut(Pow(5), t);
				case Ease.InExpo: return ExpoIn(t);
				case Ease.OutExpo: return Out(ExpoIn, t);
				case Ease.InOutExpo: return InOut(ExpoIn, t);
				case Ease.InCirc: return CircIn(t);
				case Ease.OutCirc: return Out(CircIn, t);
				case Ease.InOutCirc: return InOut(CircIn, t);
				// The elastic periods are fixed here (0.3, and 0.45 for InOut); DOTween lets
				// SetEase's period argument change them.
				case Ease.InElastic: return ElasticIn(t, 0.3f);
				case Ease.OutElastic: return 1f - ElasticIn(1f - t, 0.3f);
				case Ease.InOutElastic:
					return t < 0.5f ? 0.5f * ElasticIn(t * 2f, 0.45f) : 1f - 0.5f * ElasticIn((1f - t) * 2f, 0.45f);
				case Ease.InBack: return BackIn(t);
				case Ease.OutBack: return Out(BackIn, t);
				case Ease.InOutBack: return InOut(BackIn, t);
				case Ease.InBounce: return 1f - BounceOut(1f - t);
				case Ease.OutBounce: return BounceOut(t);
				case Ease.InOutBounce: return InOut(x => 1f - BounceOut(1f - x), t);
				// An ease not listed above runs linear here, whereas DOTween gives its other eases
				// their own curves.
				default: return t;
			}
		}

		static Func<float, float> Pow(int n) { return x => (float)Math.Pow(x, n); }

		// The mirrored curve of an "in" curve.
		static float Out(Func<float, float> inCurve, float t) { return 1f - inCurve(1f - t); }

		// First half the "in" curve, second half the "out" curve, each squeezed into half the time.
		static float InOut(Func<float, float> inCurve, float t)
		{
			return t < 0.5f ? 0.5f * inCurve(t * 2f) : 1f - 0.5f * inCurve((1f - t) * 2f);
		}

		static float ExpoIn(float t) { return (float)Math.Pow(2, 10f * (t - 1f)); }

		static float CircIn(float t) { return 1f - (float)Math.Sqrt(1f - t * t); }

		static float BackIn(float t) { return t * t * ((BackS + 1f) * t - BackS); }

		static float ElasticIn(float t, float period)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			float s = period / 4f;
			float u = t - 1f;
			return -(float)(Math.Pow(2, 10f * u) * Math.Sin((u - s) * TwoPi / period));
		}

		static float BounceOut(float t)
		{
			const float k = 7.5625f;
			const float d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}
}

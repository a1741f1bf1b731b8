// Replaces the DOTween tweening library (DG.Tweening.Core): how each kind of value is read, interpolated and written.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Core
{
	internal static class TweenFactory
	{
		static T Register<T>(T t, object target, float duration) where T : Tween
		{
			t.target = target;
			t.hasUnityTarget = target is UnityEngine.Object;
			t.duration = duration < 0f ? 0f : duration;
			TweenManager.Add(t);
			return t;
		}

		static float Lerp(float a, float b, float e) { return a + (b - a) * e; }

		// ---- float ----
		internal static TweenerCore<float, float, NoOptions> Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target)
		{
			var t = new TweenerCore<float, float, NoOptions>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.startup = c => c.startValue = c.getter();
			t.apply = (c, e) => c.setter(Lerp(c.startValue, c.endValue, e));
			t.from = c =>
			{
				float cur = c.getter();
				c.startValue = c.endValue;
				c.endValue = cur;
				c.setter(c.startValue);
			};
			return Register(t, target, duration);
		}

		// ---- int (rounded) ----
		internal static TweenerCore<int, int, NoOptions> Int(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			var t = new TweenerCore<int, int, NoOptions>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.startup = c => c.startValue = c.getter();
			t.apply = (c, e) => c.setter((int)Math.Round(Lerp(c.startValue, c.endValue, e)));
			t.from = c =>
			{
				int cur = c.getter();
				c.startValue = c.endValue;
				c.endValue = cur;
				c.setter(c.startValue);
			};
			return Register(t, null, duration);
		}

		// ---- Color (whole colour, or alpha only) ----
		internal static TweenerCore<Color, Color, ColorOptions> Color(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, bool alphaOnly, object target)
		{
			var t = new TweenerCore<Color, Color, ColorOptions>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.plugOptions.alphaOnly = alphaOnly;
			t.startup = c => c.startValue = c.getter();
			t.apply = (c, e) => c.setter(ColorAt(c, e));
			t.from = c =>
			{
				Color cur = c.getter();
				c.startValue = c.endValue;
				c.endValue = cur;
				c.setter(ColorAt(c, 0f));
			};
			return Register(t, target, duration);
		}

		static Color ColorAt(TweenerCore<Color, Color, ColorOptions> c, float e)
		{
			Color s = c.startValue, d = c.endValue;
			if (c.plugOptions.alphaOnly)
			{
				Color cur = c.getter();
				cur.a = Lerp(s.a, d.a, e);
				return cur;
			}
			return new Color(Lerp(s.r, d.r, e), Lerp(s.g, d.g, e), Lerp(s.b, d.b, e), Lerp(s.a, d.a, e));
		}

		// ---- Vector3, optionally on some axes only ----
		internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, int axisMask, bool snapping, object target)
		{
			var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
			t.getter = getter;
			t.setter = setter;
			t.endValue = endValue;
			t.plugOptions.axisMask = axisMask;
			t.plugOptions.snapping = snapping;
			t.startup = c => c.startValue = c.getter();
			t.apply = (c, e) => c.setter(VectorAt(c, c.startValue, c.endValue, e));
			t.from = c =>
			{
				Vector3 cur = c.getter();
				c.startValue = c.endValue;
				c.endValue = cur;
				c.setter(VectorAt(c, c.startValue, c.endValue, 0f));
			};
			return Register(t, target, duration);
		}

		static Vector3 VectorAt(TweenerCore<Vector3, Vector3, VectorOptions> c, Vector3 s, Vector3 d, float e)
		{
			int mask = c.plugOptions.axisMask;
			Vector3 v = mask == 0 ? Vector3.zero : c.getter();
			if (mask == 0 || (mask & 1) != 0) v.x = Lerp(s.x, d.x, e);
			if (mask == 0 || (mask & 2) != 0) v.y = Lerp(s.y, d.y, e);
			if (mask == 0 || (mask & 4) != 0) v.z = Lerp(s.z, d.z, e);
			return c.plugOptions.snapping ? Snap(v) : v;
		}

		static Vector3 Snap(Vector3 v)
		{
			return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
		}

		// ---- Euler rotation the short way: each axis turns at most 180 degrees ----
		internal static TweenerCore<Vector3, Vector3, VectorOptions> RotateFast(Transform target, Vector3 endValue, float duration)
		{
			var t = new TweenerCore<Vector3, Vector3, VectorOptions>();
			t.getter = () => target.eulerAngles;
			t.setter = v => target.rotation = Quaternion.Euler(v);
			t.endValue = endValue;
			t.startup = c =>
			{
				Vector3 s = c.getter();
				c.startValue = s;
				c.endValue = new Vector3(s.x + ShortAngle(c.endValue.x - s.x), s.y + ShortAngle(c.endValue.y - s.y), s.z + ShortAngle(c.endValue.z - s.z));
			};
			t.apply = (c, e) => c.setter(new Vector3(Lerp(c.startValue.x, c.endValue.x, e), Lerp(c.startValue.y, c.endValue.y, e), Lerp(c.startValue.z, c.endValue.z, e)));
			return Register(t, target, duration);
		}

		static float ShortAngle(float diff)
		{
			diff %= 360f;
			if (diff > 180f) diff -= 360f;
			else if (diff < -180f) diff += 360f;
			return diff;
		}

		// ---- path through points from the current position, at even speed ----
		internal static TweenerCore<Vector3, Vector3[], VectorOptions> Path(Transform target, Vector3[] waypoints, float duration, PathType pathType)
		{
			var t = new TweenerCore<Vector3, Vector3[], VectorOptions>();
			t.getter = () => target.position;
			t.setter = v => target.position = v;
			t.endValue = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
			PathCurve curve = null;
			t.startup = c =>
			{
				Vector3[] pts = new Vector3[c.endValue.Length + 1];
				pts[0] = c.getter();
				Array.Copy(c.endValue, 0, pts, 1, c.endValue.Length);
				c.startValue = pts;
				curve = new PathCurve(pts, pathType == PathType.CatmullRom);
			};
			t.apply = (c, e) => c.setter(curve.PointAt(e));
			return Register(t, target, duration);
		}

		// ---- shake: a run of random offsets around the start position, ending back on it ----
		internal static TweenerCore<Vector3, Vector3[], VectorOptions> Shake(Transform transform, object target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			var t = new TweenerCore<Vector3, Vector3[], VectorOptions>();
			t.getter = () => transform.localPosition;
			t.setter = v => transform.localPosition = v;
			t.plugOptions.snapping = snapping;
			t.startup = c =>
			{
				c.startValue = new[] { c.getter() };
				c.endValue = ShakeOffsets(duration, strength, vibrato, randomness, fadeOut);
			};
			t.apply = (c, e) =>
			{
				Vector3[] offs = c.endValue;
				float f = Mathf.Clamp01(e) * offs.Length;
				int i = Math.Min((int)f, offs.Length - 1);
				Vector3 a = i == 0 ? Vector3.zero : offs[i - 1];
				Vector3 b = offs[i];
				float k = f - i;
				Vector3 v = c.startValue[0] + new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
				c.setter(c.plugOptions.snapping ? Snap(v) : v);
			};
			// The offsets already carry the rhythm, so the time runs evenly.
			t.easeType = Ease.Linear;
			return Register(t, target, duration);
		}

		static Vector3[] ShakeOffsets(float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			int count = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offs = new Vector3[count];
			float angle = UnityEngine.Random.Range(0f, 360f);
			for (int i = 0; i < count - 1; i++)
			{
				float amp = fadeOut ? strength * (1f - (float)i / count) : strength;
				float rad = angle * Mathf.Deg2Rad;
				offs[i] = new Vector3(Mathf.Cos(rad) * amp, Mathf.Sin(rad) * amp, 0f);
				// Each next offset points roughly the other way, turned by up to randomness degrees.
				angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
			}
			offs[count - 1] = Vector3.zero;
			return offs;
		}
	}

	// A path through points, straight or Catmull-Rom, sampled so that a fraction of the time is the same fraction of its length.
	internal sealed class PathCurve
	{
		/// <summary>
		/// Each segment is measured in a fixed ten steps here; DOTween takes this resolution from
		/// DOPath's argument, which is 10 by default.
		/// </summary>
		const int Steps = 10;
		readonly Vector3[] _pts;
		readonly bool _smooth;
		readonly List<float> _lengths = new List<float>();
		readonly float _total;

		internal PathCurve(Vector3[] pts, bool smooth)
		{
			_pts = pts;
			_smooth = smooth;
			float total = 0f;
			_lengths.Add(0f);
			for (int seg = 0; seg < pts.Length - 1; seg++)
			{
				Vector3 prev = Point(seg, 0f);
				for (int s = 1; s <= Steps; s++)
				{
					Vector3 p = Point(seg, (float)s / Steps);
					total += Vector3.Distance(prev, p);
					_lengths.Add(total);
					prev = p;
				}
			}
			_total = total;
		}

		internal Vector3 PointAt(float fraction)
		{
			if (_pts.Length == 1) return _pts[0];
			if (_total <= 0f) return _pts[_pts.Length - 1];
			float want = Mathf.Clamp01(fraction) * _total;
			int i = 1;
			while (i < _lengths.Count - 1 && _lengths[i] < want) i++;
			float a = _lengths[i - 1], b = _lengths[i];
			float k = b > a ? (want - a) / (b - a) : 1f;
			float u = (i - 1 + k) / Steps;
			int seg = Math.Min((int)u, _pts.Length - 2);
			return Point(seg, u - seg);
		}

		Vector3 Point(int seg, float t)
		{
			Vector3 p1 = _pts[seg], p2 = _pts[seg + 1];
			if (!_smooth) return p1 + (p2 - p1) * t;
			// End control points are mirrored past the first and last point.
			Vector3 p0 = seg > 0 ? _pts[seg - 1] : p1 + (p1 - p2);
			Vector3 p3 = seg + 2 < _pts.Length ? _pts[seg + 2] : p2 + (p2 - p1);
			float t2 = t * t, t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}
	}
}

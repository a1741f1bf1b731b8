// Replaces the DOTween tweening library (DG.Tweening): the shortcut tweens on Transform, Camera and SpriteRenderer, and DOKill.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		const int X = 1, Y = 2;

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenFactory.Vector(() => target.localScale, v => target.localScale = v, endValue, duration, 0, false, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
		{
			return TweenFactory.Vector(() => target.localScale, v => target.localScale = v, new Vector3(endValue, 0f, 0f), duration, X, false, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.position, v => target.position = v, endValue, duration, 0, snapping, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.position, v => target.position = v, new Vector3(endValue, 0f, 0f), duration, X, snapping, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.position, v => target.position = v, new Vector3(0f, endValue, 0f), duration, Y, snapping, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, 0, snapping, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0f, 0f), duration, X, snapping, target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return TweenFactory.Vector(() => target.localPosition, v => target.localPosition = v, new Vector3(0f, endValue, 0f), duration, Y, snapping, target);
		}

		// Turns to the given euler angles (world rotation), each axis the short way round.
		public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return TweenFactory.RotateFast(target, endValue, duration);
		}

		// Shakes the local position and comes back to where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			return TweenFactory.Shake(target, target, duration, strength, vibrato, randomness, snapping, fadeOut);
		}

		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			return TweenFactory.Shake(target.transform, target, duration, strength, vibrato, randomness, false, fadeOut);
		}

		// Moves (world position) from where the target is through the given points.
		public static TweenerCore<Vector3, Vector3[], VectorOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
		{
			// Unlike DOTween, whose DOPath returns a TweenerCore<Vector3, Path, PathOptions> and
			// also takes a path mode, a resolution and a gizmo colour, this stub's tween keeps the
			// plain point array as its end value and takes only the path type.
			return TweenFactory.Path(target, path, duration, pathType);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return TweenFactory.Color(() => target.color, c => target.color = c, endValue, duration, false, target);
		}

		// Kills the tweens started on this component (complete: jump them to their end first); returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillByTarget(target, complete);
		}
	}
}

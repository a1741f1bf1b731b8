// Stand-in for the Unity engine: 2D colliders and bodies with real box bounds, trigger messages between box colliders, Physics2D.BoxCast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		// world position + offset, size scaled by the lossy scale
		public Bounds bounds
		{
			get
			{
				// Rotation is never applied to the size here, so a rotated box keeps its unrotated
				// extents, unlike Unity, whose bounds enclose the rotated shape.
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.TransformPoint(offset);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	/// <summary>
	/// A body here only holds its settings and nothing moves it, unlike Unity, which applies
	/// gravity and velocity to it on each physics step.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool fixedAngle { get; set; }
		public float mass { get; set; } = 1f;
	}

	public struct RaycastHit2D
	{
		internal Collider2D _collider;
		internal float _distance;

		public Collider2D collider { get { return _collider; } }
		public float distance { get { return _distance; } }
	}

	public static class Physics2D
	{
		static readonly Dictionary<long, KeyValuePair<BoxCollider2D, BoxCollider2D>> _touching = new Dictionary<long, KeyValuePair<BoxCollider2D, BoxCollider2D>>();

		internal static readonly List<BoxCollider2D> _colliders = new List<BoxCollider2D>();

		// the enabled box colliders of active scene objects
		static List<BoxCollider2D> Colliders()
		{
			_colliders.RemoveAll(b => b._destroyed);
			List<BoxCollider2D> r = new List<BoxCollider2D>();
			foreach (BoxCollider2D b in _colliders)
				if (b.enabled && b._gameObject.activeInHierarchy) r.Add(b);
			return r;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y;
		}

		static long Key(Object a, Object b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		static void Notify(BoxCollider2D a, BoxCollider2D b, string message)
		{
			if (a != null && a.gameObject != null && b != null) Messages.Deliver(a.gameObject, message, b, true);
			if (b != null && b.gameObject != null && a != null) Messages.Deliver(b.gameObject, message, a, true);
		}

		// one fixed step: trigger enter/stay/exit between box colliders
		internal static void Step()
		{
			List<BoxCollider2D> cols = Colliders();
			Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				bodies[i] = cols[i].attachedRigidbody;
				bounds[i] = cols[i].bounds;
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					BoxCollider2D a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && bodies[i] == bodies[j]) continue;
					if (!Overlap(bounds[i], bounds[j])) continue;
					long k = Key(a, b);
					now.Add(k);
					if (_touching.ContainsKey(k)) continue;
					_touching[k] = new KeyValuePair<BoxCollider2D, BoxCollider2D>(a, b);
					Notify(a, b, "OnTriggerEnter2D");
				}
			}
			foreach (KeyValuePair<long, KeyValuePair<BoxCollider2D, BoxCollider2D>> kv in new List<KeyValuePair<long, KeyValuePair<BoxCollider2D, BoxCollider2D>>>(_touching))
			{
				BoxCollider2D a = kv.Value.Key, b = kv.Value.Value;
				if (now.Contains(kv.Key))
				{
					Notify(a, b, "OnTriggerStay2D");
					continue;
				}
				_touching.Remove(kv.Key);
				if (a != null && b != null) Notify(a, b, "OnTriggerExit2D");
			}
		}

		// sweeps an axis-aligned box along direction; the nearest collider it meets within distance
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			Vector2 d = direction.normalized;
			// The angle argument is ignored here, unlike Unity, which rotates the cast box by it.
			Vector2 h = new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f);
			foreach (BoxCollider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				Vector2 min = new Vector2(b.min.x - h.x, b.min.y - h.y), max = new Vector2(b.max.x + h.x, b.max.y + h.y);
				float tEnter = 0f, tExit = distance;
				bool hit = true;
				for (int axis = 0; axis < 2 && hit; axis++)
				{
					float o = origin[axis], v = d[axis], lo = min[axis], hi = max[axis];
					if (Math.Abs(v) < 1e-8f)
					{
						if (o < lo || o > hi) hit = false;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
					if (t1 > tEnter) tEnter = t1;
					if (t2 < tExit) tExit = t2;
					if (tEnter > tExit) hit = false;
				}
				if (!hit || tEnter >= bestT) continue;
				bestT = tEnter;
				best._collider = c;
				best._distance = tEnter;
			}
			return best;
		}
	}
}

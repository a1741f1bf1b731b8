// Replaces the NGUI UI kit: UIRect (the base of widgets and panels: alpha, parent rect, edge anchors) and UIWidgetContainer.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One edge anchor: the edge sits at `relative` (0 = target's left/bottom, 1 = right/top) of the target plus `absolute` pixels.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	/// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] worldCorners { get; }

	/// <summary>The closest UIRect above this one.</summary>
	public UIRect parent
	{
		get
		{
			Transform p = transform.parent;
			return p != null ? NGUITools.FindInParents<UIRect>(p) : null;
		}
	}

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>Anchors all four edges to the target's edges, offset by the given pixels.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor = new AnchorPoint(0f);
		rightAnchor = new AnchorPoint(1f);
		bottomAnchor = new AnchorPoint(0f);
		topAnchor = new AnchorPoint(1f);
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	protected virtual void Update()
	{
		UpdateAnchors();
	}

	/// <summary>Moves the anchored edges onto their targets.</summary>
	public void UpdateAnchors()
	{
		if (!isAnchored) return;
		Transform space = AnchorSpace();
		float l, b, r, t;
		GetLocalEdges(out l, out b, out r, out t);
		l = EdgeX(leftAnchor, space, l);
		r = EdgeX(rightAnchor, space, r);
		b = EdgeY(bottomAnchor, space, b);
		t = EdgeY(topAnchor, space, t);
		OnAnchor(l, b, r, t);
	}

	/// <summary>The transform whose local space the edges are computed in.</summary>
	protected virtual Transform AnchorSpace() { return transform.parent; }

	protected abstract void GetLocalEdges(out float left, out float bottom, out float right, out float top);

	protected abstract void OnAnchor(float left, float bottom, float right, float top);

	static float EdgeX(AnchorPoint ap, Transform space, float current)
	{
		if (ap == null || ap.target == null) return current;
		Vector3[] c = TargetCorners(ap.target);
		Vector3 a = ToSpace(space, c[0]);
		Vector3 z = ToSpace(space, c[2]);
		return Mathf.Lerp(a.x, z.x, ap.relative) + ap.absolute;
	}

	static float EdgeY(AnchorPoint ap, Transform space, float current)
	{
		if (ap == null || ap.target == null) return current;
		Vector3[] c = TargetCorners(ap.target);
		Vector3 a = ToSpace(space, c[0]);
		Vector3 z = ToSpace(space, c[2]);
		return Mathf.Lerp(a.y, z.y, ap.relative) + ap.absolute;
	}

	static Vector3 ToSpace(Transform space, Vector3 world)
	{
		return space != null ? space.InverseTransformPoint(world) : world;
	}

	/// <summary>World corners of an anchor target: a rect's corners, a camera's view, or the target's position.</summary>
	public static Vector3[] TargetCorners(Transform target)
	{
		UIRect rect = NGUITools.Get<UIRect>(target);
		if (rect != null) return rect.worldCorners;
		Camera cam = NGUITools.Get<Camera>(target);
		if (cam != null) return NGUITools.GetCameraCorners(cam);
		Vector3 p = target.position;
		return new Vector3[] { p, p, p, p };
	}
}

/// <summary>Base of the layout containers (UIGrid, UIWrapContent).</summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
}

// Replaces the NGUI UI kit: UIScrollView (a clipped panel moved over its content), SpringPanel, UICenterOnChild/UICenterOnClick, UIDragScrollView, UIDragObject, UIWrapContent.
using System;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public enum DragEffect { None, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector2 customMovement = new Vector2(1f, 0f);
	/// <summary>Which corner of the content ResetPosition lines up with the view.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	/// <summary>Old-style drag axis scale, kept for the prefabs that still set it.</summary>
	[HideInInspector] public Vector3 scale = new Vector3(1f, 0f, 0f);

	[NonSerialized] protected Transform mTrans;
	[NonSerialized] protected UIPanel mPanel;
	[NonSerialized] protected Bounds mBounds;
	[NonSerialized] protected bool mCalculatedBounds = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = NGUITools.Get<UIPanel>(gameObject);
				if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	/// <summary>Box around the content in this object's space (cached until invalidated).</summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	protected virtual void Awake()
	{
		mTrans = transform;
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }

	/// <summary>Scrolls back so the content's contentPivot corner meets the view's.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	/// <summary>Scrolls to a fraction of the scrollable range: x 0 = left end, 1 = right end; y 0 = top, 1 = bottom.</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			hx -= panel.clipSoftness.x;
			hy -= panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = clip.x - ox;
		if (canMoveVertically) move.y = clip.y - oy;
		if (move != Vector3.zero) MoveRelative(move);
	}

	/// <summary>Moves the content by the offset: the transform moves and the clip region moves back, so the view stays put.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		Transform t = transform;
		t.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	/// <summary>Brings the content back over the view (springing unless instant or without spring effect). True when it had to move.</summary>
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal || !canMoveHorizontally) c.x = 0f;
		if (!vertical || !canMoveVertically) c.y = 0f;
		c.z = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + c;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			SpringPanel.Begin(panel.gameObject, pos, 8f);
		}
		else
		{
			MoveRelative(c);
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel sp = NGUITools.Get<SpringPanel>(gameObject);
		if (sp != null) sp.Stop();
	}
}

/// <summary>Springs a panel's transform to a position over the frames, moving its clip offset back by the same amount.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[NonSerialized] public OnFinished onFinished;

	[NonSerialized] bool mRunning;

	/// <summary>Starts (or redirects) the spring of go towards pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Get<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mRunning = true;
		sp.enabled = true;
		return sp;
	}

	internal void Stop()
	{
		mRunning = false;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (!mRunning) return;
		AdvanceTowardsPosition();
	}

	protected virtual void AdvanceTowardsPosition()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = false;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			done = true;
		}
		t.localPosition = after;
		Vector3 moved = after - before;
		UIPanel p = NGUITools.Get<UIPanel>(gameObject);
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= moved.x;
			co.y -= moved.y;
			p.clipOffset = co;
		}
		if (done)
		{
			mRunning = false;
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

/// <summary>Centres the scroll view on one of this object's children.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	[NonSerialized] public SpringPanel.OnFinished onFinished;
	[NonSerialized] public OnCenterCallback onCenter;

	[NonSerialized] UIScrollView mScrollView;
	[NonSerialized] GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void OnEnable() { Recenter(); }

	UIScrollView FindScrollView()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return mScrollView;
	}

	/// <summary>Centres on the active child closest to the middle of the view.</summary>
	public void Recenter()
	{
		UIScrollView sv = FindScrollView();
		Transform t = transform;
		if (sv == null || t.childCount == 0) return;
		Vector3 center = ViewCenter(sv);
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeInHierarchy) continue;
			float d = (c.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = c; }
		}
		CenterOn(closest, center);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = FindScrollView();
		if (sv == null) return;
		CenterOn(target, ViewCenter(sv));
	}

	static Vector3 ViewCenter(UIScrollView sv)
	{
		Vector3[] corners = sv.panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}

	void CenterOn(Transform target, Vector3 panelCenter)
	{
		UIScrollView sv = mScrollView;
		if (target != null && sv != null)
		{
			mCenteredObject = target.gameObject;
			Transform pt = sv.panel.transform;
			Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(panelCenter);
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
			offset.z = 0f;
			SpringPanel.Begin(sv.panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
		}
		else mCenteredObject = null;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

/// <summary>Tapping the object centres its scroll view on it.</summary>
public class UICenterOnClick : MonoBehaviour
{
	protected virtual void OnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

/// <summary>Marks an object as dragging the given scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

/// <summary>Lets the object be dragged around.</summary>
public class UIDragObject : MonoBehaviour
{
}

/// <summary>Lays its children out one itemSize apart along its scroll view's direction.</summary>
public class UIWrapContent : UIWidgetContainer
{
	public int itemSize = 100;

	protected virtual void Start() { SortBasedOnScrollMovement(); }

	public void SortBasedOnScrollMovement()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool horizontal = sv == null || sv.movement == UIScrollView.Movement.Horizontal;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			c.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}
}

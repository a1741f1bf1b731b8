// Replaces the NGUI UI kit: UIPanel (depth, alpha, sorting, clip region and offset) and UIRoot (the UI's pixel scale).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] string mSortingLayerName;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public string sortingLayerName
	{
		get { return mSortingLayerName; }
		set { mSortingLayerName = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Shift of the clip region; scrolling moves the transform one way and this the other.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>Clip region before the offset: centre x, centre y, width, height.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>The region the panel shows, in its own space; without clipping, the screen's size around the offset.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>Size of the visible area in UI units.</summary>
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		Vector2 screen = NGUITools.screenSize;
		UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
		if (root != null && screen.y > 0f)
		{
			float h = root.activeHeight;
			return new Vector2(h * screen.x / screen.y, h);
		}
		return screen;
	}

	/// <summary>Offset that brings the content (min/max in panel space) back over the view: content larger than the view must cover it;
	/// smaller content is kept inside it.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		if (mClipping == UIDrawCall.Clipping.SoftClip)
		{
			hx -= mClipSoftness.x;
			hy -= mClipSoftness.y;
		}
		Vector2 viewMin = new Vector2(cr.x - hx, cr.y - hy);
		Vector2 viewMax = new Vector2(cr.x + hx, cr.y + hy);
		return NGUIMath.ConstrainRect(min, max, viewMin, viewMax);
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
		}
	}

	// Anchoring a panel moves its clip region (in its own space).
	protected override Transform AnchorSpace() { return transform; }

	protected override void GetLocalEdges(out float left, out float bottom, out float right, out float top)
	{
		Vector4 cr = finalClipRegion;
		left = cr.x - cr.z * 0.5f;
		right = cr.x + cr.z * 0.5f;
		bottom = cr.y - cr.w * 0.5f;
		top = cr.y + cr.w * 0.5f;
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		if (mClipping == UIDrawCall.Clipping.None) mClipping = UIDrawCall.Clipping.ConstrainButDontClip;
		mClipRange = new Vector4((left + right) * 0.5f - mClipOffset.x, (bottom + top) * 0.5f - mClipOffset.y, right - left, top - bottom);
	}
}

/// <summary>Top of a UI tree: scales it so that activeHeight UI pixels fill a camera of orthographic size 1.</summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualHeight = 640;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>Height of the screen in UI pixels.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.Flexible)
			{
				int h = Screen.height;
				return Mathf.Clamp(h, minimumHeight, maximumHeight);
			}
			return manualHeight;
		}
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void Start() { UpdateScale(); }
	protected virtual void Update() { UpdateScale(); }

	public void UpdateScale()
	{
		int h = activeHeight;
		if (h <= 0) return;
		float s = 2f / h;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - s) > float.Epsilon || Mathf.Abs(ls.y - s) > float.Epsilon || Mathf.Abs(ls.z - s) > float.Epsilon)
			transform.localScale = new Vector3(s, s, s);
	}
}

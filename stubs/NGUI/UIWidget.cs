// Replaces the NGUI UI kit: UIWidget (size, pivot, depth, colour/alpha, aspect ratio, corners) and UIDrawCall.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;

	/// <summary>Width / height kept when keepAspectRatio is not Free.</summary>
	public float aspectRatio = 1f;

	[System.NonSerialized] UIDrawCall mDrawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Switching away from Free keeps the current proportions.</summary>
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspectRatio; }
		set
		{
			if (mKeepAspectRatio == value) return;
			mKeepAspectRatio = value;
			if (value != AspectRatioSource.Free && mHeight != 0) aspectRatio = (float)mWidth / mHeight;
		}
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			if (value < minWidth) value = minWidth;
			if (mWidth == value || mKeepAspectRatio == AspectRatioSource.BasedOnHeight) return;
			SetDimensions(value, mHeight);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (value < minHeight) value = minHeight;
			if (mHeight == value || mKeepAspectRatio == AspectRatioSource.BasedOnWidth) return;
			SetDimensions(mWidth, value);
		}
	}

	/// <summary>Sets both sizes; the aspect rule (if any) derives one from the other.</summary>
	public void SetDimensions(int w, int h)
	{
		if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f) h = Mathf.RoundToInt(w / aspectRatio);
		else if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight) w = Mathf.RoundToInt(h * aspectRatio);
		mWidth = Mathf.Max(w, minWidth);
		mHeight = Mathf.Max(h, minHeight);
		OnDimensionsChanged();
	}

	protected virtual void OnDimensionsChanged() { }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Changing the pivot keeps the widget where it is on screen (the transform moves).</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			Transform t = transform;
			float z = t.localPosition.z;
			t.position += new Vector3(before.x - after.x, before.y - after.y, 0f);
			Vector3 lp = t.localPosition;
			lp.z = z;
			t.localPosition = lp;
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	/// <summary>Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = transform;
			for (int i = 0; i < 4; i++) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	public virtual Material material { get { return null; } set { } }

	/// <summary>The draw call holding this widget's material (none while the widget has no material).</summary>
	public UIDrawCall drawCall
	{
		get
		{
			Material m = material;
			if (m == null) return null;
			if (mDrawCall == null || mDrawCall.baseMaterial != m) mDrawCall = new UIDrawCall(m);
			return mDrawCall;
		}
	}

	/// <summary>Snaps the position to whole pixels and the scale to unit size.</summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		t.localPosition = pos;
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	protected override void GetLocalEdges(out float left, out float bottom, out float right, out float top)
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		Vector3 s = t.localScale;
		Vector2 po = pivotOffset;
		left = pos.x - po.x * mWidth * s.x;
		right = left + mWidth * s.x;
		bottom = pos.y - po.y * mHeight * s.y;
		top = bottom + mHeight * s.y;
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Transform t = transform;
		Vector3 s = t.localScale;
		Vector2 po = pivotOffset;
		float sx = s.x != 0f ? s.x : 1f;
		float sy = s.y != 0f ? s.y : 1f;
		int w = Mathf.RoundToInt((right - left) / sx);
		int h = Mathf.RoundToInt((top - bottom) / sy);
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Lerp(left, right, po.x);
		pos.y = Mathf.Lerp(bottom, top, po.y);
		t.localPosition = pos;
		AspectRatioSource keep = mKeepAspectRatio;
		mKeepAspectRatio = AspectRatioSource.Free;
		SetDimensions(w, h);
		mKeepAspectRatio = keep;
	}
}

/// <summary>The batch that would draw widgets of one material; holds the per-batch copy of the material.</summary>
public class UIDrawCall
{
	public enum Clipping { None = 0, SoftClip = 3, ConstrainButDontClip = 4 }

	public Material baseMaterial;
	public Material dynamicMaterial;

	public UIDrawCall(Material mat)
	{
		baseMaterial = mat;
		dynamicMaterial = mat != null ? new Material(mat) : null;
	}
}

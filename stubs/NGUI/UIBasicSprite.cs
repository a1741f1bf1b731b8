// Replaces the NGUI UI kit: UIBasicSprite and the sprite widgets UI2DSprite, UISprite, UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	public enum FillDirection { Vertical, Radial360 }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;

	public Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	/// <summary>Filled part, 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>Slice borders (left, bottom, right, top) in pixels.</summary>
	public virtual Vector4 border { get { return Vector4.zero; } set { } }

	public override int minWidth
	{
		get
		{
			if (mType == Type.Sliced || mType == Type.Advanced)
			{
				Vector4 b = border;
				int w = Mathf.RoundToInt(b.x + b.z);
				return Mathf.Max(base.minWidth, (w & 1) == 1 ? w + 1 : w);
			}
			return base.minWidth;
		}
	}

	public override int minHeight
	{
		get
		{
			if (mType == Type.Sliced || mType == Type.Advanced)
			{
				Vector4 b = border;
				int h = Mathf.RoundToInt(b.y + b.w);
				return Mathf.Max(base.minHeight, (h & 1) == 1 ? h + 1 : h);
			}
			return base.minHeight;
		}
	}

	/// <summary>Native pixel size of what is drawn (zero when unknown).</summary>
	protected abstract Vector2 nativeSize { get; }

	/// <summary>Simple and filled sprites take their native size; sliced/tiled ones only grow to fit their borders.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Vector2 size = nativeSize;
		if (mType == Type.Tiled) return;
		if (mType == Type.Sliced || mType == Type.Advanced)
		{
			if (border != Vector4.zero)
			{
				SetDimensions(Mathf.Max(mWidth, minWidth), Mathf.Max(mHeight, minHeight));
				return;
			}
		}
		int w = Mathf.RoundToInt(size.x);
		int h = Mathf.RoundToInt(size.y);
		if (w <= 0 || h <= 0) return;
		if ((w & 1) == 1) w++;
		if ((h & 1) == 1) h++;
		SetDimensions(w, h);
	}
}

/// <summary>A widget drawing a Unity Sprite.</summary>
public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	[SerializeField] Material mMat;
	[SerializeField] Vector4 mBorder = Vector4.zero;

	/// <summary>Replaces sprite2D on the next update (used by sprite animations and press states).</summary>
	[System.NonSerialized] public Sprite nextSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public override Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public override Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}

	protected override Vector2 nativeSize
	{
		get { return mSprite != null ? new Vector2(mSprite.rect.width, mSprite.rect.height) : Vector2.zero; }
	}

	protected override void Update()
	{
		if (nextSprite != null)
		{
			if (nextSprite != mSprite) sprite2D = nextSprite;
			nextSprite = null;
		}
		base.Update();
	}
}

/// <summary>A widget drawing a named sprite of an atlas.</summary>
public class UISprite : UIBasicSprite
{
	// the code never gives it an atlas, so its native size is unknown
	protected override Vector2 nativeSize
	{
		get { return Vector2.zero; }
	}
}

/// <summary>A widget drawing a whole texture.</summary>
public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { mTexture = value; }
	}

	public override Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	protected override Vector2 nativeSize
	{
		get
		{
			Texture t = mainTexture;
			return t != null ? new Vector2(t.width, t.height) : Vector2.zero;
		}
	}
}

// Replaces the NGUI UI kit: UILabel (text, font, effects, overflow) and NGUIText (alignment and text measuring).
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	// the font is an asset in a real prefab; not a child object to make up for blank ones
	[System.NonSerialized] UIFont mFont;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] bool mEncoding = true;

	/// <summary>The text as given, with its [rrggbb]..[-] colour tags.</summary>
	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { value = Mathf.Clamp(value, 0, 256); if (mFontSize == value) return; mFontSize = value; ProcessText(); }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; ProcessText(); }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow == value) return; mOverflow = value; ProcessText(); }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX == value) return; mSpacingX = value; ProcessText(); }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	/// <summary>The text without colour/style tags.</summary>
	public string printedText { get { return mEncoding ? NGUIText.StripSymbols(mText) : mText; } }

	/// <summary>Size the text takes with the label's font size and spacing.</summary>
	public Vector2 printedSize
	{
		get
		{
			int wrap = mOverflow == Overflow.ResizeFreely ? 0 : mWidth;
			return NGUIText.CalculatePrintedSize(printedText, mFontSize, mSpacingX, mSpacingY, wrap);
		}
	}

	public override Material material
	{
		get { return mFont != null ? mFont.material : null; }
		set { }
	}

	protected override void OnDimensionsChanged()
	{
		if (mOverflow == Overflow.ResizeHeight && !mResizing) ProcessText();
	}

	[System.NonSerialized] bool mResizing;

	/// <summary>Resizes the label to its text when the overflow method says so.</summary>
	public void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 size = printedSize;
		mResizing = true;
		AspectRatioSource keep = mKeepAspectRatio;
		mKeepAspectRatio = AspectRatioSource.Free;
		if (mOverflow == Overflow.ResizeFreely)
			SetDimensions(Mathf.Max(Mathf.CeilToInt(size.x), minWidth), Mathf.Max(Mathf.CeilToInt(size.y), minHeight));
		else
			SetDimensions(mWidth, Mathf.Max(Mathf.CeilToInt(size.y), minHeight));
		mKeepAspectRatio = keep;
		mResizing = false;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) { ProcessText(); return; }
		Vector2 size = NGUIText.CalculatePrintedSize(printedText, mFontSize, mSpacingX, mSpacingY, 0);
		SetDimensions(Mathf.Max(Mathf.CeilToInt(size.x), minWidth), Mathf.Max(Mathf.CeilToInt(size.y), minHeight));
	}
}

/// <summary>Text helpers: alignment values, tag stripping and a glyph-box measure (full-width glyphs are one em, others half).</summary>
public static class NGUIText
{
	public enum Alignment { Automatic, Left }

	/// <summary>Removes the kit's inline tags: [rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [sub] [sup] and their closers, [url=..] [/url], [c] [/c].</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text ?? "";
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			int len = text[i] == '[' ? SymbolLength(text, i) : 0;
			if (len > 0) { i += len; continue; }
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	/// <summary>Length of the tag starting at index, or 0 when none starts there.</summary>
	public static int SymbolLength(string text, int index)
	{
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return 0;
		string inner = text.Substring(index + 1, close - index - 1);
		switch (inner)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
				return inner.Length + 2;
		}
		if (inner.StartsWith("url=")) return inner.Length + 2;
		if ((inner.Length == 6 || inner.Length == 8) && IsHex(inner)) return inner.Length + 2;
		return 0;
	}

	static bool IsHex(string s)
	{
		foreach (char c in s)
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
		return true;
	}

	/// <summary>Advance of one glyph at the given size.</summary>
	public static float GlyphWidth(char c, int size)
	{
		if (c == '\t') return size * 2f;
		return IsFullWidth(c) ? size : size * 0.5f;
	}

	static bool IsFullWidth(char c)
	{
		return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6);
	}

	/// <summary>Width and height of plain text; lines break at '\n' and, when wrapWidth &gt; 0, where a line would pass it.</summary>
	public static Vector2 CalculatePrintedSize(string text, int fontSize, int spacingX, int spacingY, int wrapWidth)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float maxW = 0f, lineW = 0f;
		int lines = 1;
		bool lineEmpty = true;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				if (lineW > maxW) maxW = lineW;
				lineW = 0f; lines++; lineEmpty = true;
				continue;
			}
			if (c == '\r') continue;
			float w = GlyphWidth(c, fontSize) + (lineEmpty ? 0f : spacingX);
			if (wrapWidth > 0 && !lineEmpty && lineW + w > wrapWidth)
			{
				if (lineW > maxW) maxW = lineW;
				lines++;
				lineW = GlyphWidth(c, fontSize);
				continue;
			}
			lineW += w;
			lineEmpty = false;
		}
		if (lineW > maxW) maxW = lineW;
		return new Vector2(maxW, lines * fontSize + (lines - 1) * spacingY);
	}
}

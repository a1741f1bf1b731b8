// Replaces the NGUI UI kit: NGUITools (component/tree helpers, UI sound, screen and camera lookups), NGUIMath (pivots, widget bounds, springs) and RealTime.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;
	static AudioSource mSoundSource;

	/// <summary>Volume multiplier of the UI sounds.</summary>
	public static float soundVolume
	{
		get { return mSoundVolume; }
		set { mSoundVolume = Mathf.Clamp01(value); }
	}

	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	/// <summary>Plays the clip on the shared UI audio source; null when nothing is played.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= mSoundVolume;
		if (clip == null || volume <= 0.01f) return null;
		if (mSoundSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			mSoundSource = go.AddComponent<AudioSource>();
		}
		// the shared source plays the clip itself, so its isPlaying tells whether the last UI sound is still playing
		mSoundSource.clip = clip;
		mSoundSource.volume = volume;
		mSoundSource.pitch = pitch;
		mSoundSource.Play();
		return mSoundSource;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = Get<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	/// <summary>The first T on the object, or null (a lookup that never adds one).</summary>
	internal static T Get<T>(GameObject go) where T : class
	{
		if (go == null) return null;
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	internal static T Get<T>(Component c) where T : class
	{
		return c != null ? Get<T>(c.gameObject) : null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	/// <summary>The first T on the object or above it.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = Get<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	public static void DestroyChildren(this Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
			Object.Destroy(t.GetChild(i).gameObject);
	}

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	/// <summary>The area of the screen that no notch or rounded corner covers (this build has none: the whole screen).</summary>
	public static Rect SafeArea { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

	/// <summary>The camera that draws the given layer, UI cameras first.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc != null ? uc.cachedCamera : null;
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;
		foreach (Camera c in Object.FindObjectsOfType<Camera>())
			if (c != null && c.enabled && (c.cullingMask & mask) != 0) return c;
		return null;
	}

	/// <summary>World corners (bottom-left, top-left, top-right, bottom-right) of what an orthographic camera sees at its own depth.</summary>
	public static Vector3[] GetCameraCorners(Camera cam)
	{
		Transform t = cam.transform;
		float hy = cam.orthographicSize;
		float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
		Rect r = cam.rect;
		if (r.height > 0f) aspect *= r.width / r.height;
		float hx = hy * aspect;
		return new Vector3[]
		{
			t.TransformPoint(-hx, -hy, 0f), t.TransformPoint(-hx, hy, 0f),
			t.TransformPoint(hx, hy, 0f), t.TransformPoint(hx, -hy, 0f),
		};
	}
}

public static class NGUIMath
{
	/// <summary>Where the pivot sits in the rect: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false, true); }

	/// <summary>Box around the corners of the widgets in content (and below it when considerChildren), in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		return WidgetBounds(relativeTo, content, considerInactive, considerChildren);
	}

	/// <summary>The bounds PanelScrollView uses: every widget under content counts, those drawn by the rows' own nested panels too.</summary>
	public static Bounds CalculateRelativeWidgetBounds_ForPanelScrollView(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		return WidgetBounds(relativeTo, content, considerInactive, considerChildren);
	}

	static Bounds WidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = considerChildren ? content.GetComponentsInChildren<UIWidget>(considerInactive) : content.GetComponents<UIWidget>();
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in widgets)
		{
			if (w == null) continue;
			if (!considerInactive && (!w.enabled || !w.gameObject.activeInHierarchy)) continue;
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(wc);
				if (!any) { min = max = p; any = true; continue; }
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
		if (!any)
		{
			Vector3 c = relativeTo.InverseTransformPoint(content.position);
			return new Bounds(c, Vector3.zero);
		}
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	/// <summary>Offset that moves rect [minRect,maxRect] onto area [minArea,maxArea]: a larger rect must cover the area, a smaller one stays inside it.</summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(ConstrainAxis(minRect.x, maxRect.x, minArea.x, maxArea.x), ConstrainAxis(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float ConstrainAxis(float rMin, float rMax, float aMin, float aMax)
	{
		if (rMax - rMin > aMax - aMin)
		{
			if (rMin > aMin) return aMin - rMin;
			if (rMax < aMax) return aMax - rMax;
			return 0f;
		}
		if (rMin < aMin) return aMin - rMin;
		if (rMax > aMax) return aMax - rMax;
		return 0f;
	}

	/// <summary>Share of the remaining distance a spring of this strength covers in deltaTime.</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime <= 0f) return 0f;
		return 1f - Mathf.Exp(-strength * deltaTime);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}
}

/// <summary>Time that runs while the game is paused (timeScale 0).</summary>
public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

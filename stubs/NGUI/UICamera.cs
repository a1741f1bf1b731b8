// Replaces the NGUI UI kit: UICamera (the UI cameras, the current event camera and the current touch).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>State of one pointer (here the mouse, which the host's taps move).</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;

		[System.NonSerialized] internal int mFrame = -1;
	}

	public static List<UICamera> list = new List<UICamera>();

	static Camera mCurrentCamera;
	static readonly MouseOrTouch mMouse = new MouseOrTouch();

	/// <summary>The camera that handles the current event; outside events, the main UI camera.</summary>
	public static Camera currentCamera
	{
		get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; }
		set { mCurrentCamera = value; }
	}

	/// <summary>The first UI camera; without one, the scene's main camera, else any camera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in list)
			{
				if (uc == null) continue;
				Camera c = uc.cachedCamera;
				if (c != null) return c;
			}
			Camera main = Camera.main;
			if (main != null) return main;
			return Object.FindObjectOfType<Camera>();
		}
	}

	/// <summary>The pointer of the current event; it keeps following the pointer after the event.</summary>
	public static MouseOrTouch currentTouch
	{
		get { UpdateMouse(); return mMouse; }
	}

	public Camera cachedCamera { get { return NGUITools.Get<Camera>(gameObject); } }

	static void UpdateMouse()
	{
		int frame = Time.frameCount;
		if (mMouse.mFrame == frame) return;
		Vector3 mp = Input.mousePosition;
		mMouse.pos = new Vector2(mp.x, mp.y);
		mMouse.mFrame = frame;
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Update()
	{
		UpdateMouse();
		if (mCurrentCamera == null) mCurrentCamera = cachedCamera;
	}
}

// Replaces the NGUI UI kit: the tap-driven components (UIButtonColor, UIButton, UIButtonScale, UIEventListener, UIEventTrigger), reacting to the OnPress/OnClick messages a tap sends.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Colours the widget on this object by state: normal, hover, pressed, disabled.</summary>
public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	[NonSerialized] protected State mState = State.Normal;
	[NonSerialized] protected Color mDefaultColor = Color.white;
	[NonSerialized] bool mInitDone;

	/// <summary>Colour in the normal state (at first, the widget's own colour).</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set
		{
			Init();
			mDefaultColor = value;
			if (mState == State.Normal) ApplyColor();
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = NGUITools.Get<UIWidget>(gameObject);
		if (w != null) mDefaultColor = w.color;
	}

	protected virtual void Awake() { Init(); }

	public virtual void SetState(State s)
	{
		Init();
		mState = s;
		ApplyColor();
	}

	void ApplyColor()
	{
		UIWidget w = NGUITools.Get<UIWidget>(gameObject);
		if (w == null) return;
		switch (mState)
		{
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = mDefaultColor; break;
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal);
	}

	/// <summary>True when the object has no collider, or its collider is on.</summary>
	internal static bool ColliderEnabled(GameObject go)
	{
		Collider c = NGUITools.Get<Collider>(go);
		if (c != null) return c.enabled;
		Collider2D c2 = NGUITools.Get<Collider2D>(go);
		if (c2 != null) return c2.enabled;
		return true;
	}
}

/// <summary>A button: a tap runs onClick while the button is enabled.</summary>
public class UIButton : UIButtonColor
{
	static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Enabled component with its collider (if any) on; setting it switches the collider (else the component) and the look.</summary>
	public override bool isEnabled
	{
		get { return enabled && ColliderEnabled(gameObject); }
		set
		{
			if (isEnabled == value) return;
			Collider c = NGUITools.Get<Collider>(gameObject);
			Collider2D c2 = c == null ? NGUITools.Get<Collider2D>(gameObject) : null;
			if (c != null) c.enabled = value;
			else if (c2 != null) c2.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>Scales the target while it is pressed.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	[NonSerialized] Vector3 mScale;
	[NonSerialized] bool mStarted;

	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	protected virtual void Start() { Init(); }

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
	}
}

/// <summary>Per-object delegates for taps; Get adds the listener when missing.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	protected virtual void OnClick() { if (onClick != null) onClick(gameObject); }
	protected virtual void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.Get<UIEventListener>(go);
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>Runs delegate lists for the taps on this object: onPress when pressed, onRelease when let go, onClick on the tap.</summary>
public class UIEventTrigger : MonoBehaviour
{
	static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null || !UIButtonColor.ColliderEnabled(gameObject)) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	protected virtual void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	protected virtual void OnClick() { Run(onClick); }
}

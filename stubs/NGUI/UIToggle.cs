// Replaces the NGUI UI kit: value controls (UIToggle with radio groups, UIInput, UIPopupList, UIProgressBar/UISlider) and the tap helpers UIPlaySound, UIPlayAnimation, UI2DSpriteAnimation.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A checkbox; toggles sharing a non-zero group are radio buttons (one on at a time).</summary>
public class UIToggle : UIWidgetContainer
{
	static readonly List<UIToggle> list = new List<UIToggle>();
	static UIToggle current;

	public int group = 0;
	/// <summary>Shown (alpha 1) while the toggle is on.</summary>
	public UIWidget activeSprite;
	public bool startsActive = false;
	/// <summary>Lets a grouped toggle be switched off by tapping it.</summary>
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[NonSerialized] bool mIsActive = true;
	[NonSerialized] bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value, true);
		}
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive, false);
	}

	protected virtual void OnClick()
	{
		if (enabled && UIButtonColor.ColliderEnabled(gameObject)) value = !value;
	}

	/// <summary>Switches the toggle (and, when it turns on, the others of its group off); runs onChange when notify.</summary>
	public void Set(bool state, bool notify)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
				if (other != this && other != null && other.group == group) other.Set(false, true);
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (notify && current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

/// <summary>A text field: value holds the text; changing it updates the label and runs onChange.</summary>
public class UIInput : MonoBehaviour
{
	static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;

	public string value
	{
		get { return mValue ?? ""; }
		set { Set(value, true); }
	}

	public void Set(string text, bool notify)
	{
		if (text == null) text = "";
		if (mValue == text) return;
		mValue = text;
		if (label != null) label.text = text;
		if (notify && current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

/// <summary>A drop-down list; value is the selected item.</summary>
public class UIPopupList : UIWidgetContainer
{
	static UIPopupList current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

/// <summary>A 0..1 bar; a filled foreground sprite shows the value.</summary>
public class UIProgressBar : UIWidgetContainer
{
	static UIProgressBar current;

	/// <summary>Snaps the value to this many positions (0 or 1: continuous).</summary>
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { Set(value, true); }
	}

	public void Set(float val) { Set(val, true); }

	public void Set(float val, bool notify)
	{
		val = Mathf.Clamp01(val);
		if (mValue == val) return;
		float before = value;
		mValue = val;
		ForceUpdate();
		if (notify && before != value && current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	public void ForceUpdate()
	{
		UIBasicSprite fg = mFG as UIBasicSprite;
		if (fg != null && fg.type == UIBasicSprite.Type.Filled) fg.fillAmount = value;
	}

	protected virtual void Start() { ForceUpdate(); }
}

/// <summary>A progress bar the player can drag.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>Plays a clip through NGUITools.PlaySound on the chosen event.</summary>
public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease, OnEnable, OnDisable }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;

	bool canPlay
	{
		get
		{
			if (!enabled) return false;
			UIButton btn = NGUITools.Get<UIButton>(gameObject);
			return btn == null || btn.isEnabled;
		}
	}

	protected virtual void OnEnable() { if (trigger == Trigger.OnEnable) Play(); }
	protected virtual void OnDisable() { if (trigger == Trigger.OnDisable) Play(); }

	protected virtual void OnPress(bool isPressed)
	{
		if (!canPlay) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Play();
	}

	protected virtual void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick) Play();
	}

	public void Play() { NGUITools.PlaySound(audioClip, volume, pitch); }
}

/// <summary>Plays an animation clip on tap (or when Play is called) and runs onFinished when it has played.</summary>
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (enabled) Play(true);
	}

	public void Play() { Play(true); }

	/// <summary>Plays the clip (the engine stand-in plays clips forward only).</summary>
	public void Play(bool forward)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target != null)
		{
			if (string.IsNullOrEmpty(clipName)) target.Play();
			else target.Play(clipName);
		}
		if (gameObject.activeInHierarchy) StartCoroutine(WaitForEnd(target));
		else RunFinished();
	}

	IEnumerator WaitForEnd(Animation anim)
	{
		yield return null;
		while (anim != null && anim.isPlaying) yield return null;
		RunFinished();
	}

	void RunFinished() { EventDelegate.Execute(onFinished); }
}

/// <summary>Flips the UI2DSprite on this object through a list of sprites at framerate frames per second.</summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 20;
	public bool ignoreTimeScale = true;
	public bool loop = true;
	public Sprite[] frames;

	[NonSerialized] int mIndex = 0;
	[NonSerialized] float mUpdate = 0f;

	protected virtual void Start() { Play(); }

	public void Play()
	{
		if (frames == null || frames.Length == 0) return;
		if (!enabled && !loop)
		{
			int next = framerate > 0 ? mIndex + 1 : mIndex - 1;
			if (next < 0 || next >= frames.Length) mIndex = framerate < 0 ? frames.Length - 1 : 0;
		}
		enabled = true;
		UpdateSprite();
	}

	protected virtual void Update()
	{
		if (frames == null || frames.Length == 0) { enabled = false; return; }
		if (framerate == 0) return;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (mUpdate >= time) return;
		mUpdate = time + 1f / Mathf.Abs(framerate);
		int next = framerate > 0 ? mIndex + 1 : mIndex - 1;
		if (!loop && (next < 0 || next >= frames.Length)) { enabled = false; return; }
		mIndex = ((next % frames.Length) + frames.Length) % frames.Length;
		UpdateSprite();
	}

	void UpdateSprite()
	{
		UI2DSprite sprite = NGUITools.Get<UI2DSprite>(gameObject);
		if (sprite != null) sprite.nextSprite = frames[mIndex];
	}
}

/*
 * Types a string into a label one character at a time, at PlaySpeed characters per second. End
 * shows the full text, runs the callback and stops. For example, at speed 5 "abc" shows "a" on the
 * first frame, then "ab" and "abc" 0.2 s apart.
 */
using UnityEngine;

public class TextContentPlayer : MonoBehaviour
{
	public UILabel ContentLbl;

	public float PlaySpeed = 5f;

	private Callback _endCallback;

	private string _content;

	private bool _playing;

	private float _timing;

	private int _progressLength = 1;

	public bool Playing
	{
		get
		{
			return _playing;
		}
	}

	public void Init(string content, Callback endCallback)
	{
		_content = content;
		_endCallback = endCallback;
		// Empty or null content ends at once and still runs the callback.
		if (string.IsNullOrEmpty(content))
		{
			End();
		}
		else
		{
			Play();
		}
	}

	public void Play()
	{
		_playing = true;
		ContentLbl.text = string.Empty;
		_progressLength = 1;
		// Starting the timer at one full step makes the first character appear on the first
		// Update.
		_timing = 1f / PlaySpeed;
	}

	private void Update()
	{
		if (_playing)
		{
			_timing += Time.deltaTime;
			if (_timing >= 1f / PlaySpeed)
			{
				ContentLbl.text = _content.Substring(0, _progressLength);
				_progressLength++;
				if (_progressLength > _content.Length)
				{
					End();
					return;
				}
				_timing = 0f;
			}
		}
	}

	public void DisplayAll()
	{
		// Used to skip the typing and show the whole text at once.
		End();
	}

	public void End()
	{
		ContentLbl.text = _content;
		if (_endCallback != null)
		{
			_endCallback();
		}
		_playing = false;
	}
}

/*
 * Plays a plot dialog one entry at a time, showing a typed line of text, character portraits, name
 * labels, optional shakes, a mask color effect and a sound clip. TriggerPlot copies the plot's
 * entries and its end callback, and TriggerNextDialog then advances _progressIndex and calls
 * PlayDialog until the entries run out. EndPlot finishes the plot. If the last entry names a next
 * plot id, it closes this HUD and hands the stored callback on to PlotManager. Otherwise it runs
 * the callback itself. Update times the current clip so a new line or a skip can stop a sound that
 * is still playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudPlotDialog : HudBase
{
	public TextContentPlayer TextContentPlayer;

	public List<UI2DSprite> Pics;

	public List<UILabel> NameLbls;

	public List<TransformShake> Shakes;

	public GameObject Mask;

	public GameObject SkipBtn;

	public UI2DSprite MaskEffectSprite;

	/// <summary>
	/// Fetched from MaskEffectSprite on the first valid mask effect and reused after that.
	/// </summary>
	private ColorTween _maskEffect;

	private PlotDialog _plotDialog;

	private List<PlotDialogData> _datas;

	private Callback _endCallback;

	/// <summary>
	/// True from PlayDialog until Update has counted _timming up to _length, the current clip's
	/// length in seconds.
	/// </summary>
	private bool _isPlaying;

	private float _length;

	private float _timming;

	/// <summary>
	/// -1 means no entry has been shown. TriggerNextDialog increments before indexing, so the first
	/// entry is index 0.
	/// </summary>
	private int _progressIndex = -1;

	private float _playMaskDuration;

	private int _playMaskLoopTime;

	private bool _playMaskCanSetStartColor;

	private Color _playMaskStartColor;

	private Color _playMaskEndColor;

	private bool _clickEnable = true;

	public override void Init()
	{
		base.Init();
		foreach (UI2DSprite pic in Pics)
		{
			pic.gameObject.SetActive(false);
		}
		foreach (UILabel nameLbl in NameLbls)
		{
			nameLbl.gameObject.SetActive(false);
		}
		_progressIndex = -1;
		// The effect sprite starts as fully transparent white, so nothing shows until
		// PlayMaskEffect runs a tween.
		MaskEffectSprite.color = new Color(1f, 1f, 1f, 0f);
		SetMaskActive();
		SetClickEnable();
	}

	public void TriggerPlot(PlotDialog plotDialog)
	{
		_plotDialog = plotDialog;
		_datas = new List<PlotDialogData>();
		foreach (PlotDataBase plotData in _plotDialog.PlotDatas)
		{
			// Entries are cast with "as", so an entry that is not a PlotDialogData is stored as
			// null.
			_datas.Add(plotData as PlotDialogData);
		}
		_endCallback = plotDialog.EndCallback;
		_progressIndex = -1;
		TriggerNextDialog();
	}

	public void SetMaskActive(bool active = true)
	{
		Mask.SetActive(active);
	}

	public void SetClickEnable(bool clickEnable = true)
	{
		_clickEnable = clickEnable;
		SkipBtn.SetActive(clickEnable);
	}

	public void TriggerNextDialog()
	{
		_progressIndex++;
		if (_progressIndex > _datas.Count - 1)
		{
			EndPlot();
		}
		else
		{
			PlayDialog();
		}
	}

	public void PlayDialog()
	{
		PlotDialogData plotDialogData = _datas[_progressIndex];
		// When the CardName switch is anything but None, Content is always used. Otherwise
		// NoIPContent is used, falling back to Content when it is empty.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
		{
			TextContentPlayer.Init(plotDialogData.Content, null);
		}
		else if (string.IsNullOrEmpty(plotDialogData.NoIPContent))
		{
			TextContentPlayer.Init(plotDialogData.Content, null);
		}
		else
		{
			TextContentPlayer.Init(plotDialogData.NoIPContent, null);
		}
		// Each field holds one '|'-separated value per portrait slot. For example, CharPos
		// "0;10;0|200;10;0" puts slot 0 at (0,10,0) and slot 1 at (200,10,0), and colors are
		// "r;g;b;a".
		string[] picNames = Util.GetStringArrayFromString(plotDialogData.CharPic, '|');
		string[] posTexts = Util.GetStringArrayFromString(plotDialogData.CharPos, '|');
		List<Vector3> positions = new List<Vector3>();
		for (int i = 0; i < posTexts.Length; i++)
		{
			float[] xyz = Util.GetFloatArrayFromString(posTexts[i], ';');
			Vector3 position = new Vector3(xyz[0], xyz[1], xyz[2]);
			positions.Add(position);
		}
		float[] scales = Util.GetFloatArrayFromString(plotDialogData.CharScale, '|');
		string[] colorTexts = Util.GetStringArrayFromString(plotDialogData.CharColor, '|');
		List<Color> colors = new List<Color>();
		for (int j = 0; j < colorTexts.Length; j++)
		{
			float[] rgba = Util.GetFloatArrayFromString(colorTexts[j], ';');
			Color color = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
			colors.Add(color);
		}
		string[] charNames = Util.GetStringArrayFromString(Common.GetNameByIp(plotDialogData.CharName), '|');
		for (int k = 0; k < Pics.Count; k++)
		{
			// Slots past the number of picture names, and slots with an empty name, are hidden.
			if (k <= picNames.Length - 1)
			{
				Pics[k].gameObject.SetActive(true);
				Pics[k].transform.localPosition = positions[k];
				Pics[k].color = colors[k];
				if (!string.IsNullOrEmpty(picNames[k]))
				{
					// The sprite is reloaded only when its name changes. If the load returns null,
					// the previous sprite stays.
					if (Pics[k].sprite2D.name != picNames[k])
					{
						Sprite spriteFromResources = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$CharUpperBody/" + picNames[k]);
						if (spriteFromResources != null)
						{
							Pics[k].sprite2D = spriteFromResources;
						}
					}
					Pics[k].MakePixelPerfect();
					// X keeps the sign of the scale while Y uses its absolute value, so a scale of
					// -1 gives (-1, 1, 1): a horizontally mirrored portrait at normal size.
					Pics[k].transform.localScale = new Vector3(scales[k], Mathf.Abs(scales[k]), 1f);
				}
				else
				{
					Pics[k].gameObject.SetActive(false);
				}
			}
			else
			{
				Pics[k].gameObject.SetActive(false);
			}
		}
		// Each name label's parent is moved to the portrait position of the same slot. A label is
		// hidden when its name part is empty.
		for (int l = 0; l < NameLbls.Count; l++)
		{
			NameLbls[l].gameObject.SetActive(true);
			NameLbls[l].transform.parent.localPosition = positions[l];
			if (!string.IsNullOrEmpty(charNames[l]))
			{
				NameLbls[l].text = Common.GetNameByIp(charNames[l]);
				// The name color depends only on whether the portrait's color is exactly opaque
				// white.
				if (Pics[l].color != new Color(1f, 1f, 1f, 1f))
				{
					NameLbls[l].color = new Color(0.25882354f, 0.13725491f, 0.101960786f);
				}
				else
				{
					NameLbls[l].color = new Color(0.9882353f, 0.8666667f, 0.6313726f);
				}
			}
			else
			{
				NameLbls[l].gameObject.SetActive(false);
			}
		}
		// Each '|' part feeds the shake at the same index as three ';' numbers, with the third
		// truncated to int. Parts beyond Shakes.Count, or with fewer than three numbers, are
		// ignored.
		string[] shakeTexts = Util.GetStringArrayFromString(plotDialogData.Shake, '|');
		if (shakeTexts != null && shakeTexts.Length != 0)
		{
			for (int m = 0; m < shakeTexts.Length; m++)
			{
				if (m <= Shakes.Count - 1)
				{
					float[] shakeArgs = Util.GetFloatArrayFromString(shakeTexts[m], ';');
					if (shakeArgs != null && shakeArgs.Length >= 3)
					{
						Shakes[m].Shake(shakeArgs[0], shakeArgs[1], (int)shakeArgs[2]);
					}
				}
			}
		}
		PlayMaskEffect(plotDialogData.MaskEffect);
		// Stops the previous clip only if its length has not yet elapsed.
		if (_isPlaying && AudioManager.SoundAudioSource != null)
		{
			AudioManager.SoundAudioSource.Stop();
		}
		// A clip that fails to load gives a length of 0, so the next Update clears _isPlaying.
		AudioClip audioClip = GameRunningData.Instance.Load(plotDialogData.SoundClip) as AudioClip;
		if (audioClip != null)
		{
			_length = audioClip.length;
		}
		else
		{
			_length = 0f;
		}
		AudioManager.PlaySoundOnlyOne(plotDialogData.SoundClip, _length);
		_isPlaying = true;
		_timming = 0f;
	}

	private void Update()
	{
		if (_isPlaying && _timming < _length)
		{
			_timming += Time.deltaTime;
		}
		else
		{
			_isPlaying = false;
		}
	}

	public void EndPlot(bool forceEnd = false)
	{
		// Only the last entry's NextPlotId decides whether the plot chains on. A value of 0 means
		// the chain ends here.
		int nextPlotId = _datas[_datas.Count - 1].NextPlotId;
		// The callback runs only when the chain ends or the end is forced. It is cleared
		// afterwards so it cannot run twice.
		if (nextPlotId == 0 || forceEnd)
		{
			if (_endCallback != null)
			{
				_endCallback();
				_endCallback = null;
			}
		}
		_plotDialog.End();
		_plotDialog = null;
		if (nextPlotId != 0 && !forceEnd)
		{
			HudManager.Instance.CloseHud(HudType);
			// The still-stored callback is passed to the next plot, so it runs when the last plot
			// in the chain ends.
			PlotManager.Instance.TriggerPlot(nextPlotId, _endCallback);
		}
		else
		{
			HudManager.Instance.CloseHud(HudType);
		}
	}

	public void PlayMaskEffect(string param)
	{
		if (!string.IsNullOrEmpty(param))
		{
			// Needs at least ten ';' values: duration, loop count, start RGBA, then end RGBA. With
			// fewer, or with an empty string, no effect plays.
			string[] stringArrayFromString = Util.GetStringArrayFromString(param, ';');
			if (stringArrayFromString != null && stringArrayFromString.Length >= 10)
			{
				_playMaskDuration = float.Parse(stringArrayFromString[0]);
				_playMaskLoopTime = int.Parse(stringArrayFromString[1]);
				_playMaskStartColor = new Color(float.Parse(stringArrayFromString[2]), float.Parse(stringArrayFromString[3]), float.Parse(stringArrayFromString[4]), float.Parse(stringArrayFromString[5]));
				_playMaskEndColor = new Color(float.Parse(stringArrayFromString[6]), float.Parse(stringArrayFromString[7]), float.Parse(stringArrayFromString[8]), float.Parse(stringArrayFromString[9]));
				if (_maskEffect == null)
				{
					_maskEffect = MaskEffectSprite.GetComponent<ColorTween>();
				}
				_maskEffect.LoopTimes = _playMaskLoopTime;
				_maskEffect.Start = _playMaskStartColor;
				_maskEffect.End = _playMaskEndColor;
				_maskEffect.Duration = _playMaskDuration;
				_maskEffect.SetStartColorWhenPlay = false;
				_maskEffect.NeedRewind = true;
				_maskEffect.Play(null, true);
			}
		}
	}

	public void Invoke_NextDialog()
	{
		// A click while text is still typing only reveals the whole line. The next click advances.
		if (!TextContentPlayer.Playing)
		{
			TriggerNextDialog();
		}
		else
		{
			TextContentPlayer.DisplayAll();
		}
	}

	public void Invoke_Skip()
	{
		if (_isPlaying && AudioManager.SoundAudioSource != null)
		{
			AudioManager.SoundAudioSource.Stop();
		}
		// If the plot chains to another one, skipping moves on to it. Otherwise the end is forced
		// and the callback runs.
		if (_datas != null && _datas.Count > 0 && _datas[_datas.Count - 1].NextPlotId != 0)
		{
			EndPlot();
		}
		else
		{
			EndPlot(true);
		}
	}

	public override void Invoke_Close()
	{
		base.Invoke_Close();
	}
}

/*
 * Shows a story as a sequence of text entries on a pool of labels, keeping each entry up for its
 * DurationTime seconds. TriggerPlot mutes the music and starts the first entry. Update then counts
 * time and calls OverCur, which fades labels and advances through OverCurCallback. An entry with a
 * DisappearWithId stays on screen. Its label is kept in _disappearPools and fades only when the
 * entry with that Id ends. EndPlot runs the end callback, restores the saved music volume and may
 * trigger the next plot.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HudPlotStory : HudBase
{
	public List<UILabel> DescriptLbls;

	public List<PanelEffect> LblEffects;

	public UIPanel Panel;

	public PanelEffect ClosePanelEffect;

	private UILabel _curLbl;

	private PlotStory _plotStory;

	private List<PlotStoryData> _datas;

	private PlotStoryData _curData;

	private Callback _endCallback;

	private bool _playing;

	private float _playTiming;

	private int _progressIndex = -1;

	private float _oldMusicVolume;

	/// <summary>
	/// Maps a label to the Id of the entry whose end fades it. Labels in this map are skipped by
	/// GetFreeLbl.
	/// </summary>
	private Dictionary<UILabel, int> _disappearPools = new Dictionary<UILabel, int>();

	public override void Init()
	{
		base.Init();
		_progressIndex = -1;
		_endCallback = null;
		for (int i = 0; i < DescriptLbls.Count; i++)
		{
			DescriptLbls[i].gameObject.SetActive(false);
		}
		_disappearPools.Clear();
		_playing = false;
		_playTiming = 0f;
		// Cancels any pending Invoke of TriggerNextDialog, kills tweens on the close effect, and
		// restores full panel alpha so a reopened HUD starts visible.
		CancelInvoke("TriggerNextDialog");
		ClosePanelEffect.Trans.DOKill();
		Panel.alpha = 1f;
	}

	public void TriggerPlot(PlotStory plotStory)
	{
		_oldMusicVolume = GameStaticData.Instance.musicVolume;
		AudioManager.Instance.UpdateMusicVolume(0f);
		_plotStory = plotStory;
		_datas = new List<PlotStoryData>();
		foreach (PlotDataBase plotData in _plotStory.PlotDatas)
		{
			_datas.Add(plotData as PlotStoryData);
		}
		_endCallback = _plotStory.EndCallback;
		TriggerNextDialog();
	}

	public void TriggerNextDialog()
	{
		_playing = false;
		_playTiming = 0f;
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

	public void OverCur()
	{
		int poolIndex = -1;
		bool callbackSet = false;
		for (int i = 0; i < LblEffects.Count; i++)
		{
			// The current label fades now only if it is not waiting for a later entry.
			if (LblEffects[i].Trans == _curLbl.transform && _curData.DisappearWithId == 0)
			{
				LblEffects[i].Do(0.5f, true, OverCurCallback);
				callbackSet = true;
			}
		}
		List<UILabel> fadedLabels = new List<UILabel>();
		// Labels waiting for the current entry's Id fade too. For example, entry Id 1 with
		// DisappearWithId 3 stays up until entry 3 ends and then fades with entry 3's label.
		foreach (KeyValuePair<UILabel, int> disappearPool in _disappearPools)
		{
			if (disappearPool.Value != _curData.Id)
			{
				continue;
			}
			for (int j = 0; j < LblEffects.Count; j++)
			{
				if (LblEffects[j].Trans != disappearPool.Key.transform)
				{
					continue;
				}
				poolIndex++;
				// Only one fade carries OverCurCallback, so TriggerNextDialog runs once per entry.
				if (poolIndex == 0 && !callbackSet)
				{
					LblEffects[j].Do(0.5f, true, OverCurCallback);
					callbackSet = true;
				}
				else
				{
					LblEffects[j].Do(0.5f, true);
				}
			}
			fadedLabels.Add(disappearPool.Key);
		}
		// Removal happens in a second pass because a Dictionary cannot be changed while it is
		// being enumerated.
		foreach (UILabel item in fadedLabels)
		{
			if (_disappearPools.ContainsKey(item))
			{
				_disappearPools.Remove(item);
			}
		}
		// If no fade carries the callback, the story advances at once.
		if (!callbackSet)
		{
			OverCurCallback();
		}
	}

	public void OverCurCallback()
	{
		TriggerNextDialog();
	}

	public void PlayDialog()
	{
		_curData = _datas[_progressIndex];
		_curLbl = GetFreeLbl();
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
		{
			_curLbl.text = _curData.Descript;
		}
		else if (string.IsNullOrEmpty(_curData.DescriptNoIp))
		{
			_curLbl.text = _curData.Descript;
		}
		else
		{
			_curLbl.text = _curData.DescriptNoIp;
		}
		if (_curData.DisappearWithId != 0)
		{
			_disappearPools[_curLbl] = _curData.DisappearWithId;
		}
		UIWidget.Pivot pivot = UIWidget.Pivot.Center;
		// Pivot is matched against the enum names as text. An unknown or empty name leaves Center.
		foreach (UIWidget.Pivot value in System.Enum.GetValues(typeof(UIWidget.Pivot)))
		{
			if (value.ToString() == _curData.Pivot)
			{
				pivot = value;
				break;
			}
		}
		_curLbl.pivot = pivot;
		if (_curData.FontSize != 0)
		{
			_curLbl.fontSize = _curData.FontSize;
		}
		else
		{
			_curLbl.fontSize = 60;
		}
		_curLbl.transform.localPosition = new Vector3(_curData.DescriptPosX, _curData.DescriptPosY, 0f);
		_curLbl.gameObject.SetActive(true);
		for (int i = 0; i < LblEffects.Count; i++)
		{
			if (LblEffects[i].Trans == _curLbl.transform)
			{
				LblEffects[i].Do(0.5f);
			}
		}
		_playing = true;
		_playTiming = 0f;
	}

	public override void Update()
	{
		base.Update();
		if (_playing)
		{
			_playTiming += Time.deltaTime;
			if (_playTiming >= _curData.DurationTime)
			{
				_playing = false;
				OverCur();
			}
		}
	}

	public void EndPlot(bool forceEnd = false)
	{
		// Unlike the dialog HUD, the callback always runs here, even when a next plot follows. The
		// next plot is then triggered without a callback.
		if (_endCallback != null)
		{
			_endCallback();
			_endCallback = null;
		}
		AudioManager.Instance.UpdateMusicVolume(_oldMusicVolume);
		_plotStory.End();
		_plotStory = null;
		int nextPlotId = _datas[_datas.Count - 1].NextPlotId;
		if (nextPlotId != 0 && !forceEnd)
		{
			PlotManager.Instance.TriggerPlot(nextPlotId);
		}
		HudManager.Instance.CloseHud(HudType);
		ClosePanelEffect.Do(0f);
	}

	public UILabel GetFreeLbl()
	{
		UILabel uILabel = null;
		for (int i = 0; i < DescriptLbls.Count; i++)
		{
			// Returns the first label not held by _disappearPools. If every label is held, it
			// reuses the first one.
			if (!_disappearPools.ContainsKey(DescriptLbls[i]))
			{
				uILabel = DescriptLbls[i];
				return uILabel;
			}
			uILabel = null;
		}
		uILabel = DescriptLbls[0];
		return uILabel;
	}

	public void Invoke_NextDialog()
	{
		TriggerNextDialog();
	}

	public void Invoke_Skip()
	{
		// Skipping always forces the end, so no next plot is triggered.
		EndPlot(true);
	}
}

/*
 * Defence level mode panel that shows wave progress. Each wave trigger updates the slider and
 * labels and pops up a wave tip, which Update hides after 1.2 seconds. Init resets the tip state
 * and, when no wave has started yet, shows wave 1 at once.
 */
using DG.Tweening;
using UnityEngine;

public class DefenceModeUIPanel : LevelModeUIPanel
{
    
    public GameObject   WaveTips;
    public UILabel      WaveValueLbl;
    public float     _showWaveTipTiming = 0;
    public  bool    _showWaveTip = false;
    public UISlider CurWaveSlider;

    public UILabel CurWaveLbl;

    public override void Init(HudSingle manager)
    {
        base.Init(manager);
        LevelModeType = LevelModeType.Defence;
        WaveTips.gameObject.SetActive(false);
        _showWaveTipTiming = 0;
        _showWaveTip = false;

        if (_manager.LevelMode != null)
        {
            // An index of -1 means no wave has begun, so the panel shows wave 1 instead of staying
            // blank.
            if (_manager.LevelMode.CurWaveIndex == -1)
            {
                OnLevelWaveTrigger(0);
            }
        }
    }

    public override void OnLevelWaveTrigger(int index)
    {
        base.OnLevelWaveTrigger(index);
        // Index is zero-based: for index 2 of 5 waves the slider gets 3/5 = 0.6 and the label
        // reads 3/5.
        CurWaveSlider.value = (float)(index + 1)/_manager.LevelMode.WaveCount;
        CurWaveLbl.text = (index + 1).ToString() + "/" + _manager.LevelMode.WaveCount.ToString();
        WaveValueLbl.text = (index + 1).ToString();
        WaveTips.gameObject.SetActive(true);
        // Starts at double size and shrinks to normal in 0.15 seconds.
        WaveTips.transform.localScale = new Vector3(2, 2, 2);
        WaveTips.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InBack);
        _showWaveTip = true;
        _showWaveTipTiming = 0;
    }

    public override void Update()
    {
        base.Update();

        if (_showWaveTip)
        {
            _showWaveTipTiming += Time.deltaTime;
            if (_showWaveTipTiming >= 1.2f)
            {
                WaveTips.gameObject.SetActive(false);
                _showWaveTip = false;
                _showWaveTipTiming = 0;
            }
        }
    }
}

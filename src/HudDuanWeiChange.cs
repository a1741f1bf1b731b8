/*
 * Plays a rank change animation. A rank icon pops in, slides to the centre, then switches to the
 * new rank, under a title that marks a new season, a rise or a fall. ChangeDuanWei starts the
 * sequence, and Update advances it in steps timed by _indexTimings, pausing through _changeDuanWei
 * while a tween runs. Init1 resets the step state and hides all flags, which UpdateTitleUI never
 * hides itself.
 */
#region

using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

#endregion

public class DuanWeiItemChangeScript : MonoBehaviour
{
    public enum DuanWeiItemChangeState
    {
        Appear,
    }


    public void Trigger(ParagraphData oldData)
    {
        
    }
}

public class HudDuanWeiChange : HudBase
{
    public Transform Parent;

    private DuanWeiItem OldDuanWeiItem;

    private DuanWeiItem NewDuanWeiItem;

    private ParagraphData _newData;

    private ParagraphData _oldData;

    private bool _newSeason;
    private bool _changeDuanWei;

    public GameObject TitleRoot;

    public PanelEffect TitlePanelEffect;

    public UI2DSprite TitleBac;

    public GameObject DuanWeiDownFlag;

    public GameObject DuanWeiUpFlag;

    public GameObject NewSeasonFlag;

    private int _index;

    private float _newTiming;

    /// <summary>
    /// Entry 0 is the pop-in time and the wait before the slide. Entry 1 is the slide time. The
    /// list's count, 2, is the number of steps.
    /// </summary>
    private List<float> _indexTimings = new List<float> {0.5f, 0.25f};


    public override void Init1()
    {
        base.Init1();
        _index = 0;
        _newTiming = 0f;

        _newSeason = false;
        _changeDuanWei = false;

        DuanWeiDownFlag.SetActive(false);
        DuanWeiUpFlag.SetActive(false);
        NewSeasonFlag.SetActive(false);
        TitleRoot.SetActive(false);
    }

    public void ChangeDuanWei(ParagraphData oldData,ParagraphData newData,bool newSeason = false)
    {
        _newData = newData;
        _oldData = oldData;
        _newSeason = newSeason;

        // The icon is first built from the old data; step 1 in Update changes it to _newData.
        Common.CreateDuanWeiIcon(oldData,Parent,ref NewDuanWeiItem,true);

        NewDuanWeiItem.transform.localScale = Vector3.zero;
        NewDuanWeiItem.transform.DOScale(Vector3.one, _indexTimings[0]).SetEase(Ease.OutBack);

        _index = 0;
        _newTiming = 0f;

        _changeDuanWei = true;

        TitleRoot.SetActive(true);

        TitlePanelEffect.Do(0);

        UpdateTitleUI();

        AudioManager.PlaySound(AudioManager.YiJianUpgradePath,0.1f);
    }

    public void UpdateTitleUI()
    {
        if (_newSeason)
        {
            TitleBac.color = Color.white;
            NewSeasonFlag.SetActive(true);
        }
        else
        {
            int[] newScorearr = _newData.ScoresArr;
            int[] oldScorearr = _oldData.ScoresArr;
            // Compares only the first score of each rank. Equal values count as a rise, so the up
            // flag and the white background show.
            if (newScorearr[0] >= oldScorearr[0])
            {
                DuanWeiUpFlag.SetActive(true);
                TitleBac.color = Color.white;
            }
            else
            {
                DuanWeiDownFlag.SetActive(true);
                TitleBac.color = Color.black;
            }
        }
    }

    public override void Update()
    {
        base.Update();
        // _changeDuanWei being false means a tween or Change is in progress, and _index reaching 2
        // means all steps are done.
        if (!_changeDuanWei || _index >= _indexTimings.Count)
        {
            return;
        }

        _newTiming += Time.deltaTime;
        if (_newTiming >= _indexTimings[_index] && _index == 0)
        {
            _changeDuanWei = false;
            // Stops stepping during the 0.25 s slide. The completion callback resets the timer,
            // moves to step 1 and resumes stepping.
            NewDuanWeiItem.transform.DOLocalMoveX(0f, _indexTimings[_index + 1]).OnComplete(
                (()=>
                {
                    _newTiming = 0f;
                    _index ++;
                    _changeDuanWei = true;
                }));
        }
        else if (_timing >= _indexTimings[_index] && _index == 1)
        {
            _changeDuanWei = false;
            // _index becomes 2 here, so later Updates return at the first check.
            NewDuanWeiItem.Change(_newData,ChangeDuanWeiCallback);
            _newTiming = 0f;
            _index ++;
        }
    }

    public void ChangeDuanWeiCallback()
    {
        _changeDuanWei = false;
    }

    public override void Invoke_Close()
    {
        // Close requests are ignored until _timing passes 2.
        if (_timing > 2f)
        {
            base.Invoke_Close();
        }
    }
}

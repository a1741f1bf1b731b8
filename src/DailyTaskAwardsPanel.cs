/*
 * Popup listing up to three rewards for one active-value threshold. OpenShowAwardsPanel stores the
 * row, shows the panel with a scale-up tween and fills the slots through SetData;
 * CloseShowAwardsPanel hides it. Init must run first so each slot receives this panel and the
 * popup starts hidden.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DailyTaskAwardsPanel : MonoBehaviour
{
    public GameObject Grid;

    /// <summary>
    /// Needs at least three entries, since SetData indexes slots 0 to 2 directly.
    /// </summary>
    public List<DailyTaskAwardsItem> _awardItems;
    private DailyTaskAchieveValueData _data;
    public void Init()
    {
        foreach (var item in _awardItems)
        {
            item.Init(this);
        }

        CloseShowAwardsPanel();
    }

    public void SetData()
    {
        // A reward id of 0 marks an empty slot, which is hidden instead of filled.
        if (_data.RewardItemId1 != 0)
        {
            _awardItems[0].gameObject.SetActive(true);
            _awardItems[0].SetData(_data.RewardItemId1, _data.RewardItemNum1);
        }
        else
        {
            _awardItems[0].gameObject.SetActive(false);
        }

        if (_data.RewardItemId2 != 0)
        {
            _awardItems[1].gameObject.SetActive(true);
            _awardItems[1].SetData(_data.RewardItemId2, _data.RewardItemNum2);
        }
        else
        {
            _awardItems[1].gameObject.SetActive(false);
        }

        if (_data.RewardItemId3 != 0)
        {
            _awardItems[2].gameObject.SetActive(true);
            _awardItems[2].SetData(_data.RewardItemId3, _data.RewardItemNum3);
        }
        else
        {
            _awardItems[2].gameObject.SetActive(false);
        }
    }

    public void OpenShowAwardsPanel(DailyTaskAchieveValueData data)
    {
        _data = data;
        gameObject.SetActive(true);
        // Starting from zero scale and easing to one with OutBack gives a short overshoot pop over
        // 0.2 seconds.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

        // SetData reads _data, so it is only called after the row is stored.
        SetData();
    }

    public void CloseShowAwardsPanel()
    {
        gameObject.SetActive(false);
    }


}

/*
 * Tier badge that also shows the first LevelStar star objects. On a tier change the stars are
 * cleared while the badge is squashed. After it scales back, ShowAllStarEffect plays staggered
 * star effects and then calls ChangeFinish.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PvpDuanWeiItem : DuanWeiItem
{
    public List<GameObject> Stars;
    public List<PanelEffect> StarEffect;

    public override void UpdateUI(ParagraphData data)
    {
        base.UpdateUI(data);
        for (int i = 0; i < this.Stars.Count; i++)
        {
            if (i < this._data.LevelStar)
            {
                this.Stars[i].gameObject.SetActive(true);
            }
            else
            {
                this.Stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void HideAllStars()
    {
        for (int i = 0; i < this.Stars.Count; i++)
        {
            this.Stars[i].SetActive(false);
        }
    }

    public override void ChangeScaleToZeroFinish()
    {
        base.ChangeScaleToZeroFinish();
        // _data still holds the old tier here, because the base only commits it in
        // ChangeScaleZeroToNormalFinish.
        if (this._data.IconName != this._newData.IconName)
        {
            this.HideAllStars();
        }
    }

    public override void ChangeScaleZeroToNormalFinish()
    {
        // The base runs ChangeFinish, and with it the change callback, before the star effects
        // start.
        base.ChangeScaleZeroToNormalFinish();
        this._data = this._newData;
        this.ShowAllStarEffect(new TweenCallback(this.ChangeFinish));
    }

    public override void ChangeFinish()
    {
        base.ChangeFinish();
    }

    public void ShowAllStarEffect(TweenCallback callback)
    {
        int activeCount = 0;
        for (int i = 0; i < this.Stars.Count; i++)
        {
            if (this.Stars[i].activeSelf)
            {
                activeCount++;
            }
        }
        // If more stars are wanted than shown, each missing one is lit. Otherwise the effect is
        // rewound on shown stars from index 2 down to LevelStar, so Stars must hold at least three
        // entries.
        bool addStars = this._data.LevelStar > activeCount;
        int effectCount = 0;
        if (addStars)
        {
            for (int j = 0; j < this._data.LevelStar; j++)
            {
                if (!this.Stars[j].activeSelf)
                {
                    this.Stars[j].gameObject.SetActive(true);
                    // Delays step by 0.3 s from 0.15 s: going from 1 to 3 stars lights stars 1 and
                    // 2 at 0.15 s and 0.45 s.
                    this.ShowStarEffect(j, 0.3f * effectCount + 0.15f, false, null);
                    effectCount++;
                }
            }
        }
        else
        {
            for (int k = 2; k >= this._data.LevelStar; k--)
            {
                if (this.Stars[k].activeSelf)
                {
                    this.ShowStarEffect(k, 0.3f * effectCount + 0.15f, true, null);
                    effectCount++;
                }
            }
        }
        // Callback fires once after the last effect's start delay. In the example effectCount is
        // 2, giving 0.75 s, and with no effects it still waits 0.15 s.
        float delay = 0.15f + 0.3f * effectCount;
        GameRunningData.Instance.Timer(delay, new Callback(() =>
        {
            if (callback != null)
            {
                callback();
                callback = null;
            }
        }), false);
    }

    public void ShowStarEffect(int index, float delay, bool rewind = false, TweenCallback callback = null)
    {
        this.StarEffect[index].Trans = this.Stars[index].transform;
        this.StarEffect[index].Do(delay, rewind, callback, true, false);
    }
}

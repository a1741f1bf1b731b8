/*
 * Shows a lover's liking level and progress. SetData reinitialises the slider with the level table
 * when the lover changes, derives the level from current liking, plays the heart tween when the
 * level differs from the last one, and animates the bar. Init must run first to collect and stop
 * the heart tweeners.
 */
using System.Collections.Generic;
using UnityEngine;


public class LoveLikingProgressPanel : MonoBehaviour
{
    private int _loveId;

    private int _lv;

    private int _oldlv;

    public int Lv
    {
        get { return _lv; }
    }

    public SliderProgress SliderProgress;
    public UILabel LvLbl;
    public UISlider ExpSlider;
    public UILabel ExpLbl;

    public UI2DSprite LoveHeart;

    private UITweener[] _tweeners;

    public void Init()
    {
        _tweeners = LoveHeart.GetComponents<UITweener>();

        foreach (var uiTweener in _tweeners)
        {
            // Disabled so the tweens stay idle until PlayEffect enables them.
            uiTweener.enabled = false;
        }

        // 0 marks that no level has been seen yet, so the first SetData only records the level.
        _oldlv = 0;
    }

    public void SetData(int loveId)
    {
        if (_loveId != loveId)
        {          
            Dictionary<int, int> levelRequirement = new Dictionary<int, int>();

            for (int i = 0; i < DataManager.LikingLvData.Count; i++)
            {
                levelRequirement.Add(DataManager.LikingLvData[i].Id,DataManager.LikingLvData[i].MinLikingValue);
            }

            SliderProgress.Init((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking,ExpSlider,ExpLbl,LvLbl,"", levelRequirement,true);
        }

        _lv = 0;
        // The last entry whose minimum is strictly below liking wins. With minimums 0, 100 and
        // 300, a liking of 100 gives the first entry's Id, and 101 gives the second.
        foreach (var data in DataManager.LikingLvData)
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking > data.MinLikingValue)
            {
                _lv = data.Id;
            }
        }
        
        if (_oldlv == 0)
        {
            _oldlv = _lv;
        }
        // _oldlv is not reset on a lover change, so switching to a lover at another level also
        // plays the effect.
        if (_lv != _oldlv)
        {
            PlayEffect();
            _oldlv = _lv;
        }

        _loveId = loveId;

        SliderProgress.Play((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[loveId].Liking);

    }

    public void PlayEffect()
    {
        foreach (var uiTweener in _tweeners)
        {
            uiTweener.enabled = true;
            uiTweener.ResetToBeginning();
            uiTweener.PlayForward();         
            // The callback restores full alpha and unit scale once a tween finishes.
            uiTweener.SetOnFinished(LoveHeartAnimFinishCallBack);
        }
    }

    public void LoveHeartAnimFinishCallBack()
    {
        LoveHeart.alpha = 1;
        LoveHeart.transform.localScale = Vector3.one;
    }
}

/*
 * Sits on a character card and plays click reactions. A click on a LoverParter reaches ClickLover,
 * which plays a "My" animation on this character and a "Their" animation on every partner, then
 * tells LoverPanel to advance its finger guide. _timing and _length track whether a voice clip is
 * still running, so the next reaction can stop it first.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class Lover : MonoBehaviour
{
    private CharacterBase _character;
    private List<LoverParter> _loverParters;
    private UIPanel _uiPanel;
    private LoveData _data;
    private float _timing;
    private float _length;
    private bool _isPlaying;
    private AudioSource _curPlayingAudioSource;
    private HudLove _manager;
    private List<Lover> _partners;

    /// <summary>
    /// When LoverPanel builds it, partners holds the other Lover components shown alongside this
    /// one and never this one itself. Children are searched including inactive ones, and each
    /// LoverParter receives this Lover as its click target.
    /// </summary>
    public void Init(HudLove manager, List<Lover> partners, LoveData data)
    {
        this._manager = manager;
        this._partners = partners;
        this._timing = 0f;
        this._data = data;
        this._character = base.GetComponent<CharacterBase>();
        this._loverParters = KGFUtility.ToDynList<LoverParter>(base.GetComponentsInChildren<LoverParter>(true));
        if (this._loverParters != null)
        {
            for (int i = 0; i < this._loverParters.Count; i++)
            {
                this._loverParters[i].Init(manager, this, this._data);
            }
        }
    }

    private void Update()
    {
        this._timing += Time.deltaTime;
        // In the editor only, the UIPanel is fetched once and given a fixed depth and sorting, so
        // the card draws on the UI layer at order 30.
        if (!Application.isPlaying && this._uiPanel == null)
        {
            this._uiPanel = base.GetComponent<UIPanel>();
            this._uiPanel.depth = 30;
            this._uiPanel.sortingLayerName = "UI";
            this._uiPanel.sortingOrder = 30;
        }
        // _isPlaying stays true until _timing reaches the clip length. With a length of 0 it is
        // cleared on the next frame.
        if (this._isPlaying && this._timing < this._length)
        {
            return;
        }
        this._isPlaying = false;
    }
    //点击爱人
    public void ClickLover(LoverParter loverParter)
    {
        this.PlayAnimation(loverParter.LoverParterType, true);
        if (this._partners != null)
        {
            for (int i = 0; i < this._partners.Count; i++)
            {
                this._partners[i].PlayAnimation(loverParter.LoverParterType, false);
            }
        }
        this._manager.LoverPanel.ClickLover();
    }

    public void PlayAnimation(LoverParterType loverParterType, bool clickMine)
    {
        // Clicks are ignored unless layer 0 is in the "Stand" state, so one reaction never cuts
        // into another.
        if (!this._character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand"))
        {
            return;
        }
        string animation = "Click_";
        if (clickMine)
        {
            animation += "My_";
        }
        else
        {
            animation += "Their_";
        }
        // The enum's name is appended, giving "Click_My_" or "Click_Their_" followed by the part
        // type name.
        animation += loverParterType;
        this._character.AnimaCtrl.PlayAnim(animation);
        // A voice still running from an earlier click is stopped before the new one starts.
        if (this._isPlaying && AudioManager.SoundAudioSource != null)
        {
            AudioManager.SoundAudioSource.Stop();
        }
        this._length = 0f;

        // The clip path joins the GameObject name and the animation name. The clip is loaded only
        // to read its length, and a missing clip gives a length of 0.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.ShuangXiuSound >= 1)
        {
            AudioClip clip = GameRunningData.Instance.Load(
       "Sounds/ShuangXiu/" + base.gameObject.name + "_" + animation,
       CacheResType.None) as AudioClip;
            if (clip != null)
            {
                this._length = clip.length;
            }
            else
            {
                this._length = 0f;
            }
            AudioManager.PlaySoundOnlyOne(
           "Sounds/ShuangXiu/" + base.gameObject.name + "_" + animation,
            this._length,
           1f);
        }
        // This flag is set even when the voice switch is off. In that case _length is 0, so Update
        // clears the flag again.
        this._isPlaying = true;
        this._timing = 0f;
    }
}

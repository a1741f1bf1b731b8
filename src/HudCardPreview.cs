/*
 * Previews a card image by name. StartDownLoad checks a stored PlayerPrefs value: if it matches
 * the card's zip path, the zip is loaded directly; otherwise a smaller CG image is loaded and a
 * button is offered to fetch the zip later. Either completion sets the texture and calls Open,
 * which restarts a colour tween that plays the card's dialogue line when finished and runs the
 * white-mask step before showing the picwatch. Invoke_Close hands the caller's callback to the
 * first pending HudGetWuGong entry if there is one, removes that entry, and otherwise invokes the
 * callback itself.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using PG;

public class HudCardPreview : HudBase
{
    public GameObject Panel;

    public PicWatch picwatch;

    public TweenColor Tweener;

    private Texture card;

    public UIButton closebutton;

    public LoadImageController LoadImageCtrl;

    string _cardName;

    public PanelEffect WhiteMaskEffect;

    Action _clickCloseCallback;

	public GameObject WatchBigPicBtn;

	public GameObject WaitingFlag;

	public override void Init()
    {
        base.Init();

        DOTween.Init(true, false, null);

        Panel.gameObject.SetActive(false);
		WatchBigPicBtn.gameObject.SetActive(false);
		WaitingFlag.gameObject.SetActive(false);
        picwatch.m_sprite.color = Color.white;
    }

    public void StartDownLoad(string cardName, Action clickCloseCallback = null)
    {
        _clickCloseCallback = clickCloseCallback;

        _cardName = cardName;

        string downLoadPath = Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip";
        string mainfestName = "Card_" + cardName;

        // A stored value equal to the zip path is treated as proof that the zip is already
        // present, so the full image is read from it.
        if (PGPlayerPrefs.GetString(mainfestName) == downLoadPath)
        {
            LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip", "Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadSmallCardFinished);

			WatchBigPicBtn.gameObject.SetActive(false);
			WaitingFlag.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise only the smaller image is shown, and DownLoadSmallCardFinished offers the
            // big-picture button.
            LoadImageCtrl.LoadImage(ResourceType.CG + "/Loading/" + cardName, DownLoadSmallCardFinished);
        }
    }

    void DownLoadSmallCardFinished()
    {
        Panel.gameObject.SetActive(true);

        PGDebug.Log("显示小图");

        card = LoadImageCtrl.Texture;
        // The texture is renamed to the card name.
        card.name = _cardName;
        Open();

		WatchBigPicBtn.gameObject.SetActive(true);
    }

    void DownLoadFinished()
    {
        Panel.gameObject.SetActive(true);

        PGDebug.Log("显示大图");

        card = LoadImageCtrl.Texture;
        card.name = _cardName;
        Open(false);

		WatchBigPicBtn.gameObject.SetActive(false);

		WaitingFlag.gameObject.SetActive(false);
    }

    public void Open(bool dotween = true)
    {
        base.gameObject.SetActive(true);

        if(Tweener != null)
        {
            Tweener.enabled = true;
            Tweener.ResetToBeginning();
            // PlayPeiYin runs when the colour tween finishes.
            Tweener.AddOnFinished(new EventDelegate.Callback(PlayPeiYin));
        }

        picwatch.gameObject.SetActive(false);

        picwatch.Change2DSprite(card);

        WhiteMaskEffect.Do(0, false, WhiteMaskCallback);
    }

    /// <summary>
    /// The picwatch is activated and Init is called only after the mask step, so it sets up on the
    /// new sprite.
    /// </summary>
    public void WhiteMaskCallback()
    {
        WhiteMaskEffect.Do(0.3f, true);

        picwatch.gameObject.SetActive(true);

        picwatch.Init();
    }

    public void PlayPeiYin()
    {
        AudioManager.PlaySoundOnlyOne(ResourceType.Sounds + "/Heros/Dialogue/" + _cardName + "_Talk_01", 0.1f, 1f);
    }

    void InitMoveComplete()
    {
        PGDebug.Log("初始化移动完成");
    }

    void InitScaleComplete()
    {
        PGDebug.Log("初始化缩放完成");
        picwatch.Init();
    }

    public override void End()
    {
        if (!_init)
        {
            return;
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();

        picwatch.End();

        // Any pending unlock opens HudGetWuGong and passes on the close callback, so the callback
        // fires there rather than here.
        if (ProxyUser.Instance.ShowUnlockWuGongDatas.Count > 0)
        {
            HudGetWuGong hudgetwugong = HudManager.Instance.OpenHud(HudType.HudGetWuGong) as HudGetWuGong;

            if(hudgetwugong != null)
            {
                hudgetwugong.SetData(ProxyUser.Instance.ShowUnlockWuGongDatas[0], _clickCloseCallback);
            }
            
            if(ProxyUser.Instance.ShowUnlockWuGongDatas.Contains(ProxyUser.Instance.ShowUnlockWuGongDatas[0]))
            {
                ProxyUser.Instance.ShowUnlockWuGongDatas.Remove(ProxyUser.Instance.ShowUnlockWuGongDatas[0]);
            }
        }
        else
        {
            if (_clickCloseCallback != null)
            {
                _clickCloseCallback();
                _clickCloseCallback = null;
            }
        }
    }

    /// <summary>
    /// Releases the card texture held by the picwatch, this field and the loader.
    /// </summary>
    void EndMoveComplete()
    {
        PGDebug.Log("关闭移动结束");
        base.gameObject.SetActive(false);

        picwatch.Change2DSprite(null);
        card = null;

        LoadImageCtrl.Texture = null;
    }

    void EndScaleComplete()
    {
        PGDebug.Log("关闭缩放结束");
        picwatch.SetWidthAndPos();
    }

	/// <summary>
	/// Loads the full image from the zip; the waiting flag stays visible until DownLoadFinished
	/// hides it.
	/// </summary>
	public void Invoke_WatchBigPic()
	{
		WatchBigPicBtn.gameObject.SetActive(false);
		WaitingFlag.gameObject.SetActive(true);
		LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip", "Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadFinished);
	}
}

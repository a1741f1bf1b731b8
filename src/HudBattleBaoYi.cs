/*
 * Shows a card picked at random from a list, using one of two randomly chosen effect
 * presentations, and closes itself automatically. SetData picks the card and calls ShowCard, which
 * starts the effects at once and requests the card image from two loaders.
 * DownLoadSexyCardFinished later fills in the textures. Update waits ShowTime seconds after
 * ShowCard, plays the exit animation, and schedules ClosePanel, which closes through base and
 * fires the caller's callback once.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using PG;

public class HudBattleBaoYi : HudBase
{
    private Texture _sexyTexture_1;

    private Texture _sexyTexture_2;

    public LoadImageController SexyLoadImageCtrl_1 = null;

    public LoadImageController SexyLoadImageCtrl_2 = null;

    public UITexture SexyPic_1;

    public UITexture SexyPic_1_BG;

    public UITexture SexyPic_2;

    public UITexture SexyPic_2_BG;

    List<int> _cardsId;

    float _showTiming;

    /// <summary>
    /// Seconds from ShowCard until Update starts the exit.
    /// </summary>
    public float ShowTime = 3f;

    Action _clickCloseCallback;

    public GameObject EffectRoot_1;
    public GameObject EffectRoot_2;

    public Animator Anim_1;
    public Animator Anim_2;

    public ParticleSystem Fx_1;

	public ParticleSystem Fx_2;

    public GameObject SuiPianRoot;

	public override void Init()
	{
		base.Init();
        _cardsId = new List<int>();

        SexyLoadImageCtrl_1.transform.localScale = Vector3.one;
        SexyLoadImageCtrl_2.transform.localScale = Vector3.one;

        SexyLoadImageCtrl_1.gameObject.SetActive(false);
        SexyLoadImageCtrl_2.gameObject.SetActive(false);

        SexyPic_1.alpha = 1;
        SexyPic_2.alpha = 1;
        EffectRoot_1.SetActive(false);
        EffectRoot_2.SetActive(false);

        Anim_1.enabled = false;
        Anim_2.enabled = false;

        Fx_1.gameObject.SetActive(false);
        Fx_2.gameObject.SetActive(false);

        SuiPianRoot.SetActive(false);

        _showTiming = 0;
    }

    /// <summary>
    /// The list must be non-empty: Range(0, Count) on ints excludes Count, so Count 3 picks index
    /// 0–2, and Count 0 leads to an out-of-range index.
    /// </summary>
    public void SetData(List<int> cardsId, Action clickCloseCallback = null)
    {
        _clickCloseCallback = clickCloseCallback;

        _cardsId = cardsId;

        int rand = UnityEngine.Random.Range(0, _cardsId.Count);

        ShowCard(_cardsId[rand]);
    }

    /// <summary>
    /// After ShowTime, the IsInvoking check prevents "Exit" from being replayed and ClosePanel from
    /// being rescheduled on every frame during the 0.5-second wait.
    /// </summary>
    void Update()
    {
        _showTiming += Time.deltaTime;

        if (_showTiming < ShowTime)
        {
            return;
        }

        if (IsInvoking("ClosePanel"))
        {
            return;
        }

        if (EffectRoot_1.activeSelf)
        {
            Anim_1.enabled = true;
            Anim_1.Play("Exit");
        }
        else if (EffectRoot_2.activeSelf)
        {
            Anim_2.enabled = true;
            Anim_2.Play("Exit");
        }

        Invoke("ClosePanel", 0.5f);
    }

    /// <summary>
    /// RandomFx runs before the loads finish, so it assigns whichever textures are already cached;
    /// DownLoadSexyCardFinished replaces them later.
    /// </summary>
    public void ShowCard(int cardId)
	{
        RandomFx();

        //播放配音
        AudioManager.Instance.PlaySoundDealyTime(ResourceType.Sounds + "/BaoYi/BaoYiSound", 0.8f, 0.1f);

        // Restarting the timer here gives each shown card a full ShowTime.
        _showTiming = 0;

        SkinData skinData = DataManager.GetDefaultSkinData(cardId);

        // With no skin data, nothing is loaded, but the effects and the auto-close timer still
        // run.
        if (skinData != null)
        {
            string cardName = skinData.ShortModelName;

            string downLoadPath_1 = Application.streamingAssetsPath + "/" + cardName + "_Sexy" + ".zip";
            string mainfestName_1 = "Card_" + cardName;

                SexyLoadImageCtrl_1.LoadImage(ResourceType.CG + "/BaoYi/" + cardName + "_Sexy", DownLoadSexyCardFinished);
                SexyLoadImageCtrl_2.LoadImage(ResourceType.CG + "/BaoYi/" + cardName + "_Sexy", DownLoadSexyCardFinished);
        }
    }

    public void RandomFx()
    {
        // Values 3–9 of 0–9 choose variant 1 (7 in 10); values 0–2 choose variant 2.
        int num = UnityEngine.Random.Range(0, 10);

        if (num >= 3)
        {
            SexyLoadImageCtrl_1.gameObject.SetActive(true);
            SexyPic_1.mainTexture = _sexyTexture_1;
            SexyPic_1_BG.mainTexture = _sexyTexture_1;
            EffectRoot_1.SetActive(true);

            EffectRoot_2.SetActive(false);
            SuiPianRoot.SetActive(true);

            Fx_1.gameObject.SetActive(true);
            Fx_2.gameObject.SetActive(false);

            Fx_1.Play();

            Anim_1.enabled = true;
            Anim_1.Play("Show1", 0, 0);
        }
        else
        {
            SexyLoadImageCtrl_2.gameObject.SetActive(true);
            SexyPic_2.mainTexture = _sexyTexture_2;
            SexyPic_2_BG.mainTexture = _sexyTexture_1;
            EffectRoot_1.SetActive(false);

            EffectRoot_2.SetActive(true);
            SuiPianRoot.SetActive(false);

            Fx_1.gameObject.SetActive(false);
            Fx_2.gameObject.SetActive(true);

            Fx_2.Play();

            Anim_2.enabled = true;
            Anim_2.Play("Show2", 0, 0);
        }
    }

    /// <summary>
    /// Called once by each loader. Each call checks both loaders, so a texture already present is
    /// applied again. Every non-null texture also activates the HUD and plays its particle effect.
    /// </summary>
    void DownLoadSexyCardFinished()
    {
        if (SexyLoadImageCtrl_1.Texture != null)
        {
            _sexyTexture_1 = SexyLoadImageCtrl_1.Texture;

            this.gameObject.SetActive(true);

            SexyPic_1.mainTexture = _sexyTexture_1;
            SexyPic_1_BG.mainTexture = _sexyTexture_1;

            Fx_1.gameObject.SetActive(true);
            Fx_1.Play();
        }

        if (SexyLoadImageCtrl_2.Texture != null)
        {
            _sexyTexture_2 = SexyLoadImageCtrl_2.Texture;

            this.gameObject.SetActive(true);

            SexyPic_2.mainTexture = _sexyTexture_2;
            SexyPic_2_BG.mainTexture = _sexyTexture_2;

            Fx_2.gameObject.SetActive(true);
            Fx_2.Play();
        }
    }

    public void PlayPeiYin()
    {
    }

	public void ClosePanel()
	{
        Invoke_Close();
	}


    /// <summary>
    /// Closes through base first, then invokes and clears the callback so it cannot fire twice.
    /// </summary>
    public override void Invoke_Close()
    {
        base.Invoke_Close();

        if (_clickCloseCallback != null)
        {
            _clickCloseCallback();
            _clickCloseCallback = null;
        }
    }
}
